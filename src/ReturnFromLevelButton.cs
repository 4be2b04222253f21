/*
 * Slides the return button in from the right screen edge at level start. When the level's field
 * has double resources, it also shows the x2 label below the button. The button can be clicked
 * only from tutorial step 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReturnFromLevelButton : MonoBehaviour
{
    public Image X2Label;

    public void LevelStart()
    {
        Vector3 topRightCorner = BaseLevelController.Instance().Camera.ScreenToWorldPoint(
            new Vector3(Screen.width, Screen.height));
        var rt = (RectTransform) transform;
        float height = rt.rect.height;
        float width = rt.rect.width;
        // Starts half its width past the right edge with its top edge on the screen top, then
        // tweens for 0.3 s until its right edge meets the screen edge.
        transform.position =
            new Vector3(topRightCorner.x + width / 2, topRightCorner.y - height / 2);
        iTween.MoveTo(gameObject,
            iTween.Hash("x", topRightCorner.x - width / 2, "time", .3f, "easetype",
                iTween.EaseType.linear));
        if (TutorialController.GetTutorialStep() < 9)
        {
            GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<Button>().interactable = true;
        }

        if (SaveLoadController.isFieldDoubleResourse(BaseLevelController.Instance().LevelId))
        {
            X2Label.gameObject.SetActive(true);
            // Placed below the button by its own height plus the button height, then slid in like
            // the button.
            X2Label.gameObject.transform.position =
                new Vector3(topRightCorner.x + X2Label.rectTransform.rect.width / 2,
                    topRightCorner.y - X2Label.rectTransform.rect.height - height);
            iTween.MoveTo(X2Label.gameObject,
                iTween.Hash("x", topRightCorner.x - X2Label.rectTransform.rect.width / 2, "time", .3f, "easetype",
                    iTween.EaseType.linear));
        }
        else
        {
            X2Label.gameObject.SetActive(false);
        }
    }
}
