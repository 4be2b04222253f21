/*
 * Shows one resource slot as an opened or closed image with a stored count. The constructor binds
 * the children and fills the slot at once, and Update refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ingredient Panel resource slot behavior.
/// </summary>
public class ResourceInPanel
{
	private Text _countText;
	private Image _openedImage;
	private Image _closedImage;
	private string _name;

	public ResourceInPanel(string name, GameObject resourceGameObject)
	{
		_name = name;
		_openedImage = resourceGameObject.transform.Find("OpenedImage").GetComponent<Image>();
		_closedImage = resourceGameObject.transform.Find("ClosedImage").GetComponent<Image>();
		_countText = resourceGameObject.transform.Find("CountText").GetComponent<Text>();
		Update();
	}

	public void Update()
	{
		bool isOpened = SaveLoadController.IsResourceAvailable(_name);
		_openedImage.enabled = isOpened;
		_closedImage.enabled = !isOpened;
		_countText.enabled = isOpened;
		// The text is set even while hidden; ResourcesDictionary must hold the name or the lookup
		// throws.
		_countText.text = SaveLoadController.ResourcesDictionary[_name].ToString();
	}
}
