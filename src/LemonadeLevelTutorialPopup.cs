using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Explains the lemonade level before a tutorial round: step 0 the slicing, step 1 the netted fruit,
/// step 2 the bomb. Closing it starts that round.
/// </summary>
public class LemonadeLevelTutorialPopup : MonoBehaviour
{
	public Button OkButton;
	public GameObject Panel;
	public GameObject BlackBack;
	public Text MainText;
	public List<GameObject> StepImages;

	private int _step;

	private List<string> _stepTexts = new List<string>
	{
		"Wait until the fruit is ripe,\nthen slice it!\nThree fruits make a lemonade.",
		"Netted fruit needs three slices:\ntwo to cut the net\nand one for the fruit.",
		"Don't slice the bomb!\nIt blows up\nevery fruit on the screen."
	};

	/// <summary>
	/// Centres the popup on the level camera's view and hides it.
	/// </summary>
	public void LevelStart(int step)
	{
		_step = step;
		Camera camera = LemonadeLevelController.Instance().Camera;
		Vector3 screenTopCorner = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		Vector3 screenBottomCorner = camera.ScreenToWorldPoint(Vector3.zero);
		transform.position = new Vector3((screenBottomCorner.x + screenTopCorner.x) / 2, (screenBottomCorner.y + screenTopCorner.y) / 2, transform.position.z);
		SetActive(false);
	}

	private void SetActive(bool active)
	{
		Panel.SetActive(active);
		BlackBack.SetActive(active);
	}

	public void Show()
	{
		SetActive(true);
		MainText.text = _stepTexts[_step];
		for (int i = 0; i < StepImages.Count; i++)
		{
			StepImages[i].SetActive(i == _step);
		}
		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(Close);
		SoundManager.PlaySound("popupSound");
	}

	private void Close()
	{
		SoundManager.PlaySound("click");
		SetActive(false);
		LemonadeLevelController.Instance().InitLevel(true, _step);
	}
}
