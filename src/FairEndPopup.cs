/*
 * Popup that starts hidden, is shown on top of its siblings with a coin count by Show, and hides
 * when OK is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
public class FairEndPopup : MonoBehaviour {
    public Text MainText;
    public Button OkButton;
    public GameObject modalPanelObject;
    void Awake()
    {
        //显示正确的位置
        Vector3 topRightCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        Vector3 bottomLeftCorner = LevelCamera.Instance().ScreenToWorldPoint(Vector3.zero);

        transform.position = new Vector3(topRightCorner.x + bottomLeftCorner.x, topRightCorner.y + bottomLeftCorner.y, transform.position.z);
        // Clearing first leaves Close as the button's only handler, including any set in the
        // Inspector.
        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(Close);
        SetActive(false);
    }
    void SetActive(bool active){
        gameObject.SetActive (active);
    }
    void OnEnable(){
        // Moving it to last sibling draws it above sibling UI each time it appears.
        transform.SetAsLastSibling ();
    }
    public void Show(int coinsEarned){
        SetActive (true);
        // Show(50) displays "You've earned" with 50 on the next line.
        MainText.text = "You've earned\n" + coinsEarned;
    }
    void Close(){
        SetActive (false);
    }
}
