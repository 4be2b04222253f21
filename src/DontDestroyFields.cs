/*
 * The first instance survives scene loads, and later copies are destroyed at once; it is tracked
 * by this class's own static field.
 */
using UnityEngine;

public class DontDestroyFields : MonoBehaviour {

	static GameObject instanceRef;

	void Awake(){
		if (instanceRef == null) {
			instanceRef = gameObject;
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyImmediate(gameObject);
		}
	}
}
