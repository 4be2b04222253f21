using UnityEngine;

/// <summary>
/// Pies panel behavior on the main scene interface.
/// </summary>
public class PiesPanelButton : MonoBehaviour
{
	private static PiesPanelButton _instance { get; set; }

	private const float TopGap = 3.5f;
	private const float RightGap = 0.0f;

	/// <summary>
	/// Moves to top right shifted to the same corner.
	/// </summary>
	private void Awake()
	{
		// Screen width and height map to the top-right corner in world space.
		Vector3 topRightCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		RectTransform rectTransform = (RectTransform)transform;
		float height = rectTransform.rect.height;
		float width = rectTransform.rect.width;
		// Centres the panel against that corner, then moves it down by TopGap.
		float y = topRightCorner.y - (height / 2) - TopGap;
		float x = topRightCorner.x - (width / 2) - RightGap;
		transform.position = new Vector3(x, y);
	}

	public static PiesPanelButton Instance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType<PiesPanelButton>();
		}
		return _instance;
	}
}
