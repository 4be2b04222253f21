using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fair building on the market. Unbuilt, the next one in line offers itself for bux through
/// BuyNewBuildingPopup. Built, it works while fewer than Capacity coins wait in it, earning
/// CoinsPerMinute, twice as fast during a fair, also for the time the game was closed; a click
/// collects the coins.
/// </summary>
public class FairBuilding : MonoBehaviour
{
    /// <summary>
    /// 1-based, as HomeSceneController.AddNewBuilding counts buildings.
    /// </summary>
    public int Id;
    public int CoinsPerMinute;
    public int Capacity;
    public Sprite BuildSprite;
    public Sprite UnbuildSprite;
    public Text CoinsText;

    private bool _isBuilt;
    private float _secondsWorking;
    private float _fairSecondsWorking;
    private int _coinsCollected;

    /// <summary>
    /// Coins earned since the building was built, fair seconds counting twice, less those collected.
    /// </summary>
    int CoinsWaiting
    {
        get { return (int)((_secondsWorking + _fairSecondsWorking) * CoinsPerMinute / 60f) - _coinsCollected; }
    }

    public void SetUnbuildImage()
    {
        _isBuilt = false;
        GetComponent<SpriteRenderer>().sprite = UnbuildSprite;
        CoinsText.gameObject.SetActive(false);
    }

    public void SetBuildImage()
    {
        _isBuilt = true;
        GetComponent<SpriteRenderer>().sprite = BuildSprite;
        CoinsText.gameObject.SetActive(true);
    }

    /// <summary>
    /// The closed time counts only until the building is full.
    /// </summary>
    public void ResumeOnAppStarted()
    {
        _coinsCollected = SaveLoadController.GetCoinsCollectedFromBuilding(Id);
        _fairSecondsWorking = SaveLoadController.GetBuildingFairSecondsFairWorking(Id);
        _secondsWorking = Mathf.Min(SaveLoadController.GetBuildingSecondsWorking(Id) + SaveLoadController.GetGameWasClosedInSeconds(),
            (_coinsCollected + Capacity) * 60f / CoinsPerMinute - _fairSecondsWorking);
    }

    public void Reset()
    {
        _secondsWorking = 0;
        _fairSecondsWorking = 0;
        _coinsCollected = 0;
        SaveLoadController.SaveCoinsCollectedFromBuilding(Id, 0);
        SaveStateOnClose();
    }

    public void SaveStateOnClose()
    {
        SaveLoadController.SaveBuildingSecondsWorkig(Id, _secondsWorking);
        SaveLoadController.SaveBuildingSecondsFairWorking(Id, _fairSecondsWorking);
    }

    void Update()
    {
        if (!_isBuilt)
        {
            return;
        }
        if (CoinsWaiting < Capacity)
        {
            _secondsWorking += Time.deltaTime;
            if (SaveLoadController.IsFairActve())
            {
                _fairSecondsWorking += Time.deltaTime;
            }
        }
        CoinsText.text = CoinsWaiting + "/" + Capacity;
    }

    void OnMouseDown()
    {
        if (HomeSceneController.Instance().IsCameraMoving() || HomeSceneController.Instance().IsScenLocked)
        {
            return;
        }
        if (_isBuilt)
        {
            Collect();
        }
        // BuyNewBuildingPopup has sprites from building 2 on; the first building comes with the rating.
        else if (Id > 1 && Id == SaveLoadController.GetOpenedBuildingsNumber() + 1)
        {
            BuyNewBuildingPopup.Instance().Show(Id, CoinsPerMinute, Capacity);
        }
    }

    void Collect()
    {
        var coins = CoinsWaiting;
        if (coins <= 0)
        {
            return;
        }
        _coinsCollected += coins;
        SaveLoadController.SaveCoinsCollectedFromBuilding(Id, _coinsCollected);
        SaveLoadController.AddBuildingCoins(coins);
        SaveLoadController.AddCoins(coins);
        SaveStateOnClose();
    }
}
