/*
 * Base class for the home-scene popups, handling their grow and shrink animation, the shared
 * backdrop and the Escape key. Subclasses open through SetActive(true) and close by overriding
 * Close to call SetActive(false).
 */
using Assets.Scripts.levelScene.Events;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Popup : MonoBehaviour {
    public GameObject BackGameObject;
    protected Vector3 _closedPosition;

    protected bool _active;
    protected Vector3 _openedPosition;

    virtual protected void SetActive(bool active)
    {
        _active = active;
        if (active)
        {
            ShowEffect();

            BackGameObject.GetComponent<BlackBack>().Show(true, gameObject);
            SoundManager.PlaySound("popupSound");
        }
        else
        {
            iTween.ScaleTo(gameObject, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.1f, "easetype",
                iTween.EaseType.linear, 
                "oncomplete",
                "OnTweenCompleted",
                "onCompleteTarget", gameObject));

            SoundManager.PlaySound("click");
        }

    }

    private void ShowEffect()
    {
        SetActiveChildren(_active);
        transform.position = _openedPosition;
        transform.localScale = new Vector3(0.6f, 0.6f, 1);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easetype",
            iTween.EaseType.easeOutBack,
            "oncomplete",
            "OnTweenCompleted",
            "onCompleteTarget", gameObject));
    }

    private void SetActiveChildren(bool active) {
        for (var i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.active = active;
    }

    /// <summary>
    /// Runs after both tweens, but acts only when closing; if the popup was reopened before the
    /// shrink finished, nothing is hidden.
    /// </summary>
    protected void OnTweenCompleted() {
        if (!_active) {
            transform.position = _closedPosition;
            SetActiveChildren(false);

            BackGameObject.GetComponent<BlackBack>().Show(false, gameObject);
        }
    }

    private void Start()
    {
        // Until Start runs, _openedPosition is the zero vector; here it becomes the world point at
        // the centre of the GUI camera's viewport.
        _openedPosition = HomeSceneController.Instance().GuiCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f,0.5f));
        _closedPosition = new Vector3(-50, -50, transform.position.z);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (_active) {
                print("CLose");
                print(gameObject);
                Close();
            }
        }
    }

    /// <summary>
    /// Does nothing here, yet Escape calls it, so a subclass must override it to hide the popup.
    /// </summary>
    virtual public void Close() {
    }
}
