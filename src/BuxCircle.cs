/*
 * A growable circle that pays out one bux instead of a resource. On reaching full size it
 * publishes a non-resource CircleEvent, credits the bux through SaveLoadController and refreshes
 * the coins field. The base drop logic then spawns the drop and destroys the circle.
 */
using UnityEngine;

public class BuxCircle : CircleScript {

	bool _isCollected;

	protected void Awake () {
		GrowPause = GrowPauseConst;
		// Assigning ResourceType runs its setter, which sets the big and small radius flags for
		// BuxResource and applies the starting sprite.
		ResourceType = "BuxResource"; 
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
		int bux = 1;
		// Shows a red "+ 1" at the drop position before the base method adds its own number
		// effect.
		ShowCollectedValueText(bux, position);
		CoinsFieldScript.Instance().Show();
		SaveLoadController.AddBux(bux);
		GameObject.Find("coinsField").GetComponent<CoinsFieldScript>().UpdateTextFields(null);
		base.DropResource(position);
	}

	static void ShowCollectedValueText(int bux, Vector3 position){
		GameObject collectedValuePrefab = Resources.Load<GameObject>("CollectedValue");
		GameObject value = Instantiate(collectedValuePrefab, new Vector3(position.x, position.y, collectedValuePrefab.transform.position.z), Quaternion.identity);
		value.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
		value.GetComponentInChildren<UnityEngine.UI.Text>().text = "+ " + bux;
		value.GetComponentInChildren<UnityEngine.UI.Text>().color = Color.red;		
	}
}
