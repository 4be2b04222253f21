/*
 * Generic confirm dialog with a message, an optional price and coin icon, and OK and Cancel
 * buttons. Show rewires both buttons on every call, so only the latest callbacks stay attached. OK
 * always closes the dialog before running the caller's action. Cancel runs the caller's cancel
 * action and then closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class ModalPopup : Popup {

	// buttons and text fields for ui
	public Text MainText;
	public Button OkButton;
	public Button CancelButton;
	public GameObject modalPanelObject;
	public Text PriceText;
	public Image CoinImage;

	// identifiers
	private UnityEngine.Events.UnityAction _okEvent;


	private static ModalPopup _instance;
	/// <summary>
	/// Unity's overloaded truth test treats a destroyed instance as missing, so the scene is
	/// searched again after a reload.
	/// </summary>
	public static ModalPopup Instance(){

		if (!_instance){
			_instance = FindObjectOfType(typeof(ModalPopup)) as ModalPopup;
		}

		return _instance;
	}

	void Awake(){
		
	}

	void OnEnable(){
		transform.SetAsLastSibling ();
	}


	/// <summary>
	/// Listeners are cleared first so handlers from earlier calls do not fire again. An empty
	/// OKButtonText keeps whatever label the button had last.
	/// </summary>
	public void Show(string mainText, UnityEngine.Events.UnityAction okEvent, UnityEngine.Events.UnityAction cancelEvent, string price = "",string OKButtonText = "") {
		_okEvent = okEvent;
		SetActive (true);
		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener (OkClicked);
		CancelButton.onClick.RemoveAllListeners ();
		if (cancelEvent != null) {
			CancelButton.onClick.AddListener (cancelEvent);
		}

		CancelButton.onClick.AddListener(Close);

		PriceText.text = price;
		MainText.text = mainText;
		if (OKButtonText != "") {
			OkButton.GetComponentInChildren<Text> ().text = OKButtonText;
		}


		StartCoroutine (PlaceCoinImageBesidePrice ());


	}

	/// <summary>
	/// The short wait lets the text layout settle so rect.width reflects the new price. The x value
	/// is the price text's centre plus its half width scaled, that is its right edge for a centred
	/// pivot; the coin is then set half its width further out, plus a 0.2 gap.
	/// </summary>
	private IEnumerator PlaceCoinImageBesidePrice(){
		yield return new WaitForSeconds (0.01f);

		float xPos = PriceText.rectTransform.anchoredPosition.x + PriceText.rectTransform.localScale.x * PriceText.rectTransform.rect.width / 2;

		CoinImage.rectTransform.anchoredPosition = new Vector2 (xPos + CoinImage.rectTransform.rect.width / 2 + 0.2f, CoinImage.rectTransform.anchoredPosition.y);

	}

	public override void Close() {
		SetActive(false);
	}

	/// <summary>
	/// Closing first lets the callback open another popup, or show this one again, without it being
	/// hidden right afterwards.
	/// </summary>
	public void OkClicked() {
		Close ();

		if (_okEvent != null) {
			_okEvent.Invoke ();
		}
	}
}
