/*
 * General message popup: Show sets the text and wires OK and Cancel, and both of them simply hide
 * it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class DefaultPopup : Popup
{

    private static DefaultPopup _instance;

    public Text MainText;
    public Button OkButton;
    public Button CancelButton;

    public GameObject modalPanelObject;

    /// <summary>
    /// Cached after the first search; a destroyed cached instance triggers a fresh search.
    /// </summary>
    public static DefaultPopup Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(DefaultPopup)) as DefaultPopup;

        }

        return _instance;
    }

    void Awake()
    {


    }

    private void OnEnable()
    {
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Opens over whatever windows are already shown; nothing else is closed.
    /// </summary>
    public void Show(string mainText)
    {


        SetActive(true);

        MainText.text = mainText;

        //  Button interactions
        OkButton.onClick.RemoveAllListeners();
        // Listeners are cleared so that each Show leaves exactly one handler per button.
        OkButton.onClick.AddListener(OkClicked);



        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(Close);

        MainText.text = mainText;

    }

    public override void Close()
    {
        SetActive(false);
    }

    public void OkClicked()
    {
        Close();

    }
}
