using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The starting-package sale, offered when the last life is spent. Its button shows the time left
/// and opens StartingPackagePopup, until the package is bought or SaleTime runs out. The saved sale
/// state is the running sale's id + 1, 0 when none runs.
/// </summary>
public class SaleController : MonoBehaviour
{
    public float SaleTime = 60 * 60 * 24;
    public GameObject SaleButton;
    public Text TimerText;

    private float _secondsLeft;

    public void ActivateTimers()
    {
        var sale = SaveLoadController.isSaleStarted();
        SaleButton.SetActive(sale > 0);
        if (sale > 0)
        {
            _secondsLeft = SaveLoadController.GetTimeLeft(sale - 1, SaveLoadController.StartingPackageTimerType);
        }
    }

    /// <summary>
    /// A sale with a higher id replaces the running one; the same or a lower id leaves it as it is.
    /// </summary>
    public void InitSale(int id)
    {
        if (SaveLoadController.isSaleStarted() > id)
        {
            return;
        }
        SaveLoadController.SaveSaleState(id + 1);
        _secondsLeft = SaleTime;
        SaveStateOnClose();
        SaleButton.SetActive(true);
    }

    public void SaveStateOnClose()
    {
        var sale = SaveLoadController.isSaleStarted();
        if (sale > 0)
        {
            SaveLoadController.SaveStartingPAckageTimer(sale - 1, _secondsLeft);
        }
    }

    public void StopSale()
    {
        SaveLoadController.SaveSaleState(0);
        SaleButton.SetActive(false);
    }

    void Update()
    {
        if (!SaleButton.activeSelf)
        {
            return;
        }
        _secondsLeft -= Time.deltaTime;
        if (_secondsLeft <= 0)
        {
            StopSale();
            return;
        }
        TimerText.text = TimeSpan.FromSeconds(_secondsLeft).ToString(@"hh\:mm\:ss");
    }

    public void OnSaleButtonClicked()
    {
        StartingPackagePopup.Instance().Show();
    }
}
