/*
 * On Awake, hooks the attached UI Button's click to publish a ContinueClickedEvent with Exit set
 * to true on the EventsBus.
 */
using UnityEngine;
using Assets.Scripts.levelScene.Controllers;
using Assets.Scripts.levelScene.Events;

public class ContinueBtnScript : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClicked);
	}
	
    private void OnClicked() {
        EventsBus.Publish(new ContinueClickedEvent() { Exit = true });
    }
}
