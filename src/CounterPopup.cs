/*
 * Counter menu for starting lemonade and slice levels. Show closes other windows, hides both
 * sub-panels and rewires the buttons. It opens the lemonade section when field 3 is built and the
 * slices section when field 5 is built, with tutorial arrows until each level type is explained.
 * The two tab handlers each show one sub-panel and swap which tab button is visible. Each flavor
 * button starts its level through HomeSceneController and closes the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class CounterPopup : Popup
{

	private static CounterPopup _instance;

	public Button CancelButton;
	public Image LemonadeImage;
	public Sprite LemonadeOpenedSprite;
	public Button GetLemonadesButton;
	public Image SliceBoxImage;
	public Image SliceBoxShadow;
	public Sprite SliceBoxOpenedSprite;
	public Button GetSlicesButton;

	public GameObject GetLemonadesPopup;
	public Button AppleLemonadeButton;
	public Button BananaLemonadeButton;
	public Button StrawberryLemonadeButton;

	public GameObject GetSlicesPopup;
	public Button PlumSlicesButton;
	public Button CranberrySlicesButton;
	public Button CarrotSlicesButton;
	public GameObject TutorArrow1;
	public GameObject TutorArrow2;
	public GameObject TutorArrowSlices;


	/// <summary>
	/// Cached after the first search; searched again if the cached popup was destroyed.
	/// </summary>
	public static CounterPopup Instance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType(typeof(CounterPopup)) as CounterPopup;

		}

		return _instance;
	}

	private void OnEnable()
	{
		// Moving to the last sibling draws the popup over other UI under the same parent.
		transform.SetAsLastSibling();
	}

	public void Show()
	{
		
		if(HomeSceneController.Instance())
			HomeSceneController.Instance().CloseAllWindows();
		
		SetActive(true);

		GetLemonadesPopup.SetActive(false);
		GetSlicesPopup.SetActive(false);

		//  Button interactions

		CancelButton.onClick.RemoveAllListeners();
		CancelButton.onClick.AddListener(Close);

		AppleLemonadeButton.onClick.RemoveAllListeners();
		AppleLemonadeButton.onClick.AddListener(OnAppleButtonClicked);

		SetLemonadesButtons();

		GetLemonadesButton.onClick.RemoveAllListeners();
		GetLemonadesButton.onClick.AddListener(OnGetLemonadeClikced);

		GetSlicesButton.onClick.RemoveAllListeners();
		GetSlicesButton.onClick.AddListener(OnGetSlicesClikced);


		// When field 3 isn't built, the sprite and button keep whatever state they already had.
		if (SaveLoadController.IsFieldBuilt(3))
		{
			LemonadeImage.sprite = LemonadeOpenedSprite;
			GetLemonadesButton.gameObject.SetActive(true);
			GetLemonadesButton.interactable = true;

		}

		// The slice buttons are wired only once field 5 is built.
		if (SaveLoadController.IsFieldBuilt(5))
		{
			SliceBoxImage.sprite = SliceBoxOpenedSprite;
			SliceBoxShadow.enabled = true;

			GetSlicesButton.gameObject.SetActive(true);
			GetSlicesButton.interactable = true;

			SetSlicesButtons();
		}

		// All arrows are reset first, so only those whose section is built and still unexplained
		// come back on.
		TutorArrow1.SetActive(false);
		TutorArrow2.SetActive(false);
		TutorArrowSlices.SetActive(false);


		if (SaveLoadController.IsFieldBuilt (3) && !SaveLoadController.IsLemonadesLevelExplained ()) 
		{
			TutorArrow1.SetActive (true);
		}

		if (SaveLoadController.IsFieldBuilt (5) && !SaveLoadController.IsSlicesLevelExplained ()) 
		{
			TutorArrowSlices.SetActive (true);
		}


	}

	void SetSlicesButtons()
	{

		PlumSlicesButton.onClick.RemoveAllListeners();
		PlumSlicesButton.onClick.AddListener(OnPlumButtonclicked);

		CranberrySlicesButton.onClick.RemoveAllListeners();
		CranberrySlicesButton.onClick.AddListener(OnCranberryButtonclicked);

		CarrotSlicesButton.onClick.RemoveAllListeners();
		CarrotSlicesButton.onClick.AddListener(OnCarrotButtonclicked);

	}

	/// <summary>
	/// Each slice button starts a slice level with its own id and then closes the popup.
	/// </summary>
	public void OnPlumButtonclicked()
	{

		HomeSceneController.Instance().OnStartSlicesClicked(SaveLoadController.PLUM_SLICE_ID);

        Close();
    }

	public void OnCranberryButtonclicked()
	{

		HomeSceneController.Instance().OnStartSlicesClicked(SaveLoadController.CRANBERRY_SLICE_ID);

		Close();
	}

	public void OnCarrotButtonclicked()
	{
		HomeSceneController.Instance().OnStartSlicesClicked(SaveLoadController.CARROT_SLICE_ID);

		Close();
	}
    	
  
	/// <summary>
	/// A flavor appears once lemonades sold reach its threshold; a count equal to the threshold
	/// shows the button, and one fewer hides it.
	/// </summary>
	void SetLemonadesButtons()
	{
		if (SaveLoadController.GetLemonadesSoldCount() >= SaveLoadController.BANANA_LEM_AVAILABLE_FROM) 
		{
			BananaLemonadeButton.gameObject.SetActive (true);

			BananaLemonadeButton.onClick.RemoveAllListeners();
			BananaLemonadeButton.onClick.AddListener(OnBananaButtonclicked);

		} 
		else 
		{
			BananaLemonadeButton.gameObject.SetActive (false);

		}

		if (SaveLoadController.GetLemonadesSoldCount() >= SaveLoadController.STRAWBERRY_LEM_AVAILABLE_FROM) 
		{
			StrawberryLemonadeButton.gameObject.SetActive (true);

			StrawberryLemonadeButton.onClick.RemoveAllListeners();
			StrawberryLemonadeButton.onClick.AddListener(OnStrawberryButtonclicked);

		} 
		else 
		{
			StrawberryLemonadeButton.gameObject.SetActive (false);

		}

	}

    public override void Close()
    {
        SetActive(false);
    }

    /// <summary>
    /// Only closes; no level is started.
    /// </summary>
    public void OkClicked()
    {
        Close();
    }

	/// <summary>
	/// Apple needs no sales threshold, because Show wires it unconditionally.
	/// </summary>
	public void OnAppleButtonClicked()
	{
		
		HomeSceneController.Instance().OnStartLemonadeLevelClicked(SaveLoadController.APPLE_LEMONADE_ID);

		// Hides both lemonade tutorial arrows while that tutorial is still unexplained.
		if (SaveLoadController.IsFieldBuilt (3)) 
		{
			if (!SaveLoadController.IsLemonadesLevelExplained ()) {
				TutorArrow1.SetActive (false);
				TutorArrow2.SetActive (false);
			}

		}

		Close();
	}

	public void OnBananaButtonclicked()
	{
		HomeSceneController.Instance().OnStartLemonadeLevelClicked(SaveLoadController.BANANA_LEMONADE_ID);

        Close();
	}

	public void OnStrawberryButtonclicked()
	{
		HomeSceneController.Instance().OnStartLemonadeLevelClicked(SaveLoadController.STRAWBERRY_LEMONADE_ID);

        Close();
	}

	/// <summary>
	/// Opens the lemonade panel and shows the slices tab button in place of the lemonade one.
	/// </summary>
	public void OnGetLemonadeClikced()
	{
		GetLemonadesPopup.SetActive(true);
		GetSlicesPopup.SetActive(false);

		GetLemonadesButton.gameObject.SetActive(false);
		GetSlicesButton.gameObject.SetActive(true);

        // Moves the lemonade tutorial from the first arrow to the second.
        if (SaveLoadController.IsFieldBuilt(3))
        {
            if (!SaveLoadController.IsLemonadesLevelExplained()){
                TutorArrow1.SetActive(false);
                TutorArrow2.SetActive(true);
            }

        }
    }

	/// <summary>
	/// Does the same for slices as OnGetLemonadeClikced does for lemonades.
	/// </summary>
	public void OnGetSlicesClikced()
	{
		GetSlicesPopup.SetActive(true);
		GetLemonadesPopup.SetActive(false);

		GetLemonadesButton.gameObject.SetActive(true);
		GetSlicesButton.gameObject.SetActive(false);

        // The slices tutorial also hands off to TutorArrow2.
        if (SaveLoadController.IsFieldBuilt(5))
        {
            if (!SaveLoadController.IsSlicesLevelExplained())
            {
                TutorArrowSlices.SetActive(false);
                TutorArrow2.SetActive(true);
            }

        }
    }
}
