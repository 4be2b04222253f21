/*
 * One slot of the level's resource bar. SetSprite assigns the type, loads its icons and clears the
 * state. Set marks the slot as won, shown white, or lost, shown with a red tint, and isSet tells
 * the bar that the slot is taken.
 */
using Assets.Scripts.levelScene.Events;
using UnityEngine;
using UnityEngine.UI;

public class UIResource : MonoBehaviour
{
    public Image ResourceImage;
    public Image WinImage;
    public Image ShadowImage;
    private string _resourceType;

    public string ResourceType
    {
        get { return _resourceType; }
    }

    private bool _isWin = false;
    private bool _isLost = false;

    public bool isSet
    {
        get { return _isWin || _isLost; }
    }

    public void SetSprite(string resType)
    {
        _resourceType = resType;

        var sprite = Resources.Load<Sprite>("LevelPopupIcons/" + _resourceType);
        ShadowImage.sprite = sprite;
        // The win icon is loaded from a different folder than the shadow and plain icons.
        WinImage.sprite = Resources.Load<Sprite>("IconsWithStorke/" + _resourceType);
        ResourceImage.sprite = sprite;
        ResourceImage.gameObject.SetActive(true);
        ResourceImage.color = new Color32(255, 255, 255, 255);
        _isWin = false;
        _isLost = false;
        WinImage.enabled = false;
        ShadowImage.enabled = true;
    }


    public void Set(bool isLost, bool isWin)
    {
        _isWin = isWin;
        _isLost = isLost;
        if (isWin)
        {
            ShadowImage.enabled = false;
            WinImage.enabled = true;
            ResourceImage.gameObject.SetActive(false);
            WinImage.color = new Color32(255, 255, 255, 255);
        }

        // This is checked after the win branch, so if both flags are true the red lost tint wins.
        // With both false, nothing visual changes.
        if (isLost)
        {
            ShadowImage.enabled = false;
            WinImage.enabled = true;
            ResourceImage.gameObject.SetActive(false);
            WinImage.color = new Color32(255, 0, 0, 213);
        }
    }
}
