/*
 * Popup offering more sun, which HomeSceneController.AddLife grants, either for bux or by watching
 * a rewarded ad. Show closes other home windows, rewires every button and enables each option only
 * when it can succeed at that moment. A purchase checks the balance again, spends BuySunBuxPrice,
 * grants 10 and plays floating "-price" and "+10" effects. A finished ad grants 3. Both paths send
 * a design event to GameAnalytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class MoreSunPopup : Popup {

	// buttons and text fields for ui
	public Button BuyButtonButton;
	public Button WatchAdButton;
	public Button CancelButton;
	public GameObject modalPanelObject;
	public Text BuyPriceText;
	public Image BuxImage;


	private static MoreSunPopup _instance;
	public static MoreSunPopup Instance(){

		if (!_instance){
			_instance = FindObjectOfType(typeof(MoreSunPopup)) as MoreSunPopup;
		}

		return _instance;
	}

	void OnEnable(){
		transform.SetAsLastSibling ();
	}


	/// <summary>
	/// Buy is greyed out when the saved bux total is below the price, and Watch Ad is disabled
	/// unless an ad is ready. Both states are read only here and do not change while the popup
	/// stays open.
	/// </summary>
	public void Show() {
		
		if (HomeSceneController.Instance ()) {
			HomeSceneController.Instance ().CloseAllWindows ();
		}
		SetActive (true);
		BuyPriceText.text = "Buy 10 for " + BuxPricesData.BuySunBuxPrice;
		BuyButtonButton.interactable = SaveLoadController.GetTotalBux () >= BuxPricesData.BuySunBuxPrice;
		BuyButtonButton.onClick.RemoveAllListeners();
		BuyButtonButton.onClick.AddListener (OnBuyClicked);

		WatchAdButton.onClick.RemoveAllListeners();
		WatchAdButton.onClick.AddListener (OnWatchAdClicked);

		CancelButton.onClick.RemoveAllListeners ();
		CancelButton.onClick.AddListener (Close);

		StartCoroutine (PlaceBuxImageBesidePrice ());
		WatchAdButton.interactable = ADManager.IsReady();

	}

	private IEnumerator PlaceBuxImageBesidePrice(){
		yield return new WaitForSeconds (0.01f);

		float xPos = BuyPriceText.rectTransform.anchoredPosition.x + BuyPriceText.rectTransform.localScale.x * BuyPriceText.rectTransform.rect.width / 2;

		BuxImage.rectTransform.anchoredPosition = new Vector2 (xPos + BuxImage.rectTransform.rect.width / 2 + 0.2f, BuxImage.rectTransform.anchoredPosition.y);

	}

	private void OnBuyClicked() {
		
		// The balance is checked again because it may have changed since Show. With too little bux
		// the popup just closes.
		if (SaveLoadController.GetTotalBux () >= BuxPricesData.BuySunBuxPrice) {

			SaveLoadController.SpendBux (BuxPricesData.BuySunBuxPrice);
			ShowSpendBux (transform.position, BuxPricesData.BuySunBuxPrice);

			HomeSceneController.Instance ().AddLife (10);

			ShowResourcesAddedEffect (transform.position, 10);

			GameAnalytics.NewDesignEvent(AnalyticsEvents.BUX_SPENT + AnalyticsEvents.TO_GET_SUN);
		}
		Close ();
	}

	/// <summary>
	/// The popup closes at once, and any reward arrives later through HandleShowResult.
	/// </summary>
	private void OnWatchAdClicked(){
		ADManager.ShowRewardedAd (HandleShowResult);

		Close ();
	}

	/// <summary>
	/// Only a fully watched ad grants its 3 sun. Skipped or failed results give nothing and log no
	/// event.
	/// </summary>
	private void HandleShowResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			GameAnalytics.NewDesignEvent(AnalyticsEvents.AD_CLICKED + AnalyticsEvents.TO_GET_SUN);
			HomeSceneController.Instance ().AddLife (3);

			ShowResourcesAddedEffect (transform.position, 3);

			break;
		}
	}

	public override void Close() {
		SetActive(false);
	}

	/// <summary>
	/// The effect appears over the buy button, keeps the prefab's own z depth and is set to last 2
	/// seconds.
	/// </summary>
	private void ShowSpendBux(Vector3 position, int count){

		GameObject effectPrefab = (GameObject)Resources.Load("SpendBuxEffect");

		GameObject effect = Instantiate(effectPrefab, 
			new Vector3 (BuyButtonButton.transform.position.x, BuyButtonButton.transform.position.y, effectPrefab.transform.position.z), 
			Quaternion.identity);
		effect.GetComponent<CollectedValueTextEffect> ().EffectTime = 2f;
		effect.GetComponentInChildren<Text>().text = "- " + count;
	}

	/// <summary>
	/// The added-sun effect shows white "+count" text at font size 96 at the given x and y, using
	/// the prefab's z.
	/// </summary>
	private void ShowResourcesAddedEffect(Vector3 position, int count){

		GameObject effectPrefab = (GameObject)Resources.Load("SunAddEffect");

		GameObject effect = Instantiate(effectPrefab, 
			new Vector3 (position.x, position.y, effectPrefab.transform.position.z), 
			Quaternion.identity);
		effect.GetComponent<CollectedValueTextEffect> ().EffectTime = 2f;
		effect.GetComponentInChildren<Text>().color = Color.white;
		effect.GetComponentInChildren<Text>().fontSize = 96;
		effect.GetComponentInChildren<Text>().text = "+" + count;
	}
}
