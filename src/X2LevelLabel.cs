/*
 * Component that holds only a public reference to a ReturnFromLevelButton.
 */
using UnityEngine;

public class X2LevelLabel : MonoBehaviour {

	public ReturnFromLevelButton closeButton;
}
