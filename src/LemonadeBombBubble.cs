/*
 * A bomb rises inside a balloon and can be set off by a hit. Init picks one of five speed tiers,
 * starts the rise coroutine and the repeating wobble, and schedules the balloon to pop by itself
 * after a random time from that tier's range. Once the balloon pops, the body stops being
 * kinematic so physics makes it fall, and Update removes it below the bottom edge. Pop sets the
 * bomb off at most once: it publishes BombBlownEvent, spawns the blast under the same parent and
 * destroys the bomb. HideAndStop fades it and freezes it in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class LemonadeBombBubble : MonoBehaviour
{
    protected float _speed;
    
    public Rigidbody2D RigidBody;
    public SpriteRenderer BaloonSpriteRenderer;
    public SpriteRenderer BaloonBlick;
    public CircleCollider2D BaloonCollider;
    public GameObject PopEffect;
    public GameObject BombEffect;
    
    protected float _radius;
    
    protected bool inBalloon = true;

    protected Vector3 _balloonInitScale;
    
    /// <summary>
    /// All three lists are read with one shared index, so a faster tier also pops sooner. They must
    /// keep the same length.
    /// </summary>
    protected List<float> preDefinedSpeed = new List<float>() {0.05f, 0.08f, 0.1f, 0.13f, 0.15f};
    protected List<float> predefinedReadyToCutMinTime = new List<float>() { 3.5f, 2.5f, 1.5f, 1.2f, 1.0f };
    protected List<float> predefinedReadyToCutMaxTime = new List<float>() { 7.0f, 4.5f, 3.5f, 2.8f, 2.5f };
    
    private bool poppedNotGrown = false;
    private bool wasDestoryed = false;
    
    // Use this for initialization
    public void Init()
    {
        // The int overload of Random.Range excludes the upper bound, so index runs from 0 to
        // Count-1. For example, index 2 gives 0.1 units per frame and a self-pop after 1.5 to 3.5
        // seconds.
        int index = Random.Range(0, preDefinedSpeed.Count);
        _speed = preDefinedSpeed[index];
        RigidBody.isKinematic = true;

        _balloonInitScale = BaloonSpriteRenderer.gameObject.transform.localScale;
        // The coroutine is started by name because PopBalloon and HideAndStop stop it by name.
        // Unity's string StopCoroutine only stops coroutines that were started by string.
        StartCoroutine("SmoothMovement");
        ShowBubbleEffect();
            
        // This is half the sprite's world width. It serves as the margin for leaving the screen at
        // the top and at the bottom.
        _radius = BaloonSpriteRenderer.bounds.size.x / 2;
            
        Invoke("PopBalloon", Random.Range(predefinedReadyToCutMinTime[index], predefinedReadyToCutMaxTime[index]));
    }

    private void Test()
    {
        
    }
    protected System.Collections.IEnumerator SmoothMovement()
    {
        
        // The bomb moves up a fixed _speed each frame. It stops once it is 50 radii above the top
        // edge, and then the object is destroyed without exploding.
        while (transform.position.y < SecondLevelSceneHelper.GetLeftTopY() + _radius * 50)
        {
            float acceleration = 0;
            transform.position =
                new Vector3(transform.position.x + acceleration,
                    transform.position.y + _speed);
            yield return null;
        }
        
        Destroy(gameObject);
    }

    public void Pop(Vector3 direction, float distance)
    {
        // This guard means a second hit cannot publish a second BombBlownEvent or spawn a second
        // blast.
        if(wasDestoryed)
        {
            return;
        }
        wasDestoryed = true;
        if (inBalloon)
        {
            // If the bomb is still in its balloon, it is released first, and the balloon pop
            // effect plays alongside the blast.
            PopBalloon();
            Instantiate(PopEffect, transform.position, Quaternion.identity);
        }

        EventsBus.Publish(new BombBlownEvent());
        var blast = Instantiate(BombEffect, transform.position, Quaternion.identity);
        // The blast goes under the bomb's parent rather than at the scene root.
        blast.transform.parent = gameObject.transform.parent;

        Destroy(gameObject);

    }
	
    public void PopBalloon()
    {
        // This runs once. After inBalloon becomes false, later calls do nothing, including the
        // scheduled Invoke.
        if (inBalloon)
        {
            // The bomb is handed to physics so it falls. The wobble and its pending restart are
            // cancelled, and the balloon's scale is reset because a tween may have left it
            // mid-squash.
            RigidBody.isKinematic = false;
            BaloonSpriteRenderer.enabled = false;
            BaloonBlick.enabled = false;
            
            iTween.Stop(BaloonSpriteRenderer.gameObject);
            CancelInvoke("ShowBubbleEffect");
            inBalloon = false;
            StopCoroutine("SmoothMovement");
            BaloonSpriteRenderer.gameObject.transform.localScale = _balloonInitScale;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once the bomb is two radii below the bottom edge it is off screen, and it is removed
        // without exploding.
        if (transform.position.y < SecondLevelSceneHelper.RightBottomY() - _radius * 2)
        {
            Destroy(gameObject);
        }
    }

    
    
    protected void ShowBubbleEffect()
    {
        BubbleEffect(BaloonSpriteRenderer.gameObject);
    }

    protected void BubbleEffect(GameObject target)
    {
        // The base scale is fixed at 1, not _balloonInitScale. The wobble squashes to (0.8, 1.2),
        // stretches to (1.2, 0.8), then goes to (0.9, 1.1), with each step taking 0.4 s.
        Vector2 initScale = new Vector2(1,1);
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x - 0.2f, "y", initScale.y + 0.2f, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic));
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x + 0.2f, "y", initScale.y - 0.2f, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.4f ));        
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x - 0.1f, "y", initScale.y + 0.1f, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.8f ));
        // The last step starts at 1.2 s, when the third ends; on completion the wobble repeats
        // after up to 2 s.
        iTween.ScaleTo(target, iTween.Hash("x", initScale.x, "y", initScale.y, "time", 0.4f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 1.2f, "oncomplete", "OnBubbleEffectComplete", "onCompleteTarget", gameObject ));
    }
    
    protected void OnBubbleEffectComplete()
    {
        Invoke("ShowBubbleEffect", Random.Range(0, 2.0f));
    }
    
    public void HideAndStop()
    {
        // This fades the bomb, stops the rise, freezes the body and disables the collider so it no
        // longer takes hits.
        iTween.ColorTo(gameObject, iTween.Hash(
            "alpha",0,
            "time",0.2f,
            "easetype",iTween.EaseType.easeInOutCubic
        ));
        StopCoroutine("SmoothMovement");
        RigidBody.isKinematic = true;
        BaloonCollider.enabled = false;
    }
}
