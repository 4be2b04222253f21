/*
 * One glass in the lemonade bar. JuiceRecieved tints it with the level colour and, one second
 * later, shows the fill sprite for the given state with a bounce; state 3 also shows the Ready
 * marker. LevelEnd hides the glass and resets it.
 */
using UnityEngine;

public class LemonadeGlassInBar : MonoBehaviour
{
    public SpriteRenderer Renderer;
    public Sprite State1;
    public Sprite State2;
    public Sprite State3;
    public GameObject Ready;

    private int _stateToSet;
    
    public void JuiceRecieved(int state)
    {
        _stateToSet = state;

        Renderer.color = LemonadeLevelController.Instance().LevelColour;

        // The fill appears one second after the call. If the method is called again within that
        // second, only the last state passed is shown.
        Invoke("AddJuice", 1f);
    }

    private void AddJuice()
    {
        Renderer.enabled = true;

        // A state outside 1 to 3 keeps the current sprite, but the renderer is still shown and the
        // glass still bounces.
        switch (_stateToSet)
        {
            case 1:
                Renderer.sprite = State1;    
                break;
            case 2:
                Renderer.sprite = State2;
                break;
            case 3:
                Renderer.sprite = State3;
                Ready.SetActive(true);
                break;
        }

        GameObject target = gameObject;
        Vector3 initScale = target.transform.localScale;
        
        // The bounce scales by +0.2, then -0.2, then +0.1, then back to the base, with each step
        // taking 0.1 s.
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x + 0.2f, "y", initScale.y + 0.2f, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic));
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x - 0.2f, "y", initScale.y - 0.2f, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.1f ));        
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x + 0.1f, "y", initScale.x + 0.1f, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.2f ));
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x , "y", initScale.y, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.3f ));
       
    }

    public void LevelEnd()
    {
        Renderer.enabled = false;
        // The scale is reset to 1 so the next level starts from the normal size.
        transform.localScale = new Vector3(1,1,1);
        Ready.SetActive(false);
    }
    
}
