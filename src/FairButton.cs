/*
 * Each frame counts down the restore timer and uses it, with FairController's state, to enable the
 * button and pick its label; a click restarts and saves the timer and then starts the fair, while
 * the reward path leaves the timer alone.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts a fair, once every FairRestoreTime seconds; shows the time left of the fair or of that
/// timer. A rating reward starts a fair without the timer.
/// </summary>
public class FairButton : MonoBehaviour
{
    public Button ButtonGameObject;
    public Text TimerText;

    /// <summary>
    /// Keeps falling below zero while idle; any value at or below zero lets the button start a
    /// fair.
    /// </summary>
    private float _secondsLeft;

    public void ActivateTimers()
    {
        _secondsLeft = SaveLoadController.GetTimeLeft(0, SaveLoadController.FairTimerType);
    }

    public void SaveStateOnClose()
    {
        SaveLoadController.SaveFairTimer(0, _secondsLeft);
    }

    void Update()
    {
        _secondsLeft -= Time.deltaTime;
        var fair = Fair();
        // Disabled while a fair runs, even if the restore timer has already run out.
        ButtonGameObject.interactable = !fair.IsActive && _secondsLeft <= 0;
        if (fair.IsActive)
        {
            TimerText.text = "Fair " + TimeSpan.FromSeconds(fair.SecondsLeft).ToString(@"mm\:ss");
        }
        else
        {
            TimerText.text = _secondsLeft > 0 ? TimeSpan.FromSeconds(_secondsLeft).ToString(@"hh\:mm\:ss") : "Start fair!";
        }
    }

    public void OnClicked()
    {
        if (HomeSceneController.Instance().IsCameraMoving() || HomeSceneController.Instance().IsScenLocked)
        {
            return;
        }
        _secondsLeft = SaveLoadController.FairRestoreTime;
        // Saved at once so the restore deadline survives a closed game.
        SaveStateOnClose();
        Fair().StartFair();
    }

    public void StartFairAsReward()
    {
        Fair().StartFair();
    }

    FairController Fair()
    {
        return HomeSceneController.Instance().FairController.GetComponent<FairController>();
    }
}
