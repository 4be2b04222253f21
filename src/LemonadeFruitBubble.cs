/*
 * A balloon carries a LemonadeFruit up the screen. Init picks a speed tier, passes that tier's
 * ready-time range to the fruit, starts rising and wobbling, starts the fruit growing, and
 * subscribes to BombBlownEvent. A Pop while the fruit is still in the balloon frees it without
 * letting it ripen; after that, Pop slices the fruit only if it ripened. A fruit that leaves
 * through the top, or falls off the bottom unsliced, reports a loss and leaves a red cross. A bomb
 * also ends the bubble and reports a loss.
 */
using UnityEngine;
using System.Collections.Generic;


public class LemonadeFruitBubble : MonoBehaviour
{
    protected float _speed;
    
    public Rigidbody2D RigidBody;
    public SpriteRenderer BaloonSpriteRenderer;
    public SpriteRenderer BaloonBlick;
    public CircleCollider2D BaloonCollider;
    public LemonadeFruit Fruit;
    public GameObject PopEffect;
    public GameObject RedCross;
    
    protected int _levelDifficulty = 0;
    protected float _radius;
    protected bool inBalloon = true;

    protected Vector3 _balloonInitScale;
    protected Vector3 _circleInitScale;

    protected List<float> preDefinedSpeed = new List<float>() {0.05f, 0.08f, 0.1f, 0.13f, 0.15f};
    protected List<float> predefinedReadyToCutMinTime = new List<float>() { 3.5f, 2.5f, 1.5f, 1.2f, 1.0f };
    protected List<float> predefinedReadyToCutMaxTime = new List<float>() { 7.0f, 4.5f, 3.5f, 2.8f, 2.5f };

    /// <summary>
    /// poppedNotGrown is set when a hit or a bomb pops the balloon before the fruit ripens, and it
    /// stops later Pops from slicing. wasDestoryed records that the bomb has already been handled.
    /// </summary>
    protected bool poppedNotGrown = false;
    protected bool wasDestoryed = false;

    public void Init(int difficulty)
    {
        // This is called first so a subclass can replace the tier lists before the index is drawn
        // from them.
        SetPredefinedParameters();

        _levelDifficulty = difficulty;
        
        int index = Random.Range(0, preDefinedSpeed.Count);
        _speed = preDefinedSpeed[index];

        // The tutorial level fixes the speed, but the ready-time range still comes from the random
        // index. LemonadeFruit then overrides it to 3.5 s.
        if (difficulty == 0)
        {
            _speed = 0.08f;
        }
        
        Fruit.Init(difficulty, this, predefinedReadyToCutMinTime[index], predefinedReadyToCutMaxTime[index]);
        RigidBody.isKinematic = true;

        _balloonInitScale = BaloonSpriteRenderer.gameObject.transform.localScale;
        _circleInitScale = Fruit.CircleSpriteRenderer.gameObject.transform.localScale;
        StartCoroutine("SmoothMovement");
        ShowBubbleEffect();

        // Growing must start after Fruit.Init, because StartGrowing schedules from the
        // _readyToCutTime that Init sets.
        Fruit.StartGrowing();

        _radius = BaloonSpriteRenderer.bounds.size.x / 2;

        // The listener is removed both in OnDestroy and in OnBombEvent.
        EventsBus.AddEventListener(typeof(BombBlownEvent), OnBombEvent);
    }

    void OnDestroy()
    {
        EventsBus.RemoveEventListener(OnBombEvent);
    }

    /// <summary>
    /// Each bubble handles the bomb once. Any bubble still alive and not yet handled reports
    /// OnFruitLost here.
    /// </summary>
    protected virtual void OnBombEvent(IEvent e)
    {
        if(wasDestoryed)
        {
            return;
        }
        wasDestoryed = true;
        if (inBalloon)
        {
            // Ripening is cancelled right after the pop so SetRes2 cannot fire later and make this
            // fruit sliceable.
            PopBalloon();

            Fruit.StopGrowing();
            poppedNotGrown = true;

            Fruit.OnBombEvent();
        }
        else
        {
            Fruit.OnBombEvent();
        }

        // The listener is removed here as well because the object lives on while it fades.
        EventsBus.RemoveEventListener(OnBombEvent);

        HideAndStop();
        LemonadeLevelController.Instance().OnFruitLost();
    }

    protected virtual void SetPredefinedParameters()
    {
        
    }

