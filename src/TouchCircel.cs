using UnityEngine;

/// <summary>
/// The ring around the circle that the player holds on the field level. Its sprite is the circle's
/// growth state ("TouchCircle0".."TouchCircle3") and it keeps the circle's size; the circle moves it.
/// </summary>
public class TouchCircel : MonoBehaviour
{
    private GameObject _target;

    public void Show(int spriteState, GameObject target)
    {
        _target = target;
        var spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = Resources.Load<Sprite>("TouchCircle" + spriteState);
        spriteRenderer.enabled = true;
    }

    public void Hide()
    {
        _target = null;
        GetComponent<SpriteRenderer>().enabled = false;
    }

    void Update()
    {
        if (_target)
        {
            transform.localScale = _target.transform.localScale;
        }
    }
}
