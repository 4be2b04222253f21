/*
 * Dims the screen behind a modal. Show(true) activates it and centres it on the GUI camera's view,
 * and Show(false) deactivates it.
 */
using UnityEngine;

public class ModalBlackBack : BlackBack
{
    public void Show(bool active)
    {

        if (active)
        {
            var screenCenter = HomeSceneController.Instance().GuiCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
            this.gameObject.SetActive(true);


            // The z value keeps this object's own depth.
            GetComponentInParent<RectTransform>().transform.position = new Vector3(screenCenter.x, screenCenter.y, this.transform.position.z);

        }
        else
        {
            Hide();
        }
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// This empty override replaces the base click handling with nothing.
    /// </summary>
    public override void OnMouseDown()
    {

    }
}
