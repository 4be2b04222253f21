/*
 * Keeps a coin image just to the right of a UI text whenever the text's rect changes size.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinToTextAlign : MonoBehaviour {
	private const float Gap = 0;
	public Image Coin;
	public Font font;
	
	public void OnRectTransformDimensionsChange ()
	{
		float width = 0f;
		RectTransform tranform = (RectTransform)transform;
		char[] textChars = GetComponent<Text> ().text.ToCharArray ();
		foreach (char c in textChars) {
			CharacterInfo ch = new CharacterInfo ();
			font.GetCharacterInfo (c, out ch, 93);
			
			width+= ch.advance;
			
		}
		// The new x is the text's position, plus its scaled rect width, plus half the coin's
		// scaled width. With a left-pivoted text and a centred coin, the coin's left edge meets
		// the text's right edge, while y and z stay as they are.
		Coin.transform.position = new Vector3(tranform.position.x + tranform.rect.width* tranform.localScale.x + Coin.rectTransform.rect.width * Coin.rectTransform.localScale.x/2, Coin.transform.position.y, Coin.transform.position.z);
	}
}
