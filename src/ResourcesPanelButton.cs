using UnityEngine;

/// <summary>
/// Resources panel behavior on the main scene interface.
/// </summary>
public class ResourcesPanelButton : MonoBehaviour
{
	private static ResourcesPanelButton _instance { get; set; }
    
    private const float TopGap = 4.5f;
	private const float RightGap = 0.0f;

	/// <summary>
	/// Moves to top right shifted to the same corner.
	/// </summary>
	private void Awake()
	{
		Vector3 topRightCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		RectTransform rectTransform = (RectTransform)transform;
		float height = rectTransform.rect.height;
		float width = rectTransform.rect.width;
		// Half the size is subtracted because position sets the panel centre.
		float y = topRightCorner.y - (height/2) - TopGap;
		float x = topRightCorner.x - (width/2) - RightGap;
		transform.position = new Vector3(x, y);
	}

	public static ResourcesPanelButton Instance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType<ResourcesPanelButton>();
		}
		return _instance;
	}
}
