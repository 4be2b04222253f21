/*
 * A droppable coin. When clicked outside the UI, it asks the home scene to collect coins unless
 * the scene is locked or this coin is already collected. Each time it is enabled, its collect
 * position is set to the coins field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CoinBase : DroppableItem {

	public int CoinValue;

	void OnEnable(){
		Init();
		collectPosition = CoinsFieldScript.Instance().gameObject.transform.position;
	}
	
	void OnMouseDown () {
		CollectAndSaveAllCoins();
	}

	protected virtual void CollectAndSaveAllCoins(){
		if(EventSystem.current.IsPointerOverGameObject()){
			// user clicked UI - ignore that
			return;
		}

		if(HomeSceneController.Instance().IsScenLocked == false && _isCollected == false){
			HomeSceneController.Instance().CollectPiesCoins();
		}
	}
}
