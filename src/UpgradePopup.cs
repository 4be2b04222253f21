/*
 * Confirmation popup that shows a message and an optional price with a coin icon beside it. OK
 * runs Close and then the stored okEvent; Cancel runs cancelEvent, if one was given, and then
 * Close.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class UpgradePopup : Popup
{
	private static UpgradePopup _instance;

	public Text MainText;
	public Button OkButton;
	public Button CancelButton;
	public GameObject modalPanelObject;
	public Text PriceText;
	public Image CoinImage;
	private UnityAction _okEvent;

	public static UpgradePopup Instance ()
	{
		if (!_instance) {
			_instance = FindObjectOfType<UpgradePopup> ();
		}
		
		return _instance;
	}

	private void OnEnable()
	{
		transform.SetAsLastSibling();
	}

	public void Show(string mainText, UnityAction okEvent, UnityAction cancelEvent, string upgradePrice = "")
	{
		_okEvent = okEvent;
		SetActive(true);

		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(OkClicked);
		CancelButton.onClick.RemoveAllListeners();
		if (cancelEvent != null) {
			CancelButton.onClick.AddListener(cancelEvent);
		}

		// Added after cancelEvent, so the caller's handler runs before the popup closes.
		CancelButton.onClick.AddListener(Close);

		PriceText.text = upgradePrice;

		MainText.text = mainText;

		// The coin is placed a moment later, so the price text's rect has time to take the width
		// of the new text before it is measured.
		StartCoroutine (PlaceCoinImageBesidePrice ());
	}

	private IEnumerator PlaceCoinImageBesidePrice ()
	{
		yield return new WaitForSeconds (0.01f);
		// The right edge of the price is its centre x plus half its scaled width, and the coin's
		// centre goes half its own width plus 0.2 further. Example: centre 10, width 40, scale 1
		// and coin width 20 give 30, then 40.2.
		float xPos = PriceText.rectTransform.anchoredPosition.x + PriceText.rectTransform.localScale.x * PriceText.rectTransform.rect.width / 2;
		
		CoinImage.rectTransform.anchoredPosition = new Vector2(xPos + CoinImage.rectTransform.rect.width / 2 + 0.2f, CoinImage.rectTransform.anchoredPosition.y);
	}

	public override void Close()
	{
		SetActive(false);
	}

	/// <summary>
	/// Close runs before _okEvent, and a null okEvent only closes.
	/// </summary>
	public void OkClicked() {
		Close();
		Debug.Log ("Clicked");
		if (_okEvent != null) {
			_okEvent();
		}
	}
}
