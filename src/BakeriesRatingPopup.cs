/*
 * Popup that shows the league table for the player's current grade. Show closes other windows,
 * activates only the tab and reward panel matching the saved grade and fills that tab. It then
 * advances the tutorial from step 10 to 11 and wires the OK button to Close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BakeriesRatingPopup : Popup {

    private static BakeriesRatingPopup _instance;

    public Button OkButton;
    public GameObject modalPanelObject;
    public List<BakeriesRatingTab> BakeryRatingsList;
    public List<GameObject> TabRewards;

    /// <summary>
    /// Cached lookup. Unity's overloaded null test also treats a destroyed object as missing, so in
    /// that case the scene is searched again.
    /// </summary>
    public static BakeriesRatingPopup Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(BakeriesRatingPopup)) as BakeriesRatingPopup;
        }

        return _instance;
    }

    void OnEnable()
    {
        // Moving to the last sibling draws the popup above the other UI under the same parent.
        this.transform.SetAsLastSibling();
    }

    public void Show()
    {
        if (HomeSceneController.Instance())
        {
            HomeSceneController.Instance().CloseAllWindows();
        }

        SetActive(true);

        int bakeryGrade = SaveLoadController.GetBakeryGrade();

        // TabRewards is indexed by TabId - 1, so tab ids must start at 1 and each needs a reward
        // object. Only the visible tab is filled.
        foreach (var bakeryRatingTab in BakeryRatingsList)
        {
            if (bakeryRatingTab.TabId != bakeryGrade)
            {
                bakeryRatingTab.gameObject.SetActive(false);
                TabRewards[bakeryRatingTab.TabId - 1].SetActive(false);
            }
            else
            {
                bakeryRatingTab.gameObject.SetActive(true);
                bakeryRatingTab.SetRatings();
                TabRewards[bakeryRatingTab.TabId - 1].SetActive(true);
            }
        }

        EventsBus.Publish(new HideRatingTutorialArrow());
        if (TutorialController.GetTutorialStep() == 10)
        {
            TutorialController.SetTutorialStep(11);
        }

        // Clearing first keeps repeated Show calls from stacking extra Close handlers.
        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(Close);
    }

    public override void Close()
    {
        SetActive(false);
    }

}
