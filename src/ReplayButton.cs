/*
 * A replay button that shows the life count and can be clicked only with lives left. On click it
 * spends a field life for the current level, then publishes a ContinueClickedEvent marked as a
 * replay.
 */
using Assets.Scripts.levelScene.Events;
using UnityEngine;
using UnityEngine.UI;

public class ReplayButton : MonoBehaviour
{
    int PlayPrice;
    private int _lifes;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    public void SetLifes(int lifes)
    {
        _lifes = lifes;
        GetComponentInChildren<Text>().text = "Play again for 1 life " + _lifes;
        GetComponent<Button>().interactable = _lifes > 0;
    }

    void OnClicked()
    {
        var lvlId = BaseLevelController.Instance().LevelId;

        // _lifes is the value last passed to SetLifes; it is not re-read from saved data here.
        if (_lifes > 0)
        {
            ContinueClickedEvent continueEvent = new ContinueClickedEvent();
            continueEvent.Replay = true;
            SaveLoadController.SpenFieldLife(lvlId);
            EventsBus.Publish(continueEvent);
        }
    }
}
