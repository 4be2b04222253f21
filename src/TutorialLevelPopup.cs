/*
 * Modal tutorial popup for levels: it centres itself in the level camera's view, shows a title, a
 * message and one of six explanation images, and locks level clicks while open. Show picks the
 * image and colours the title. Close releases the lock and shrinks the popup, and the tween
 * callback OnTweenCompleted then hides every part. The OK button appears two seconds after
 * showing, and Escape also closes the popup while it is shown.
 */
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class TutorialLevelPopup : MonoBehaviour
{
	private static TutorialLevelPopup _instance;

	public Button OkButton;
	public GameObject modalPanelObject;
	public GameObject BlackBack;
	public Text MainText;
	public Text TitleText;
	public GameObject TutorialAnim;
	public GameObject ImageExp2;
	public GameObject ImageExp3;
	public GameObject ImageExp4;
	public GameObject Zenja;
	public GameObject NetExplanationAnim;
	public GameObject BugAnimExplain;
	/// <summary>
	/// Index 1 to 6 of the image to toggle; any other value toggles no image.
	/// </summary>
	private int _imageToShow;
	/// <summary>
	/// True from Show until Close, so Escape closes an open popup only once.
	/// </summary>
	private bool _isShown;

	public static TutorialLevelPopup Instance ()
	{
		if (!_instance) {
			_instance = FindObjectOfType<TutorialLevelPopup> ();
		}

		return _instance;
	}

	public void LevelStart()
	{   
		// Converts the screen corners to world space to get the visible area, then sets x to left
		// + width/2 and y to top - height/2, the view centre, keeping z. Example: corners (-5,-3)
		// and (5,3) place it at (0,0).
		Vector3 topRightCorner = BaseLevelController.Instance ().Camera.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height));
		Vector3 bottomLeftCorner = BaseLevelController.Instance ().Camera.ScreenToWorldPoint (Vector3.zero);
		float screenWidth = topRightCorner.x - bottomLeftCorner.x;
		float screenHeight = topRightCorner.y - bottomLeftCorner.y;
		transform.position=new Vector3(bottomLeftCorner.x+(screenWidth/2),topRightCorner.y-(screenHeight/2),transform.position.z);
		// The popup starts hidden.
		SetActive(false);
	}

	/// <summary>
	/// Toggles the shared parts plus only the image chosen by _imageToShow. Show must therefore set
	/// that index first, and hiding reuses the same index to hide the same image. The popup sound
	/// plays on both show and hide.
	/// </summary>
	private void SetActive(bool active)
	{
		OkButton.gameObject.SetActive(active);
		modalPanelObject.gameObject.SetActive (active);
		BlackBack.gameObject.SetActive(active);
		MainText.gameObject.SetActive(active);
		TitleText.gameObject.SetActive(active);
		Zenja.gameObject.SetActive (active);
		if (_imageToShow == 1) {
			TutorialAnim.gameObject.SetActive(active);
		}
		if (_imageToShow == 2) {
			ImageExp2.gameObject.SetActive(active);
		}
		if (_imageToShow == 3) {
			ImageExp3.gameObject.SetActive(active);
		}
		if (_imageToShow == 4) {
			ImageExp4.gameObject.SetActive(active);
		}
		if (_imageToShow == 5) {
			NetExplanationAnim.gameObject.SetActive(active);
		}
		if (_imageToShow == 6) {
			BugAnimExplain.gameObject.SetActive(active);
		}
		SoundManager.PlaySound ("popupSound");
	}

	public void ShowOkButton ()
	{
		OkButton.gameObject.SetActive(true);
	}

	private void OnEnable()
	{
		transform.SetAsLastSibling();
	}

	public void Show(string TitleMessage, string MainMessage, int ImgToShow)
	{
		_imageToShow = ImgToShow;	
		_isShown = true;
		SetActive(true);
		BaseLevelController.Instance ().ClickLocked = true;
		TitleText.text = TitleMessage;
		// The match is case-sensitive: titles containing Caution or Attention are red, all others
		// green.
		if (TitleMessage.Contains ("Caution") || TitleMessage.Contains ("Attention")) {
						TitleText.color = new Color (0.8509804f, 0f, (14f / 255f));
				} else {
						TitleText.color = new Color (0.22352941f, 0.58431375f, 0.19607843f);	
				}
		MainText.text=MainMessage;
		// Clearing first keeps repeated shows from stacking Close handlers.
		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(Close);
		// SetActive(true) turned the OK button on, so it is hidden here and brought back by the
		// delayed ShowOkButton after two seconds.
		this.OkButton.gameObject.SetActive(false);
		this.Invoke ("ShowOkButton", 2.0f);
		ShowAffect ();			
	}

	private void ShowAffect ()
	{
		// Starts at 95% scale and grows to full size in 0.1 seconds as a pop-in.
		transform.localScale = new Vector3(0.95f, 0.95f, 1f);
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.1f, "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// The click lock is released at once, while hiding waits for the shrink tween's completion
	/// callback. A pending OK button is cancelled so it does not come back alone.
	/// </summary>
	void Close ()
	{
		_isShown = false;
		CancelInvoke ("ShowOkButton");
		SoundManager.PlaySound("click");
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 0.95f, "y", 0.95f, "time", 0.04f, "easetype", iTween.EaseType.linear, "oncomplete", "OnTweenCompleted", "onCompleteTarget", this.gameObject));
		BaseLevelController.Instance ().ClickLocked = false;
	}
	
	void OnTweenCompleted()
	{
		SetActive(false);
	}

	void Update ()
	{
		// Escape does nothing while the popup is hidden.
		if (Input.GetKeyDown (KeyCode.Escape) && _isShown) {
			Close();	
		}
	}
}
