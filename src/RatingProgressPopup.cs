/*
 * Popup that shows the bakery's pies-sold count, its grade heart and lifetime statistics read from
 * SaveLoadController. Show closes other windows through HomeSceneController, activates the popup,
 * rebinds the OK button to Close and fills the fields. Instance finds the scene object lazily and
 * caches it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RatingProgressPopup : Popup
{
    private static RatingProgressPopup _instance;

    public Button OkButton;
    public GameObject modalPanelObject;
    public Text PiesCountTextField;
    public Image Heart;
    public List<Sprite> HeartsList;

    [Header("Stats textFields")]

    public Text TotalCoinsTextField;
    public Text TotalFairsCountStats;
    public Text ResourcesCountStats;
    public Text FieldOpened;
    public Text CustomersOpened;
    public Text VehiclesOpened;
    public Text FlawlessTotal;
    public Text MaxFlawlessInARow;

    public static RatingProgressPopup Instance()
    {
        // Unity's overloaded bool check means a destroyed instance also triggers a fresh scene
        // search.
        if (!_instance) _instance = FindObjectOfType(typeof(RatingProgressPopup)) as RatingProgressPopup;
        return _instance;
    }

    void OnEnable()
    {
        // Moves the popup to the end of its parent's children so it draws above its sibling UI.
        transform.SetAsLastSibling();
    }

    public void Show()
    {
        if (HomeSceneController.Instance())
        {
            HomeSceneController.Instance().CloseAllWindows();
        }
        SetActive(true);
        // Clearing listeners first stops repeated Show calls from stacking several Close handlers.
        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(Close);

        int curentRating = SaveLoadController.GetBakeryRating();
        int piesSoldCount = SaveLoadController.GetPiesSoldCount();
        int nextRatingPiesSold = -1;
        int currentRatingPiesSold = -1;
        // The dictionary maps a pies-sold threshold (key) to a rating (value); the loop finds the
        // thresholds for the current and the next rating.
        foreach (KeyValuePair<int, int> keyValuePair in RatingData.PiesSoldRatingDictionary)
        {
            if (keyValuePair.Value == curentRating + 1)
            {
                nextRatingPiesSold = keyValuePair.Key;
            }
            if (keyValuePair.Value == curentRating)
            {
                currentRatingPiesSold = keyValuePair.Key;
            }
        }
        if (nextRatingPiesSold == -1)
        {
            PiesCountTextField.text =  piesSoldCount.ToString();
        }
        else
        {
            PiesCountTextField.text = piesSoldCount.ToString();
        }

        SetRatingTextFields();
    }

    public void SetRatingTextFields()
    {
        // The grade is 1-based: grade 1 uses HeartsList[0], so the list needs one sprite per
        // possible grade.
        Heart.sprite = HeartsList[SaveLoadController.GetBakeryGrade() - 1];
        TotalCoinsTextField.text =  SaveLoadController.GetTotalCoinsStats().ToString();
        TotalFairsCountStats.text =  SaveLoadController.GetFairsCountStats().ToString();
        ResourcesCountStats.text =  SaveLoadController.GeResourcesCountStats().ToString();
        // The denominators 10, 12 and 5 are fixed literals, not read from data.
        FieldOpened.text =  SaveLoadController.MaxFieldOpened().ToString() + "/10";
        CustomersOpened.text =  ManSkinData.GetMaxSkinIndex().ToString() + "/12";
        VehiclesOpened.text =  SaveLoadController.GetOpenedTrucksCount().ToString() + "/5";
        FlawlessTotal.text =  SaveLoadController.GetFlawlessTotal().ToString();
        MaxFlawlessInARow.text =  SaveLoadController.GetMaxFlawlessInARow().ToString();
    }

    public override void Close()
    {
        SetActive(false);
    }
}
