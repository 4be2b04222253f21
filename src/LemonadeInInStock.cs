/*
 * Shows one lemonade slot's icon and stock count. The slot is dimmed and reads "0" until that
 * lemonade is unlocked. The lock state is read fresh from SaveLoadController on every refresh.
 */
using UnityEngine;
using UnityEngine.UI;


public class LemonadeInInStock : MonoBehaviour {

	public  enum Lemonadekey {
		lem0,
		lem1,
		lem2
	}
	public Lemonadekey Key;
	public Image LemonadeImage;
	public Text LemonadeCount;

	private int _lastTimeOpenedResCount = -1;

	void Awake(){
		
	}
	/// <summary>
	/// The enum name, such as "lem1", is the key into the home scene's sprite table and into the
	/// saved lemonade counts. The tint is applied before the early return, so a locked slot is
	/// still dimmed.
	/// </summary>
	public void UpdateCount(){

		LemonadeImage.sprite = HomeSceneController.Instance ().LemondesSpritesDictionary[Key.ToString()];
		UpdateSprite ();

		if (!isLemonadeAvailable ()) {
			LemonadeCount.text = "0";
			return;
		}

		LemonadeCount.text = SaveLoadController.GetLemonadesCount (Key.ToString ()).ToString ();

	}
	public void UpdateSprite(){
		if (!isLemonadeAvailable ()) {
			// Black at alpha 130 of 255 gives a dark, semi-transparent silhouette for a locked
			// lemonade.
			LemonadeImage.color = new Color32(0, 0 , 0, 130);
		} else {
			LemonadeImage.color = new Color32(255, 255 , 255, 255);
		}
	}

	/// <summary>
	/// Lemonade lem0 unlocks with field 3. The other two unlock once total lemonades sold reaches
	/// their threshold constants. Any other enum value counts as locked.
	/// </summary>
	private bool isLemonadeAvailable(){
		
		if(Key == Lemonadekey.lem0){
			return SaveLoadController.IsFieldBuilt (3);
		}else if(Key == Lemonadekey.lem1){
			return SaveLoadController.GetLemonadesSoldCount() >= SaveLoadController.BANANA_LEM_AVAILABLE_FROM;
		}else if(Key == Lemonadekey.lem2){
			return SaveLoadController.GetLemonadesSoldCount() >= SaveLoadController.STRAWBERRY_LEM_AVAILABLE_FROM;
		}

		return false;
	}

}
