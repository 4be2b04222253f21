/*
 * Shows a self-removing effect. SetTextFields fills the title, in-a-row and hearts labels and the
 * max marker. StartEffect then grows the object from 0.1 scale to the scale captured on enable
 * while moving it 2 × Direction units vertically over EffectTime, destroying it when the scale
 * tween completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlawlessLevelEffect : MonoBehaviour
{
    public float EffectTime = 1;
    public float Direction = 1;
    public Text TitleText;
    public Text InaRowCountText;
    public Text HeartsCountText;
    public GameObject Max;

    private Vector3 _originalScale;

    void OnEnable()
    {
        // Captured before StartEffect shrinks the object, to serve as the tween target.
        _originalScale = transform.localScale;
    }

    public void SetTextFields(string title, string inaRow, string heartsCount, bool isMax)
    {
        TitleText.text = title;
        InaRowCountText.text = inaRow;
        HeartsCountText.text = heartsCount;
        
        Max.SetActive(isMax);
    }

    public void StartEffect()
    {
        transform.localScale = new Vector3(0.1f, 0.1f);
        iTween.ScaleTo(gameObject, iTween.Hash("x", _originalScale.x, "y", _originalScale.y, "time",EffectTime, "oncomplete", "DestroyText", "onCompleteTarget", gameObject));
        iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 2 * Direction, "time", EffectTime));
    }
    
    void DestroyText()
    {
        Destroy(gameObject);
    }
}
