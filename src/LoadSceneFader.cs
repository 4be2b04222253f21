/*
 * Turns the object into a full-screen overlay. Start scales it once to cover the home scene
 * camera's view. Show(true) centres it on that camera, fades it from transparent to opaque and
 * shows a loading image. Show(false) deactivates the object. Show depends on Start having cached
 * the CanvasGroup.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneFader : MonoBehaviour
{
    private static LoadSceneFader _instance;
    public GameObject LoadingImage;

    void Start()
    {
        ResizeSpriteToScreen();
    }
    
    public static LoadSceneFader Instance()
    {
        // Unity's overloaded bool treats a destroyed object as false, so the lookup runs again
        // once the cached instance is gone.
        if (!_instance)
            _instance = FindObjectOfType(typeof(LoadSceneFader)) as LoadSceneFader;
        return _instance;
    }
    
    Vector3 rightTopWordPos;
    Vector3 leftBottomWordPos;
    CanvasGroup canvasGroup;
    
    void ResizeSpriteToScreen()
    {
        // The screen corners in world space give the visible area's size in world units.
        leftBottomWordPos = HomeSceneController.Instance().Camera.ScreenCamera.ScreenToWorldPoint(Vector3.zero);
        rightTopWordPos = HomeSceneController.Instance().Camera.ScreenCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
  
        var cam = HomeSceneController.Instance().Camera;
        // Dividing by the zoom factor shrinks the fill scale as zoom grows; for example, a
        // ZoomFactor of 2 gives 0.5.
        var scale = cam == null ? 1 : 1 / cam.ZoomFactor;
        var screenWidth = rightTopWordPos.x - leftBottomWordPos.x;        
        var screenHeight= rightTopWordPos.y - leftBottomWordPos.y;
       
        var imgTransform = GetComponent<RectTransform>();
        var imgWidth = imgTransform.rect.width;
        var imgHeight = imgTransform.rect.height;
        
        float changeX = scale*screenWidth / imgWidth;
        float changeY =scale* screenHeight / imgHeight;
        // Max makes the image cover the whole screen, cropping the longer side; e.g. a 10×6 screen
        // over a 5×5 image gives 2 and 1.2, so the scale is 2.
        float scaleToFill = Mathf.Max(changeY, changeX);
        GetComponent<RectTransform>().localScale = new Vector3(scaleToFill, scaleToFill, 1);     
        // This is cached only here, so Show must not run before Start.
        canvasGroup = GetComponent<CanvasGroup>();
         
        LoadingImage.SetActive(false);
    }
    
    public void Show(bool active)
    {

        if (active)
        {
            var screenCenter = HomeSceneController.Instance().Camera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
            this.gameObject.SetActive(true);
            GetComponentInParent<RectTransform>().transform.position = new Vector3(screenCenter.x, screenCenter.y, this.transform.position.z);
            // Alpha is reset before each fade, so every Show starts from fully transparent.
            canvasGroup.alpha = 0;
            StartCoroutine("FadeOut");

            LoadingImage.SetActive(true);
            LoadingImage.transform.position = new Vector2(screenCenter.x, screenCenter.y); 
        }
        else
        {
            Hide();
        }
    }

    IEnumerator FadeOut()
    {
        float time = .5f;
        while (canvasGroup.alpha < 1)
        {
            // Each frame adds deltaTime/0.5, so alpha reaches 1 in about half a second.
            canvasGroup.alpha += Time.deltaTime / time;
            yield return null;
        }
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
