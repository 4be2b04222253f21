/*
 * Full-screen backdrop that scales itself to cover the camera's visible area and, when clicked,
 * closes the order list it is parented under; Start sizes it, then routes the Button click on this
 * same GameObject to OnMouseDown.
 */
using UnityEngine;
using UnityEngine.Events;

public class BlockingBack : MonoBehaviour {
  void Start() {
    ResizeSpriteToScreen();
    // get the Button component in the GameObject
    UnityEngine.UI.Button m_Button = gameObject.GetComponent<UnityEngine.UI.Button>();
    // add a new on click listener for the button with a method called OnMouseDown()
    m_Button.onClick.AddListener(new UnityAction(OnMouseDown));
  }

  void ResizeSpriteToScreen()
  {
    Vector3 start = HomeSceneController.Instance().Camera.ScreenCamera.ScreenToWorldPoint(Vector3.zero);
    Vector3 end =  HomeSceneController.Instance().Camera.ScreenCamera.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height));

    tk2dCamera camera = HomeSceneController.Instance().Camera.GetComponent<tk2dCamera>();
    // Without a tk2dCamera the factor is 2; with ZoomFactor 2 it becomes 1.
    float zoomScale = camera == null ? 2f: 2f / camera.ZoomFactor;
    float screenHeight = end.y - start.y;
    float screenWidth = end.x - start.x;

    RectTransform ownRectTransform = GetComponent<RectTransform>();
    float spriteWidth = ownRectTransform.rect.width;
    float spriteHeight = ownRectTransform.rect.height;

    float widthScale = zoomScale * screenWidth / spriteWidth;
    float heightScale = zoomScale * screenHeight / spriteHeight;

    // Taking the larger factor makes both sides cover the screen, e.g. width 1.5 and height 1.2
    // gives 1.5, overflowing vertically.
    float scale = Mathf.Max( heightScale, widthScale);
    GetComponent<RectTransform>().localScale =  new Vector3(scale,scale,1f);
  }

  void Hide()
  {
    gameObject.SetActive(false);
  }

  public void OnMouseDown() {
    // if the parent is a ManOrderList then call close on the parent
    if ((transform.parent.gameObject.GetComponent<ManOrderList>()))
      transform.parent.gameObject.GetComponent<ManOrderList>().Close();
    // This check runs independently of the one above, so a parent holding both components gets
    // both closed.
    if ((transform.parent.gameObject.GetComponent<TransportOrderList>()))
      transform.parent.gameObject.GetComponent<TransportOrderList>().OnCloseButtonClicked();

  }
}
