/*
 * Shows a quit-or-retry popup when a level is won with no resources collected. It listens for
 * ShowPopupEvent, locks level clicks, and opens only on a win with an empty WonResources list. OK
 * publishes a level exit, and Try Again does the same and then replays the level if lives remain.
 */
using Assets.Scripts.levelScene.Events;
using UnityEngine;
using UnityEngine.UI;

public class NothingToGrowPopup : MonoBehaviour {
    public Button OkButton;
    public Button TryAgain;
    public GameObject modalPanelObject;
    public GameObject BlackBack;
    public GameObject TitleText;


    void Awake() {
        EventsBus.AddEventListener(typeof (ShowPopupEvent), OnShowPpopupEvent);
    }

    private void OnShowPpopupEvent(IEvent _event) {
        var showPopupEvent = _event as ShowPopupEvent;

        // Clicks are locked for every ShowPopupEvent before the win check, whether or not this
        // popup opens.
        BaseLevelController.Instance().ClickLocked = true;

        if (showPopupEvent.Win) {
            if (showPopupEvent.WonResources.Count == 0)
                Show();
        }
    }

    public void LevelStart() {
        var topRightCorner = BaseLevelController.Instance().Camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        var bottomLeftCorner = BaseLevelController.Instance().Camera.ScreenToWorldPoint(new Vector3(0, 0));

        var screenWidth = topRightCorner.x - bottomLeftCorner.x;
        var screnHeight = topRightCorner.y - bottomLeftCorner.y;

        // Centre of the camera view in world space. Example: corners (-5,-3) and (5,3) give width
        // 10 and height 6, placing the popup at (0, 0) with its own z.
        transform.position = new Vector3(bottomLeftCorner.x + screenWidth/2,
            topRightCorner.y - screnHeight/2, transform.position.z);


        SetActive(false);
    }

    private void SetActive(bool active) {
        OkButton.gameObject.SetActive(active);
        TryAgain.gameObject.SetActive(active);
        modalPanelObject.gameObject.SetActive(active);
        BlackBack.gameObject.SetActive(active);

        TitleText.gameObject.SetActive(active);
    }

    private void OnEnable() {
        transform.SetAsLastSibling();
    }

    private void Show() {
        SetActive(true);
        BaseLevelController.Instance().ClickLocked = true;

        // Listeners are cleared before adding, so repeated Shows do not stack handlers.
        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(OnQuit);

        TryAgain.onClick.RemoveAllListeners();
        TryAgain.onClick.AddListener(OnTryAgain);

        ShowAffect();
    }

    private void ShowAffect() {
        transform.localScale = new Vector3(0.95f, 0.95f, 1);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.1f,
            "easetype", iTween.EaseType.linear));
    }

    private void Close() {
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0.95f, "y", 0.95f, "time", 0.04f, "easetype",
            iTween.EaseType.linear,
            "oncomplete",
            "OnTweenCompleted",
            "onCompleteTarget", gameObject));

        // Clicks unlock at once while the 0.04 s shrink still runs; the parts are hidden only when
        // OnTweenCompleted fires.
        BaseLevelController.Instance().ClickLocked = false;
    }

    private void OnQuit() {
        EventsBus.Publish(new LevelEvent {
            Exit = true, Replay = false
        });
        Close();
    }

    private void OnTryAgain() {
        OnQuit();

        // The exit is already published by OnQuit; with no lives left the sun popup opens instead
        // of a replay of the current LevelId.
        if (SaveLoadController.GetLifesCount() < 1) {
            MoreSunPopup.Instance().Show();
            return;
        }
        var levelId = BaseLevelController.Instance().LevelId;

        EventsBus.Publish(new FieldEvent(levelId, "clickType"));
    }

    private void OnTweenCompleted() {
        SetActive(false);
    }
}
