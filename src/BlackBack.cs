/*
 * Full-screen dimming backdrop shared by popups. It keeps a list of owner popups, stays shown
 * while any owner is registered, and locks the home scene while visible. Start scales it to cover
 * the screen and makes a click close the most recently registered popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackBack : MonoBehaviour
{

    /// <summary>
    /// Owners in registration order; the last entry is the one a click closes.
    /// </summary>
    List<GameObject> _ownersList = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        ResizeSpriteToScreen();
        gameObject.GetComponent<Button>().onClick.AddListener(delegate () { OnMouseDown(); });
    }


    void ResizeSpriteToScreen()
    {
        var min = HomeSceneController.Instance().Camera.ScreenCamera.ScreenToWorldPoint(Vector3.zero);
        var max = HomeSceneController.Instance().Camera.ScreenCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        var tk2dCamera = HomeSceneController.Instance().Camera.GetComponent<tk2dCamera>();

        // Dividing by the tk2d zoom factor keeps the backdrop covering the screen when the camera
        // is zoomed in or out.
        var zoomScale = tk2dCamera == null ? 1.0f : 1.0f / tk2dCamera.ZoomFactor;

        var width = max.x - min.x;
        var height = max.y - min.y;
        var ownRectTransform = GetComponent<RectTransform>();
        var sprWidth = ownRectTransform.rect.width;
        var sprHeight = ownRectTransform.rect.height;

        var scaleX = zoomScale * width / sprWidth;
        var scaleY = zoomScale * height / sprHeight;

        // Taking the larger factor fills the screen and crops one axis. Example: a 10x6 world
        // screen and a 5x5 rect give scaleX 2 and scaleY 1.2, so both axes are scaled by 2.
        float scaleToFill = Mathf.Max(scaleY, scaleX);

        GetComponent<RectTransform>().localScale = new Vector3(scaleToFill, scaleToFill, 1);
    }


    public void Show(bool active, GameObject ownerPopup)
    {
        if (active)
        {
            // Contains check keeps an owner from being listed twice, so one Show(false) always
            // releases it.
            if (!_ownersList.Contains(ownerPopup))
            {
                _ownersList.Add(ownerPopup);
            }

            var screenCenter = HomeSceneController.Instance().GuiCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
            // Only the first activation centres the backdrop and takes the scene lock; later
            // owners just join the list.
            if (gameObject.activeSelf)
            {
                return;
            }
            gameObject.SetActive(true);
            GetComponentInParent<RectTransform>().transform.position = new Vector3(screenCenter.x, screenCenter.y, transform.position.z);
            HomeSceneController.Instance().SetSceneLock(gameObject, true);
        }
        else
        {
            if (_ownersList.Contains(ownerPopup))
            {
                _ownersList.Remove(ownerPopup);
            }

            // Hides only when no owner remains, so closing an inner popup leaves the backdrop
            // behind any outer one.
            if (_ownersList.Count == 0)
            {
                Hide();
            }
        }
    }

    private void Hide()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }
        gameObject.SetActive(false);
        HomeSceneController.Instance().SetSceneLock(gameObject, false);
    }

    public virtual void OnMouseDown()
    {
        // Closes popups in reverse order of registration; the list is expected to be non-empty
        // while the backdrop can be clicked.
        GameObject owner = _ownersList[_ownersList.Count - 1];
        owner.GetComponent<Popup>().Close();
        // Removal is guarded by Contains, so this is harmless even if Close already released the
        // owner.
        Show(false, owner);
    }
}
