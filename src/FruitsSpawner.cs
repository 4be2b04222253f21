using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Releases a round's fruit bubbles from the bottom edge one after another: netted ones as the level
/// data allows, and now and then a bomb beside them when bombs are allowed.
/// </summary>
public class FruitsSpawner : MonoBehaviour
{
	public GameObject FruitBubble;
	public GameObject TiedFruitBubble;
	public GameObject BombBubble;

	// Seconds between two bubbles, by difficulty: 0 is the tutorial, then 1 to 3.
	private List<float> _spawnDelays = new List<float>() { 4.5f, 2.5f, 1.8f, 1.2f };

	private int _count;
	private int _difficulty;
	private LemonadeLevelData _levelData;

	public void LevelStart(int count, int difficulty, LemonadeLevelData levelData)
	{
		_count = count;
		_difficulty = difficulty;
		_levelData = levelData;
		StartCoroutine(SpawnBubbles());
	}

	/// <summary>
	/// The tied tutorial begins with its netted fruit; other rounds scatter theirs among the rest.
	/// </summary>
	private IEnumerator SpawnBubbles()
	{
		int tiedLeft = _levelData.CanBeTied ? _levelData.MAX_TIED_COUNT : 0;
		for (int i = 0; i < _count; i++)
		{
			bool tied = tiedLeft > 0 && (_levelData.isTiedTutorialLevel || Random.Range(0, 3) == 0);
			if (tied)
			{
				tiedLeft--;
			}
			Spawn(tied ? TiedFruitBubble : FruitBubble).GetComponent<LemonadeFruitBubble>().Init(_difficulty);

			if (_levelData.CanBeBomb && Random.Range(0, _difficulty == 0 ? 2 : 4) == 0)
			{
				Spawn(BombBubble).GetComponent<LemonadeBombBubble>().Init();
			}
			yield return new WaitForSeconds(_spawnDelays[_difficulty]);
		}
	}

	/// <summary>
	/// Bubbles start on the bottom line at a random x, one unit clear of the side walls, and are
	/// parented here so their effects land here too.
	/// </summary>
	private GameObject Spawn(GameObject prefab)
	{
		float x = Random.Range(SecondLevelSceneHelper.GetLeftTopX() + 1, SecondLevelSceneHelper.RightBottomX() - 1);
		var bubble = (GameObject) Instantiate(prefab, new Vector3(x, SecondLevelSceneHelper.RightBottomY(), prefab.transform.position.z), Quaternion.identity);
		bubble.transform.parent = transform;
		return bubble;
	}

	/// <summary>
	/// Stops releasing bubbles and fades out the ones on screen, which stop and can't be sliced.
	/// </summary>
	public void StopAndHideAllBubles()
	{
		StopAllCoroutines();
		foreach (var bubble in GetComponentsInChildren<LemonadeFruitBubble>())
		{
			bubble.HideAndStop();
		}
		foreach (var bomb in GetComponentsInChildren<LemonadeBombBubble>())
		{
			bomb.HideAndStop();
		}
	}

	/// <summary>
	/// Stops releasing bubbles and removes everything the round left here.
	/// </summary>
	public void LevelEnd()
	{
		StopAllCoroutines();
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}
}
