/*
 * Applies the effects of collected bonuses to the level: slowing time, pausing circle movement,
 * growing circles and awarding coins. Each timed effect is undone by a method that Invoke calls
 * after a delay. The circle lists come from BaseLevelController's instance.
 */
using UnityEngine;

public class BonusesController : MonoBehaviour {

	static BonusesController _instance;

	/// <summary>
	/// Caches the first BonusesController found in the scene. Unity's null check repeats the search
	/// once the cached object has been destroyed.
	/// </summary>
	public static BonusesController Instance(){
		if(!_instance){
			_instance = FindObjectOfType<BonusesController>();
		}
		return _instance;
	}

	public void ActivateTimeLapseBonus(){
		Time.timeScale = 0.4f;
		Debug.LogError(Time.fixedDeltaTime);
		// fixedDeltaTime is scaled with timeScale (0.02 × 0.4 = 0.008), so physics keeps the same
		// number of steps per slowed second. Invoke runs on scaled time, so the 3.2 second delay
		// lasts about 8 real seconds.
		Time.fixedDeltaTime = 0.008f;
		Invoke("DeactivateTimeLapseBonus", 3.2f);
	}

	void DeactivateTimeLapseBonus(){
		Debug.LogError("Deactivate");
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
	}

	public void IncreseCircles(int points){
		foreach(GameObject circle in BaseLevelController.Instance().CirclesToGrow){
			circle.GetComponent<CircleScript>().Increase(points);
		}
	}

	public void Freeze(){
		foreach(var circle in BaseLevelController.Instance().InstantiatedCirclesList){
			if(circle.GetComponent<CircleMoveScript>()){
				circle.GetComponent<CircleMoveScript>().Pause = true;
			}
		}
		Invoke("DeactivateFreezeBonus", 3f);
	}

	public void DeactivateFreezeBonus(){
		foreach(var circle in BaseLevelController.Instance().InstantiatedCirclesList){
			// Circles destroyed during the three-second freeze are skipped here.
			if(circle && circle.GetComponent<CircleMoveScript>()){
				circle.GetComponent<CircleMoveScript>().Pause = false;
			}
		}
	}

	public void OnCoinsBonus(int coins, Vector3 position){
		ShowCollectedValueText(coins, position);
		GameObject coinPrefab = Resources.Load<GameObject>("LevelCoin"); 
		// The two-argument Vector3 drops the z value, so the coin spawns at z = 0.
		Instantiate(coinPrefab, new Vector3(position.x, position.y), Quaternion.identity);
		CoinsFieldScript.Instance().Show();
		SaveLoadController.AddCoins(coins);
		GameObject.Find("coinsField").GetComponent<CoinsFieldScript>().UpdateTextFields(null);
	}

	static void ShowCollectedValueText(int coins, Vector3 position){
		GameObject collectedValuePrefab = Resources.Load<GameObject>("CollectedValue");
		GameObject value = Instantiate(collectedValuePrefab, new Vector3(position.x, position.y, collectedValuePrefab.transform.position.z), Quaternion.identity);
		value.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
		value.GetComponentInChildren<UnityEngine.UI.Text>().text = "+ " + coins;
		value.GetComponentInChildren<UnityEngine.UI.Text>().color = Color.red;		
	}
	
}
