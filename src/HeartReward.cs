/*
 * A droppable heart whose collect target is the bakery rating UI's position; collecting it also
 * plays a short squash-and-stretch wobble.
 */
using UnityEngine;

public class HeartReward : DroppableItem
{

    public Vector3 _initScale;

    public int Value = 1;

    void OnEnable()
    {
        Init();
        collectPosition = BakeryRatingUIScript.Instance().gameObject.transform.position;
        _initScale = new Vector3(0.7f, 0.7f);
    }

    private void MakeMagic()
    {
        // Four 0.1-second tweens, delayed 0, 0.1, 0.2 and 0.3 s, run from a 0.7 base scale:
        // 0.9×0.5, then 0.5×0.9, then 0.8×0.6, then back to 0.7×0.7.
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x + 0.2f, "y", _initScale.y - 0.2f, "time", 0.1f,
            "easetype", iTween.EaseType.easeInSine));
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x - 0.2f, "y", _initScale.y + 0.2f, "time", 0.1f,
                "easetype", iTween.EaseType.easeInSine, "delay", 0.1f));
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x + 0.1f, "y", _initScale.y - 0.1f, "time", 0.1f,
                "easetype", iTween.EaseType.easeInSine, "delay", 0.2f));
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x, "y", _initScale.y, "time", 0.1f, "easetype",
                iTween.EaseType.easeInSine, "delay", 0.3f));
    }

    public override void Collect()
    {
        if(_isCollected)
        {
            return;
        }

        MakeMagic();

        base.Collect();
    }


}
