using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lives ("suns"). One comes back every EnergyRestoreTime seconds up to EnergyMaxCount. The timer is
/// saved as a deadline, so lives also come back for the time the game was closed.
/// </summary>
public class EnergyBar : MonoBehaviour
{
    public Text LifesText;
    public Text TimerText;

    private int _lifes;
    private float _secondsLeft;

    public void ActivateTimers()
    {
        _lifes = SaveLoadController.GetLifesCount();
        _secondsLeft = SaveLoadController.GetTimeLeft(0, SaveLoadController.EnergyType);
        // The first life comes at the saved deadline, each further one a restore time later.
        while (_lifes < SaveLoadController.EnergyMaxCount && _secondsLeft <= 0)
        {
            _lifes++;
            _secondsLeft += SaveLoadController.EnergyRestoreTime;
        }
        SaveStateOnClose();
    }

    public void SaveStateOnClose()
    {
        SaveLoadController.SaveEnergyState(0, _secondsLeft, _lifes);
    }

    void Update()
    {
        if (_lifes < SaveLoadController.EnergyMaxCount)
        {
            _secondsLeft -= Time.deltaTime;
            if (_secondsLeft <= 0)
            {
                _secondsLeft += SaveLoadController.EnergyRestoreTime;
                AddLife(1);
            }
        }
        LifesText.text = _lifes.ToString();
        TimerText.text = _lifes < SaveLoadController.EnergyMaxCount ? TimeSpan.FromSeconds(_secondsLeft).ToString(@"mm\:ss") : "Full";
    }

    /// <summary>
    /// Never above EnergyMaxCount.
    /// </summary>
    public void AddLife(int count)
    {
        _lifes = Mathf.Min(_lifes + count, SaveLoadController.EnergyMaxCount);
        SaveStateOnClose();
    }

    public void ReFill()
    {
        AddLife(SaveLoadController.EnergyMaxCount);
    }

    /// <summary>
    /// Saved at once: the callers read the count back through SaveLoadController. A full bar starts
    /// the restore timer.
    /// </summary>
    public void SpendLife()
    {
        if (_lifes >= SaveLoadController.EnergyMaxCount)
        {
            _secondsLeft = SaveLoadController.EnergyRestoreTime;
        }
        _lifes--;
        SaveStateOnClose();
    }
}
