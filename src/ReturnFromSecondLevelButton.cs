/*
 * Slides the button in from the screen's right edge to its top-right corner over 0.3 seconds.
 */
using UnityEngine;

public class ReturnFromSecondLevelButton : MonoBehaviour
{
    public void LevelStart(Camera camera)
    {
        Vector3 worldSize = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        var rt = (RectTransform) transform;
        float height = rt.rect.height;
        float width = rt.rect.width;
        // Starts half a width past the right edge; the tween ends half a width inside it.
        transform.position = new Vector3(worldSize.x + width / 2, worldSize.y - height / 2);
        iTween.MoveTo(gameObject,
            iTween.Hash("x", worldSize.x - width / 2, "time", .3f, "easetype", iTween.EaseType.linear));
    }
}
