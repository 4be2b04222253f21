/*
 * Shows one bag's fill level in the slices bar. JuiceRecieved tints both renderers with the
 * current level colour at once, but applies the state 1.5 seconds later through AddJuice. AddJuice
 * toggles the fill objects and plays a short scale bounce, and LevelEnd resets the scale and hides
 * every fill object.
 */
using UnityEngine;

public class SlicesBagInBar : MonoBehaviour {
    private int _stateToSet;
    public GameObject State2;
    public GameObject State3;
    public SpriteRenderer Renderer1;
    public SpriteRenderer Renderer2;
    public GameObject Ready;

    public void JuiceRecieved(int state) {
        // Only the latest state is kept, so if this is called twice within 1.5 s, both delayed
        // AddJuice calls apply the second state.
        _stateToSet = state;
        Renderer1.color = SlicesLevelController.Instance().LevelColour;
        Renderer2.color = SlicesLevelController.Instance().LevelColour;
        Invoke("AddJuice", 1.5f);
    }

    private void AddJuice() {
        // State 1 shows only State2, state 2 only State3, and state 3 adds Ready; any other value
        // leaves the objects as they are.
        switch (_stateToSet) {
            case 1:
                State2.SetActive(true);
                State3.SetActive(false);
                Ready.SetActive(false);
                break;
            case 2:
                State2.SetActive(false);
                State3.SetActive(true);
                Ready.SetActive(false);
                break;
            case 3: 
                State2.SetActive(false);
                State3.SetActive(true);
                Ready.SetActive(true);
                break;
            default: break;
        }
        GameObject go = gameObject;
        Vector3 scale = go.transform.localScale;
        // Four chained 0.1 s tweens, staggered by delay, change the scale by +0.2, then -0.2, then
        // +0.1, and finally return it to the scale read before they began.
        iTween.ScaleTo(go, iTween.Hash("x", scale.x + 0.2f, "y", scale.y + 0.2f, "time", 0.1f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(go, iTween.Hash("x", scale.x - 0.2f, "y", scale.y - 0.2f, "time", 0.1f, "easetype", iTween.EaseType.linear, "delay", 0.1f));
        iTween.ScaleTo(go, iTween.Hash("x", scale.x + 0.1f, "y", scale.y + 0.1f, "time", 0.1f, "easetype", iTween.EaseType.linear, "delay", 0.2f));
        iTween.ScaleTo(go, iTween.Hash("x", scale.x, "y", scale.y, "time", 0.1f, "easetype", iTween.EaseType.linear, "delay", 0.3f));
    }

    public void LevelEnd() {
        transform.localScale = new Vector3(1.0f,1.0f,1.0f);
        Ready.SetActive(false);
        State2.SetActive(false);
        State3.SetActive(false);
    }
}
