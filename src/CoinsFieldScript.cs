/*
 * Shows the coin and bux totals. With no event, the totals are written straight into the texts, as
 * Start does on launch. On a coins or bux update event, each number counts from its displayed
 * value to the saved total over two seconds, and any text whose value differs gets a scale pulse.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinsFieldScript : MonoBehaviour 
{
    private const float TopGap = 0.4f;
    private const float RigthGap = 0.2f;

    private float _hiddenPositionY;
    private float _showenPositionY;

    private bool _hidden = false;

    /// <summary>
    /// Cache filled lazily by Instance() from the first matching object in the scene.
    /// </summary>
    private static CoinsFieldScript _instance
    {
        get;
        set;
    }

    public float ShowenPositionY
    {
        get
        {
            return _showenPositionY;
        }
    }

    public Text CoinsTextField;
    public Text BuxTextField;

    void Start()
    {
        EventsBus.AddEventListener(typeof(CoinsCountUpdatedEvent), UpdateTextFields);
        EventsBus.AddEventListener(typeof(BuxesCountUpdatedEvent), UpdateTextFields);
        UpdateTextFields(null);
    }

    public static CoinsFieldScript Instance()
    {
        if(_instance == null)
        {
            _instance = FindObjectOfType<CoinsFieldScript>();
        }
        return _instance;
    }

    public void Hide()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", _hiddenPositionY, "time", 1));
        _hidden = true;
    }

    public void Show()
    {
        return;
    }

    public void UpdateTextFields(IEvent e = null)
    {
        // The displayed texts are parsed as the tween start values, so they must hold integers.
        var coins = Convert.ToInt32(CoinsTextField.text);
        var bux = Convert.ToInt32(BuxTextField.text);

        if ( e != null )
        {
            // Stopping running tweens first makes a new event restart counting from the current
            // displayed value rather than racing older counters.
            iTween.Stop(this.gameObject);
            // iTween calls AnimateCoinsUpdate by name on this object, passing the interpolated
            // value each frame.
            iTween.ValueTo(this.gameObject, iTween.Hash("onupdatetarget", this.gameObject, "time", 2.0f, "from", coins,
                                                        "to", SaveLoadController.GetTotalCoins(), "onUpdate", "AnimateCoinsUpdate"));
            iTween.ValueTo(this.gameObject, iTween.Hash("onupdatetarget", this.gameObject, "time", 2.0f, "from", bux,
                                                        "to", SaveLoadController.GetTotalBux(), "onUpdate", "AnimateBuxUpdate"));

            // The text still holds the old value here because the counter has only just started,
            // so the pulse fires only when the total changed. RigthGap (0.2) serves as both the
            // pulse duration and its delay.
            if (CoinsTextField.text != SaveLoadController.GetTotalCoins().ToString())
            {
                iTween.Stop(CoinsTextField.gameObject);
                iTween.ScaleTo(CoinsTextField.gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "time", RigthGap, "easetype", iTween.EaseType.easeOutElastic));
                iTween.ScaleTo(CoinsTextField.gameObject, iTween.Hash("x", 0.03f, "y", 0.03f, "delay", RigthGap, "time", RigthGap, "easetype", iTween.EaseType.easeOutElastic));        
            }

            if (BuxTextField.text != SaveLoadController.GetTotalBux().ToString())
            {
                iTween.Stop(BuxTextField.gameObject);
                iTween.ScaleTo(BuxTextField.gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "time", RigthGap, "easetype", iTween.EaseType.easeOutElastic));
                iTween.ScaleTo(BuxTextField.gameObject, iTween.Hash("x", 0.03f, "y", 0.03f, "delay", RigthGap, "time", RigthGap, "easetype", iTween.EaseType.easeOutElastic));        
            }
        }
        else
        {
            CoinsTextField.text = SaveLoadController.GetTotalCoins().ToString();
            BuxTextField.text = SaveLoadController.GetTotalBux().ToString();
        }
    }

    private void AnimateCoinsUpdate(float newValue)
    {
        // Truncates the interpolated float, so the counter shows whole numbers only.
        CoinsTextField.text = ((int)newValue).ToString();
    }

    private void AnimateBuxUpdate(float newValue)
    {
        BuxTextField.text = ((int)newValue).ToString();
    }
	
}
