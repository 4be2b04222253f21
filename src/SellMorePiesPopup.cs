/*
 * Confirmation popup with OK and Cancel buttons. Show closes other windows and rebinds both
 * buttons; Cancel only closes, while OK closes and then runs the optional _okEvent callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SellMorePiesPopup : Popup
{
    private static SellMorePiesPopup _instance;

    public Button OkButton;
    public Button CancelButton;
    public GameObject modalPanelObject;

    UnityAction _okEvent;

    public static SellMorePiesPopup Instance()
    {
        // Searches the scene only when no live cached instance exists.
        if (!_instance)
            _instance = FindObjectOfType(typeof(SellMorePiesPopup)) as SellMorePiesPopup;
        return _instance;
    }

    void OnEnable()
    {
        transform.SetAsLastSibling();
    }


    public void Show()
    {
        if (HomeSceneController.Instance())
        {
            HomeSceneController.Instance().CloseAllWindows();
        }
        SetActive(true);
        
        // Listeners are cleared before rebinding so repeated Show calls do not add duplicate
        // handlers.
        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(OkClicked);
        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(Close);
    }

    public override void Close()
    {
        SetActive(false);
    }

    public void OkClicked()
    {
        Close();
        // Closes first, then runs the callback only if one is set.
        if (_okEvent != null)
        {
            _okEvent.Invoke();
        }
    }
}
