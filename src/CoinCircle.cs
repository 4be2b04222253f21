/*
 * A growable circle for coins. On reaching full size it publishes a non-resource CircleEvent and
 * refreshes the coins field text. It then runs the base drop, which spawns the drop, shows the
 * count and destroys the circle.
 */
using UnityEngine;

public class CoinCircle : CircleScript {

	bool _isCollected;

	protected void Awake () {
		GrowPause = GrowPauseConst;
		// The ResourceType setter applies the starting sprite; coin sprites at later stages come
		// from CircleSpritesHiRes/other.
		ResourceType = "CoinResource"; 
		Init();
	}

	protected override void OnMaxScore(){
		CircleEvent circleEvent = new CircleEvent();
		circleEvent.Type = ResourceType;
		circleEvent.isResource = false;
		EventsBus.Publish(circleEvent);
		DropResource(transform.position);
		HideTouchCircle();
	}

	protected override void DropResource(Vector3 position){
		// The field text is refreshed before base.DropResource destroys this circle.
		GameObject.Find("coinsField").GetComponent<CoinsFieldScript>().UpdateTextFields(null);
		base.DropResource(position);
	}

	static void ShowCollectedValueText(int coins, Vector3 position){
		GameObject collectedValuePrefab = Resources.Load<GameObject>("CollectedValue");
		GameObject value = Instantiate(collectedValuePrefab, new Vector3(position.x, position.y, collectedValuePrefab.transform.position.z), Quaternion.identity);
		value.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
		value.GetComponentInChildren<UnityEngine.UI.Text>().text = "+ " + coins;
		value.GetComponentInChildren<UnityEngine.UI.Text>().color = Color.red;		
	}
	
}
