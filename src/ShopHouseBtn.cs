/*
 * Opens the counter popup from the shop button. It shows a tutorial arrow while field 3 is built
 * without the lemonades level explained, or field 5 without the slices level. The check runs on
 * Awake and again on each build FieldEvent; only a click hides the arrow.
 */
using Assets.Scripts.levelScene.Events;
using UnityEngine;
using UnityEngine.UI;

public class ShopHouseBtn : MonoBehaviour
{
    public Button shopButton;
    public GameObject TutorArrow;


    private void Awake()
    {
        shopButton.onClick.AddListener(onButtonClicked);
        EventsBus.AddEventListener(typeof(FieldEvent),onFieldEvent);
        
        if (SaveLoadController.IsFieldBuilt(3) && !SaveLoadController.IsLemonadesLevelExplained())
        {
            TutorArrow.SetActive(true);
        }
        if (SaveLoadController.IsFieldBuilt(5) && !SaveLoadController.IsSlicesLevelExplained())
        {
            TutorArrow.SetActive(true);
        }
    }

    private void onFieldEvent(IEvent e)
    {
        FieldEvent fieldEvent = (FieldEvent) e;
        // Field events of any other type, such as clicks, are ignored.
        if (fieldEvent.Type == "buildType")
        {
            if (SaveLoadController.IsFieldBuilt(3) && !SaveLoadController.IsLemonadesLevelExplained())
            {
                TutorArrow.SetActive(true);
            }

            if (SaveLoadController.IsFieldBuilt(5) && !SaveLoadController.IsSlicesLevelExplained())
            {
                TutorArrow.SetActive(true);
            }
        }
    }

    void onButtonClicked()
    {
        // Clicks are ignored while the camera moves or the scene is locked, and the arrow stays
        // shown.
        if (HomeSceneController.Instance().IsCameraMoving() || HomeSceneController.Instance().IsScenLocked)
        {
            return;
        }

        CounterPopup.Instance().Show();
        TutorArrow.SetActive(false);
    }
}
