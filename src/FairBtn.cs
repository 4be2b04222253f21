/*
 * Pins the button to the top-right corner of the level camera's view on wake-up, and opens the
 * fair start popup when it is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairBtn : MonoBehaviour
{
	private const float TopGap = 6.5f;
	private const float RightGap = 0f;
	
	void Awake()
	{
		Vector3 topRightCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		
		var rectTransform = (RectTransform) transform;
		
		var height = rectTransform.rect.height;
		var width = rectTransform.rect.width;
		
		// Subtracting half the rect size treats the position as the rect's centre, so the edges
		// land on the corner; TopGap then moves the button further down.
		var yOffset = topRightCorner.y - height / 2 - TopGap;
		var xOffset = topRightCorner.x - width / 2;
		
		transform.position = new Vector3(xOffset, yOffset);
		
		GetComponent<Button>().onClick.AddListener(OnMouseClick);
	}
	
	private void OnMouseClick()
	{
		HomeSceneController.Instance().StartFairPopup.GetComponent<FairStartPopup>().Show();
	}
}
