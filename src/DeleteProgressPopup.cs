/*
 * Confirmation popup for wiping progress. Cancel just hides it; OK hides it, deletes all
 * PlayerPrefs keys and clears HomeSceneController's Save flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class DeleteProgressPopup : Popup
{

    private static DeleteProgressPopup _instance;


    public Text MainText;
    public Button OkButton;
    public Button CancelButton;

    public GameObject modalPanelObject;

    public static DeleteProgressPopup Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(DeleteProgressPopup)) as DeleteProgressPopup;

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

    public void Show(string mainText)
    {


        SetActive(true);


        //  Button interactions
        OkButton.onClick.RemoveAllListeners();
        // Clearing listeners first means repeated Show calls don't make one click run the wipe
        // twice.
        OkButton.onClick.AddListener(OkClicked);



        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(Close);

        MainText.text = mainText;

    }

    public override void Close()
    {
        SetActive(false);
    }

    /// <summary>
    /// DeleteAll erases every PlayerPrefs key, not only progress keys, and can't be undone; Save is
    /// cleared afterwards.
    /// </summary>
    public void OkClicked()
    {
        Close();

        PlayerPrefs.DeleteAll();

        HomeSceneController.Instance().Save = false;

    }
}
