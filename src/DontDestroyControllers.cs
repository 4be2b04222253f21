/*
 * Keeps the first instance alive across scene loads and destroys any later copy in Awake.
 */
using UnityEngine;

public class DontDestroyControllers : MonoBehaviour {
 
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
