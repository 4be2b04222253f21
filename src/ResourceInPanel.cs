using UnityEngine;
using UnityEngine.UI;
using Stores;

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
	}

	public void Update()
	{
		bool isOpened = SaveLoadController.IsResourceAvailable(_name);
		_openedImage.enabled = isOpened;
		_closedImage.enabled = !isOpened;
		_countText.enabled = isOpened;
		_countText.text = SaveLoadController.ResourcesDictionary[_name].ToString();
	}
}
