/*
 * Pops up when a field is built or upgraded, showing the resource it unlocks with its picture,
 * display name and fun fact, plus a share button. The popup is driven by FieldEvent on the
 * EventsBus rather than called directly. The name, fact and key stored on each event are reused by
 * the share action and by Close. Closing after the banana unlock moves on to the final tutorial
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class NewResourcePopup : Popup {

	// buttons and text fields for ui
	public Text MainText;
	public Button OkButton;
	public GameObject modalPanelObject;
	public Image ResourceImage;
	public Text Description;
	public Button ShareBtn;


	// identifiers
	private int _fieldId;
	private string _openedResourceKey;

	private string _shareMessage;
	private string _shareResourceName;


	void Awake(){
		OkButton.onClick.AddListener (Close);

		EventsBus.AddEventListener(typeof(FieldEvent), UpdateResources);
	}

	/// <summary>
	/// Newlines in the fact are replaced with "%20" so the shared message keeps its word breaks.
	/// </summary>
	private void OnShareClicked(){
		FBshare.FacebookShare(_shareMessage.Replace("\n", "%20"), _shareResourceName, _openedResourceKey);

		Close ();
	}
		
	/// <summary>
	/// The resource is looked up as the entry at the field's current progress level in the list for
	/// that field id. The share listener is removed before anything else, so it is never attached
	/// twice even if an exception stops this method partway.
	/// </summary>
	private void UpdateResources(IEvent e)
	{
		FieldEvent fieldEvent = (FieldEvent)e;

		if (fieldEvent.Type == "buildType" ||
			fieldEvent.Type == "upgradeType") {
			ShareBtn.onClick.RemoveAllListeners ();
			_fieldId = fieldEvent.Id;
			int level = SaveLoadController.GetFieldProgressLevel (_fieldId);
			_openedResourceKey = FieldsData.FiledsRecourcesDictionary [_fieldId.ToString ()] [level];

			ResourceImage.sprite = Resources.Load<Sprite> ("ResourcesWithStroke/" + _openedResourceKey);

			// set name

			int removeInd = _openedResourceKey.IndexOf ("Resource");
			if (removeInd != -1) {
				// Remove cuts from "Resource" to the end, so "PassionFruitResource" becomes
				// "PassionFruit" before the display rename. A key without "Resource" leaves the
				// title, fact and share text from the previous unlock.
				string resourceName = _openedResourceKey.Remove (removeInd);
				if (resourceName == "Garnet") {
					resourceName = "Pomegranate";
				}
				if (resourceName == "Dragon") {
					resourceName = "Dragon Fruit";
				}
				if (resourceName == "PassionFruit") {
					resourceName = "Passion Fruit";
				}

				MainText.text = resourceName;

				string fact;
				InterestingFacts.FactsDictionary.TryGetValue (_openedResourceKey, out fact);

				// With no fact, the description keeps its old text and the share message is empty.
				if (fact != null) {
					Description.text = fact;
				}

				_shareMessage = fact ?? string.Empty;
				_shareResourceName = resourceName;
			
			}

			ShareBtn.onClick.AddListener (OnShareClicked);
			SetActive (true);
			LogFruitOpenedEvent ();
		}
	}

	/// <summary>
	/// The event suffix is count - 1, padded to two digits. A count of 5 logs "04" and a count of
	/// 12 logs "11". A count of 0 logs nothing.
	/// </summary>
	private void LogFruitOpenedEvent(){
		int count = SaveLoadController.GetOpenedREsourcesCount ();
		if (count > 0) {
			string countText = "0";
			if (count - 1 < 10) {
				countText = "0" + (count - 1);
			} else {
				countText = (count - 1).ToString ();
			}

			GameAnalytics.NewDesignEvent (AnalyticsEvents.FRUIT_OPENED + countText);
		}
	}

	void OnEnable(){
		transform.SetAsLastSibling ();
	}

	/// <summary>
	/// The banana unlock ends the tutorial, so closing its popup opens the final tutorial popup.
	/// </summary>
	public override void Close() {
		SetActive(false);
		if (_openedResourceKey == "BananaResource") {
			
			TutorialFinalPopup.Instance ().Show ();
		
		}
	}
}
