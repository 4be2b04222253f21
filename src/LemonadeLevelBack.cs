/*
 * Sets the background sprite at every level start. On the first call only, it scales the sprite to
 * cover the camera view and centres it.
 */
using UnityEngine;

public class LemonadeLevelBack : MonoBehaviour
{
    private bool isInited = false;

    public Sprite SlicesBack;

    public Sprite LemonadesBack;

    public SpriteRenderer BackSpriteRenderer;

    public void LevelStart(Camera camera, bool slicesLevelBack = false)
    {
        // The sprite choice runs on every call, while the sizing below runs only once.
        BackSpriteRenderer.sprite = LemonadesBack;
        if (slicesLevelBack)
        {
            BackSpriteRenderer.sprite = SlicesBack;    
        }
        
        if (isInited)
        {
            return;
        }
        isInited = true;
       
        Vector3 bottomLeftCorner = camera.ScreenToWorldPoint(Vector3.zero);

        Vector3 topRightCorner = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));

        float width = topRightCorner.x - bottomLeftCorner.x;
        float height = topRightCorner.y - bottomLeftCorner.y;

        var spriteRenderer = GetComponent<SpriteRenderer>();
        
        var sWidth = spriteRenderer.bounds.size.x;

        var sHeight = spriteRenderer.bounds.size.y;

        var widthRatio = width / sWidth;

        var heightRatio = height / sHeight;

        // The larger ratio makes the sprite cover both axes and crops the other one. For example,
        // a 10×20 view on a 5×5 sprite gives ratios 2 and 4, so the scale is 4.
        var ratio = Mathf.Max(widthRatio, heightRatio);

        transform.localScale = new Vector3(ratio, ratio, 1);

        transform.position = SecondLevelSceneHelper.GetCenter();

    }

}
