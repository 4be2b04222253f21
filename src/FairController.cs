using UnityEngine;

/// <summary>
/// Runs the fair. For FairTime seconds the fair customers come with orders, the fair buildings earn
/// more and the coins earned are counted for FairEndedPopup. The state and progress are saved, so a
/// fair goes on, or ends, across a closed game.
/// </summary>
public class FairController : MonoBehaviour
{
    public float FairTime = 300f;

    private bool _isActive;
    private float _secondsProgress;

    public bool IsActive
    {
        get { return _isActive; }
    }

    public float SecondsLeft
    {
        get { return FairTime - _secondsProgress; }
    }

    /// <summary>
    /// A fair that ran out while the game was closed ends on the first frame, once every listener
    /// of FairEvent is awake.
    /// </summary>
    public void PrepareFairAfterRestoration()
    {
        _isActive = SaveLoadController.IsFairActve();
        if (!_isActive)
        {
            return;
        }
        _secondsProgress = SaveLoadController.GetFairSecondsProgressOnClose() + SaveLoadController.GetGameWasClosedInSeconds();
        MenControllerScript.Instance().OnFairRestored(SaveLoadController.GetFairType());
    }

    public void SaveStateOnClose()
    {
        SaveLoadController.SaveFairSecondsProgress(_secondsProgress);
    }

    void Update()
    {
        if (!_isActive)
        {
            return;
        }
        _secondsProgress += Time.deltaTime;
        if (_secondsProgress >= FairTime)
        {
            StopFair();
        }
    }

    /// <summary>
    /// Starting a fair while one runs starts its time again.
    /// </summary>
    public void StartFair()
    {
        _secondsProgress = 0;
        if (_isActive)
        {
            return;
        }
        _isActive = true;
        SaveLoadController.SaveFairState(true);
        SaveLoadController.SetFairType(SaveLoadController.MediumFairType);
        SaveLoadController.SaveFairsCountStats(1);
        EventsBus.Publish(new FairEvent { FairType = "fairStartType" });
        MenControllerScript.Instance().OnFairStart(SaveLoadController.MediumFairType);
    }

    void StopFair()
    {
        _isActive = false;
        _secondsProgress = 0;
        SaveLoadController.SaveFairState(false);
        SaveLoadController.SetFairType(SaveLoadController.NoFairType);
        SaveStateOnClose();
        EventsBus.Publish(new FairEvent { FairType = "fairStopedType" });
        MenControllerScript.Instance().OnFairStop();
    }
}