    protected System.Collections.IEnumerator SmoothMovement()
    {
        
        // The bubble rises until it is two radii above the top edge; leaving there is a loss,
        // marked by a red cross at the top. This loop only runs while the fruit is in the balloon,
        // because PopBalloon stops the coroutine.
        while (transform.position.y < SecondLevelSceneHelper.GetLeftTopY() + _radius * 2)
        {
            float acceleration = 0;
            transform.position =
                new Vector3(transform.position.x + acceleration,
                    transform.position.y + _speed);
            yield return null;
        }

        LemonadeLevelController.Instance().OnFruitLost();
        SetRedCross(true);
        Destroy(gameObject);
    }

    public void Pop(Vector3 direction, float distance)
    {
        // A first hit on the balloon releases an unripe fruit and marks it so it can never be
        // sliced.
        if (inBalloon)
        {
            PopBalloon();

            Fruit.StopGrowing();
            poppedNotGrown = true;
        }
        else
        {
            // A ripe fruit popped its own balloon in SetRes2, which leaves poppedNotGrown false,
            // so a hit here slices it.
            if (!poppedNotGrown)
            {
                Fruit.Slice(direction, distance);
            }
        }
    }
	
    public void PopBalloon()
    {
        // This skips the work once the object is destroyed, since Unity's overloaded == treats a
        // destroyed object as null.
        if (gameObject != null)
        {
            if (inBalloon)
            {
                RigidBody.isKinematic = false;
                BaloonSpriteRenderer.enabled = false;
                BaloonBlick.enabled = false;
            
                iTween.Stop(BaloonSpriteRenderer.gameObject);
                iTween.Stop(Fruit.CircleSpriteRenderer.gameObject);
                CancelInvoke("ShowBubbleEffect");
                inBalloon = false;
                StopCoroutine("SmoothMovement");
                BaloonSpriteRenderer.gameObject.transform.localScale = _balloonInitScale;
                // The pop effect spawns for every balloon pop, including the one the ripe fruit
                // triggers.
                Instantiate(PopEffect, transform.position, Quaternion.identity);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Falling below the bottom edge counts as a loss only if the fruit was not sliced or cleared by a bomb.
        if (transform.position.y < SecondLevelSceneHelper.RightBottomY() - _radius * 2)
        {
            if (!Fruit.isSliced && !wasDestoryed)
            {
                SetRedCross(false);
                LemonadeLevelController.Instance().OnFruitLost();
            }
            
            Destroy(gameObject);
        }
    }

    protected void SetRedCross(bool isUp)
    {
        // The cross sits half its width inside the edge: below the top edge when isUp, above the
        // bottom edge otherwise. For example, a width of 1 gives an offset of 0.5.
        GameObject redCross = Instantiate(RedCross);
        float yOffset = redCross.GetComponent<SpriteRenderer>().bounds.size.x / 2;
        float startPosition = SecondLevelSceneHelper.GetLeftTopY();

        if (!isUp)
        {
            startPosition = SecondLevelSceneHelper.RightBottomY();
        }
        
        redCross.transform.position = new Vector3(transform.position.x, startPosition + (isUp ? -yOffset : yOffset));
    }

    protected void ShowBubbleEffect()
    {
        BubbleEffect(BaloonSpriteRenderer.gameObject);
        // The fruit circle wobbles with the balloon; both tweens fire the completion callback, and
        // the second replaces the cycle the first scheduled.
        BubbleEffect(Fruit.CircleSpriteRenderer.gameObject);
    }

    protected void BubbleEffect(GameObject target)
    {
        Vector2 initScale = new Vector2(1,1);
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x - 0.2f, "y", initScale.y + 0.2f, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic));
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x + 0.2f, "y", initScale.y - 0.2f, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.4f ));        
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x - 0.1f, "y", initScale.y + 0.1f, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.8f ));
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x, "y", initScale.y, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 1.2f, "oncomplete", "OnBubbleEffectComplete", "onCompleteTarget", gameObject ));
    }
    
    protected void OnBubbleEffectComplete()
    {
        // This keeps at most one restart pending.
        CancelInvoke("ShowBubbleEffect");
        Invoke("ShowBubbleEffect", Random.Range(0, 2.0f));
    }
    
    public void HideAndStop()
    {
        // This is the same destroyed-object guard as in PopBalloon.
        if (!gameObject)
        {
            return;
        }
        iTween.ColorTo(gameObject, iTween.Hash(
            "alpha",0,
            "time",0.2f,
            "easetype",iTween.EaseType.easeInOutCubic
        ));
        StopCoroutine("SmoothMovement");
        RigidBody.isKinematic = true;
        BaloonCollider.enabled = false;
        // Pending fruit stages are cancelled so the fruit does not ripen or pop the balloon after
        // hiding.
        if (Fruit.gameObject)
        {
            Fruit.StopGrowing();
        }
    }
}
