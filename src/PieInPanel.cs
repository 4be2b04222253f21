/*
 * Shows one pie slot in the pies panel as an opened or closed image with a stored count. The
 * constructor binds the children and fills the slot at once, and Update refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ingredient Panel pie behavior in the pies panel.
/// </summary>
public class PieInPanel
{
	private Text _countText;
	private Image _openedImage;
	private Image _closedImage;
	private string _name;

	public PieInPanel(string name, GameObject resourceGameObject)
	{
		_name = name;
		_openedImage = resourceGameObject.transform.Find("OpenedImage").GetComponent<Image>();
		_closedImage = resourceGameObject.transform.Find("ClosedImage").GetComponent<Image>();
		_countText = resourceGameObject.transform.Find("CountText").GetComponent<Text>();
		Update();
	}

	public void Update()
	{
		bool isOpened = SaveLoadController.IsPieAvailable(_name);
		_openedImage.enabled = isOpened;
		_closedImage.enabled = !isOpened;
		_countText.enabled = isOpened;
		// The text is set even while hidden; PiesDictionary must hold the name or the lookup
		// throws.
		_countText.text = SaveLoadController.PiesDictionary[_name].ToString();
	}
}
