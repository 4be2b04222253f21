/*
 * Shop popup that closes other windows when shown and offers a one-time like button. Clicking that
 * button opens an external page, grants 15 wheat with a floating "+15" effect, records the click
 * through SaveLoadController, and closes the shop. Later Show calls then keep the button hidden.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopPopup : Popup
{
    private static ShopPopup _instance;

    public Button OkButton;
    public GameObject modalPanelObject;
	public Button likeUsButton;

    public static ShopPopup Instance()
    {
        if (!_instance)
            _instance = FindObjectOfType(typeof(ShopPopup)) as ShopPopup;
        return _instance;
    }

    void OnEnable()
    {
        transform.SetAsLastSibling();
    }

    public void Show()
    {
        if (HomeSceneController.Instance())
        {
            HomeSceneController.Instance().CloseAllWindows();
        }
        SetActive(true);
        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(Close);
		// Decides on each Show whether the like button appears, based on the saved clicked flag.
		activateLikeButton();
    }

	private void activateLikeButton() {
        if(SaveLoadController.isLikeButtonClicked()) { 
		likeUsButton.gameObject.SetActive (false);
		} else {
		likeUsButton.gameObject.SetActive(true);
		// Rebinding only happens while the button is visible; a hidden button keeps no new
		// listener.
		likeUsButton.onClick.RemoveAllListeners();
		likeUsButton.onClick.AddListener(LikeButtonClicked);
         }
	}

    public override void Close()
    {
        SetActive(false);
    }

	public void LikeButtonClicked() {
		Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
		// Grants the reward as soon as the page is opened.
		SaveLoadController.IncreaseResource ("WheatResource",15);
        ShowResourcesAddedEffect(likeUsButton.transform.position, 15, "WheatResource");
        // Saving the flag here is what keeps the button hidden in later activateLikeButton calls.
        SaveLoadController.OnLikeButtonClicked();
		likeUsButton.gameObject.SetActive (false);
		Close();
	}


    private void ShowResourcesAddedEffect(Vector3 position, int count, string resKey)
    {
        var collectedEffect = (GameObject)Resources.Load("ResourcesAddEffect", typeof(GameObject));
        // The x is fixed at 0.63, the y follows the like button, and the z comes from the prefab.
        var effect = Instantiate(collectedEffect, new Vector3(0.63f, position.y, collectedEffect.transform.position.z), Quaternion.identity);
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
        effect.GetComponentInChildren<SpriteRenderer>().sprite = Resources.Load<Sprite>("LevelPopupIcons/" + resKey);
        effect.GetComponentInChildren<UnityEngine.UI.Text>().color = Color.white;
        effect.GetComponentInChildren<UnityEngine.UI.Text>().fontSize = 96;
        effect.GetComponentInChildren<UnityEngine.UI.Text>().text = "+" + count;
    }
}
