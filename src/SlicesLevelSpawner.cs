using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets fruit balloons rise from the bottom, each marked with a random sign, one every few seconds
/// until the round's count is spawned. While the tutorial runs it spawns only the tutor's fruit.
/// </summary>
public class SlicesLevelSpawner : MonoBehaviour {
    public GameObject FruitPrefab;
    private List<string> _signs = new List<string>() { "i", "-", "v" };
    // Seconds between two fruits, by difficulty 0 to 3.
    private List<float> predefinedSpawnDelay = new List<float>() { 3.5f, 3.0f, 2.5f, 2.0f };
    private List<SliceFruitBaloon> _fruits = new List<SliceFruitBaloon>();
    private int _fruitsToSpawn;
    private int _difficulty;

    public void LevelStart(int maxScore, int difficulty, string tutorSign) {
        LevelEnd();
        _fruitsToSpawn = maxScore;
        _difficulty = difficulty;
        if (tutorSign != string.Empty) {
            SpawnSingleFruit(tutorSign);
        }
        else {
            StartCoroutine("Spawn");
        }
    }

    /// <summary>
    /// A tutor's fruit: it counts for the tutorial, not for the bags.
    /// </summary>
    public void SpawnSingleFruit(string sign) {
        SpawnFruit(sign, true);
    }

    public void ContinueTutorLevel() {
        StartCoroutine("Spawn");
    }

    private IEnumerator Spawn() {
        while (_fruitsToSpawn > 0) {
            _fruitsToSpawn--;
            SpawnFruit(_signs[Random.Range(0, _signs.Count)], false);
            yield return new WaitForSeconds(predefinedSpawnDelay[_difficulty]);
        }
    }

    private void SpawnFruit(string sign, bool isTutor) {
        float x = isTutor ? SecondLevelSceneHelper.GetCenter().x : Random.Range(SecondLevelSceneHelper.GetLeftTopX() + 1, SecondLevelSceneHelper.RightBottomX() - 1);
        GameObject fruit = (GameObject)Instantiate(FruitPrefab, new Vector3(x, SecondLevelSceneHelper.RightBottomY()), Quaternion.identity, transform);
        SliceFruitBaloon baloon = fruit.GetComponent<SliceFruitBaloon>();
        baloon.Init(sign, _difficulty, isTutor);
        _fruits.RemoveAll(f => !f);
        _fruits.Add(baloon);
    }

    /// <summary>
    /// Pops every balloon that carries the sign; a sign no balloon carries pops nothing.
    /// </summary>
    public void OnGestureRecognized(string sign) {
        foreach (SliceFruitBaloon fruit in _fruits) {
            if (fruit && fruit.Sign == sign) {
                fruit.Pop();
            }
        }
    }

    public void StopAndHideAllBubles() {
        StopCoroutine("Spawn");
        foreach (SliceFruitBaloon fruit in _fruits) {
            if (fruit) {
                fruit.HideAndStop();
            }
        }
    }

    public void LevelEnd() {
        StopCoroutine("Spawn");
        foreach (SliceFruitBaloon fruit in _fruits) {
            if (fruit) {
                Destroy(fruit.gameObject);
            }
        }
        _fruits.Clear();
    }
}
