/*
 * Shows a button for buying the next transport only while the opened truck count is below the
 * maximum, and opens the purchase popup when clicked. Its label is a pies-sold threshold, found
 * through two rating tables, minus the current pies sold. The state is recomputed at Start and on
 * every pies update event, and a heart icon is placed beside the label a moment after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class AddTruckButton : MonoBehaviour {

	public Button ButtonGameObject;
	public Text GetText;
	public Image HeartImage;


	void Start () {
		UpdateState ();
		ButtonGameObject.onClick.AddListener(OnButttonClicked);
		EventsBus.AddEventListener(typeof(PiesUpdateEvent), UpdateState);
		if (gameObject.activeSelf) {
			StartCoroutine (PlaceHeartImageBesideText ());
		}	
	}

	void OnButttonClicked()	{
		BuyNewVehiclePopup.Instance().Show("Buy new transport?", SaveLoadController.GetOpenedTrucksCount() + 1);
	}

	public void UpdateState (IEvent e = null) {
		// Once every truck is opened, the whole button is hidden and the label work is skipped.
		var showButton = HomeSceneController.MaxTrucksCount > SaveLoadController.GetOpenedTrucksCount();
		gameObject.SetActive(showButton);
		if (!showButton) {
			return;
		}

		// Example: with 2 opened trucks the new id is 3. The rating key becomes the last entry
		// whose value is 3, and the label shows the pies-sold key mapped to that rating minus pies
		// sold so far. If nothing matches, the key stays -1.
		var newTransportId = SaveLoadController.GetOpenedTrucksCount() + 1;
		if (newTransportId <= HomeSceneController.MaxTrucksCount) {
			var keyForRatingDictyonary = -1;
			foreach (var entry in BakeriesRatingData.RatingTruckDictionary) {
				if (entry.Value == newTransportId) {
					keyForRatingDictyonary = entry.Key;
				}
			}
			foreach (var entry in BakeriesRatingData.PiesSoldRatingDictionary) {
				if (entry.Value == keyForRatingDictyonary) {
					GetText.text = (entry.Key - SaveLoadController.GetPiesSoldCount()).ToString();
				}
			}
		} else {
			gameObject.SetActive(false);
		}
	}

	IEnumerator PlaceHeartImageBesideText () {
		// Waits a fraction of a second after Start, then reads the text's rect as it is at that
		// point.
		yield return new WaitForSeconds(0.01f);	
		// This is the text's right edge: its anchored x plus half its scaled width. The heart's
		// centre goes half the heart's width plus a 0.2 gap beyond it.
		var xPos = GetText.rectTransform.anchoredPosition.x + GetText.rectTransform.localScale.x * GetText.rectTransform.rect.width / 2;
		HeartImage.rectTransform.anchoredPosition= new Vector2(xPos + HeartImage.rectTransform.rect.width / 2 + 0.2f, HeartImage.rectTransform.anchoredPosition.y);
	}
}
