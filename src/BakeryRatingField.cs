/*
 * Holds scene references for one rating row: title, rating text and selection background.
 */
using UnityEngine;
using UnityEngine.UI;
public class BakeryRatingField : MonoBehaviour {

	public Text Title;
	public Text Rating;
	public GameObject UserSelectionBack;
}
