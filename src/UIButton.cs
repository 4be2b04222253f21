/*
 * Records at each pointer press whether a 2D collider tagged RewardCoin or UI lies under the
 * mouse, for other code to read through IsOverlayedByOtherObjects.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButton : MonoBehaviour, IPointerDownHandler
{
	private bool _isOverlayedByOtherObjects;

	public bool IsOverlayedByOtherObjects
	{
		get
		{
			return _isOverlayedByOtherObjects;
		}
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		_isOverlayedByOtherObjects = isObjectsUnderPoint();
	}
	
	private static bool isObjectsUnderPoint()
	{
		// A zero direction makes this a point test at the cursor's world position through the GUI
		// camera. Only the first collider hit is checked, and the result holds until the next
		// press.
		RaycastHit2D hit = Physics2D.Raycast(
			HomeSceneController.Instance().GuiCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition), 
			Vector2.zero
		);

		if (hit.collider != null) {
			if(hit.collider.tag == "RewardCoin" || hit.collider.tag == "UI"){
				return true;
			}
		}
		return false;
	}
}
