/*
 * Runs the modal that asks the player to name their bakery. Awake works out the on-screen position
 * and hides the popup; Show turns it on, wires the OK button and the input field, locks the home
 * scene and focuses the field. The name is saved every time editing ends and again on Close. An
 * empty entry falls back to a default name. Close unlocks the scene, may move the tutorial
 * forward, and shrinks the popup before hiding it when the tween finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class EnterBakeryNamePopup : MonoBehaviour
{
	/** Singleton instance */
	private static EnterBakeryNamePopup _instance;
    public Button OkButton;

	public GameObject modalPanelObject;
	public ModalBlackBack BlackBack;

	protected Vector3 _openedPosition;
	protected Vector3 _closedPosition;

    public InputField InputTextField;
    public Text InputText;
    public GameObject Title;

    string DEFAULT_NAME = "Dream Pies";

    string EnteredName = string.Empty;

	/** Get an instance */
	public static EnterBakeryNamePopup Instance ()
	{
		// Unity's bool conversion treats a destroyed object as false, so a stale reference is
		// looked up again with FindObjectOfType.
		if (!_instance) {
			_instance = FindObjectOfType<EnterBakeryNamePopup> ();
		}
		
		return _instance;
	}
	
	public void Awake()
	{

		// The open position is the world point at the centre of the GUI camera's viewport (0.5,
		// 0.5).
		Vector3 screenCenter = HomeSceneController.Instance().GuiCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
		
		_openedPosition = screenCenter;
		_closedPosition = new Vector3(-50, -50, transform.position.z);
		transform.position = _closedPosition;
		
		 // Names are capped at ten characters.
		 InputTextField.characterLimit = 10;

		SetActive (false);
	}
	
	private void SetActive(Boolean active)
	{
		OkButton.gameObject.SetActive(active);
		modalPanelObject.gameObject.SetActive(active);
		BlackBack.Show (active);
        InputTextField.gameObject.SetActive(active);
        Title.gameObject.SetActive(active);
		// The popup is moved to the open position here whether it is being shown or hidden.
		transform.position = _openedPosition;
	}

	private void OnEnable()
	{
		// Moving to the last sibling makes the popup draw after, and so over, the other UI under
		// the same parent.
		transform.SetAsLastSibling();
	}

	public void Show()
	{
		SetActive (true);

		// Listeners added in code are cleared before rewiring, so repeated Show calls do not stack
		// handlers on OK or on end-edit.
		OkButton.onClick.RemoveAllListeners ();
		OkButton.onClick.AddListener (Close);

        InputTextField.onEndEdit.RemoveAllListeners();
        InputTextField.onEndEdit.AddListener(OnTextInput);

		ShowAffect ();

        // The scene lock is keyed by this popup's GameObject, and Close releases it with the same
        // key.
        HomeSceneController.Instance().SetSceneLock(gameObject, true);

        InputTextField.Select();
        InputTextField.ActivateInputField(); 
	}

    /// <summary>
    /// Called each time the field finishes editing, so the name is saved even before OK is pressed.
    /// </summary>
    private void OnTextInput(string inputText)
    {
        EnteredName = inputText;
        SaveName();
    }



	private void ShowAffect()
	{
		// The popup starts at 95% scale and springs to full size in 0.1 s with easeOutBack.
		transform.localScale = new Vector3 (0.95f, 0.95f, 1f);
		iTween.ScaleTo( gameObject, iTween.Hash( "x", 1, "y", 1,
			"time", 0.1f, "easetype", iTween.EaseType.easeOutBack ) );
	}

    void Close()
    {
        // Saving again here covers the case where the player never finished an edit: EnteredName
        // is still empty, so the default name is stored.
        SaveName();
		HomeSceneController.Instance ().SetSceneLock (gameObject, false);
		// Only at tutorial step 9 does closing this popup advance to step 10 and publish the event
		// for the rating arrow.
		if (TutorialController.GetTutorialStep () == 9){

			TutorialController.SetTutorialStep (10);
			EventsBus.Publish (new ShowRatingTutorialArrow ());

		}

		// iTween calls OnTweenCompleted by name on this GameObject once the 0.04 s shrink ends,
		// and that is what hides the controls.
		iTween.ScaleTo( gameObject, iTween.Hash( "x", 0.95f, "y", 0.95f,
			"time", 0.04f, "easetype", iTween.EaseType.easeOutBack , "oncomplete", "OnTweenCompleted", "onCompleteTarget", gameObject) );


		HomeSceneController.Instance().SetBakerySignBoardText("Welcome!");
	}

    void SaveName()
    {
        // An empty name is replaced and stored back into EnteredName, so later saves reuse the
        // default.
        if (EnteredName.Length == 0)
        {
            EnteredName = DEFAULT_NAME;
        }
        SaveLoadController.SaveBakeryName(EnteredName);

        HomeSceneController.Instance().SetBakeryName();
    }

	private void OnTweenCompleted()
	{
		SetActive(false);
	}


}
