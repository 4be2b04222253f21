using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The lemonade and slices levels' "leave the level?" popup. OK runs the level's exit; Cancel and
/// Escape close it.
/// </summary>
public class SecondLevelExitPopup : MonoBehaviour
{
	private static SecondLevelExitPopup _instance;

	public Button OkButton;
	public Button CancelButton;

	public GameObject modalPanelObject;
	public GameObject BlackBack;

	public Text QuitText;

	private bool _isShown;

	public static SecondLevelExitPopup Instance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType<SecondLevelExitPopup>();
		}
		return _instance;
	}

	/// <summary>
	/// Centres the popup on the level camera's view and hides it.
	/// </summary>
	public void LevelStart(Camera camera)
	{
		_isShown = false;

		Vector3 screenCorner = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		Vector3 screenOrg = camera.ScreenToWorldPoint(Vector3.zero);

		transform.position = new Vector3((screenOrg.x + screenCorner.x) / 2f, (screenOrg.y + screenCorner.y) / 2f, transform.position.z);

		SetActive(false);
	}

	private void SetActive(bool active)
	{
		OkButton.gameObject.SetActive(active);
		CancelButton.gameObject.SetActive(active);
		modalPanelObject.SetActive(active);
		BlackBack.SetActive(active);
		QuitText.gameObject.SetActive(active);
	}

	public void Show(UnityAction onExit)
	{
		_isShown = true;

		SetActive(true);

		// The level's exit runs before Close, as in the home exit popup.
		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(onExit);
		OkButton.onClick.AddListener(Close);

		CancelButton.onClick.RemoveAllListeners();
		CancelButton.onClick.AddListener(Close);

		transform.localScale = new Vector3(0.95f, 0.95f, 1f);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
	}

	private void Close()
	{
		_isShown = false;
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.95f, "y", 0.95f, "time", 0.04f, "easetype", iTween.EaseType.easeOutBack,
			"oncomplete", "OnTweenCompleted", "onCompleteTarget", gameObject));
	}

	private void OnTweenCompleted()
	{
		SetActive(false);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && _isShown)
		{
			Close();
		}
	}
}
