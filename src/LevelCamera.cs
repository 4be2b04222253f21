/*
 * Finds the Camera on the object tagged MainCamera on first use, caches it and returns the cached
 * one afterwards.
 */
using UnityEngine;

public class LevelCamera : MonoBehaviour {
    private static Camera _instance;
    public static Camera Instance()
    {
        if (_instance == null)
        {
            _instance = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        }
        return _instance;
    }
}
