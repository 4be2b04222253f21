/*
 * A fruit grows inside a LemonadeFruitBubble and is then sliced for juice. Init picks sprites from
 * the level's LemonadeID, a random ready time and the parent body's gravity. StartGrowing then
 * schedules a leaf stage at half the ready time and the final fruit at the full time. At that
 * point the fruit becomes sliceable and pops its bubble. Slice runs onSliced once, which fades the
 * fruit, tells LemonadeLevelController, and spawns a burst, a delayed splash and fifteen juice
 * drops that fly to the glass being filled. Subclasses override the gravity range, the sliceable
 * rule and Slice.
 */
using UnityEngine;

public class LemonadeFruit : MonoBehaviour
{
    public SpriteRenderer FruitSpriteRenderer;
    public SpriteRenderer CircleSpriteRenderer;
    public Sprite LeafSprite;
    
    protected Sprite _startFruitSprite;
    protected Sprite _finalFruitSprite;
    
    public GameObject Splash;
    public GameObject Burst;

    /// <summary>
    /// CanBeSliced is set only when the final stage is reached. isSliced records that this fruit's
    /// slice has already been counted.
    /// </summary>
    public bool CanBeSliced = false;
    public bool isSliced = false;

    public Sprite LeafSpikes;
    public Sprite FruitSpikes;

    public GameObject JuiceDrop;
    
    protected int _levelDifficulty = 0;

    /// <summary>
    /// The value stays AppleResource for any LemonadeID other than the three listed cases.
    /// </summary>
    protected string _resourceType = "AppleResource";
    protected float _readyToCutTime;
    protected LemonadeFruitBubble _bubble;

    public void Init(int difficulty, LemonadeFruitBubble bubble, float readyToCutMinTime, float readyToCutMaxTime)
    {
        _levelDifficulty = difficulty;
        
        _bubble = bubble;

        switch (LemonadeLevelController.Instance().LemonadeID)
        {
            case "lem0":
                _resourceType = "AppleResource";
                break;
            case "lem1":
                _resourceType = "BananaResource";
                break;
            case "lem2":
                _resourceType = "StrawberryResource";
                break;
        }
        
        // Both paths are built from the resource name. For example, AppleResource loads
        // CircleSpritesHiRes/field1/AppleResource2 and LevelPopupIcons/AppleResource.
        _startFruitSprite =
            Resources.Load<Sprite>("CircleSpritesHiRes/field1/" + _resourceType + "2");

        _finalFruitSprite = Resources.Load<Sprite>("LevelPopupIcons/" + _resourceType);

        _readyToCutTime = Random.Range(readyToCutMinTime, readyToCutMaxTime);

        // Gravity is set on the parent's Rigidbody2D, not on this object.
        Rigidbody2D rBody = transform.parent.GetComponent<Rigidbody2D>();
        rBody.gravityScale = getGravityScale();

        // On difficulty 0, both random values are overridden: the fruit is ready after exactly 3.5
        // s and uses the lowest gravity, 0.3.
        if (difficulty == 0)
        {
            _readyToCutTime = 3.5f;
            rBody.gravityScale = 0.3f;
        }

        CircleSpriteRenderer.enabled = false;
        
    }

    protected virtual float getGravityScale()
    {
        return Random.Range(0.3f, 1.2f);
    }

    public void StartGrowing()
    {
        CircleSpriteRenderer.gameObject.transform.localScale = new Vector3(1, 1, 1);
        
        // For example, a ready time of 4 s shows the leaf at 2 s and the final fruit at 4 s.
        // StopGrowing cancels both calls.
        Invoke("SetLeaf", _readyToCutTime / 2.0f);
        Invoke("SetRes2", _readyToCutTime);
    }

    private void SetLeaf()
    {
        FruitSpriteRenderer.sprite = LeafSprite;
        FruitSpriteRenderer.gameObject.transform.localScale = new Vector3(1, 1, 1);
        CircleSpriteRenderer.sprite = LeafSpikes;
        MakeSpringEffect(FruitSpriteRenderer.gameObject);
    }

    private void SetRes1()
    {
        FruitSpriteRenderer.sprite = _startFruitSprite;
        FruitSpriteRenderer.gameObject.transform.localScale = new Vector3(1, 1, 1);
        CircleSpriteRenderer.sprite = FruitSpikes;
        MakeSpringEffect(FruitSpriteRenderer.gameObject);
    }

    private void SetRes2()
    {
        // The final fruit is shown at scale 1.7. MakeSpringEffect reads that scale as its base.
        FruitSpriteRenderer.gameObject.transform.localScale = new Vector3(1.7f, 1.7f, 1);
        MakeSpringEffect(FruitSpriteRenderer.gameObject);
        FruitSpriteRenderer.sprite = _finalFruitSprite;
        CircleSpriteRenderer.enabled = false;
        SetCanBeSliced();
        // Reaching the final stage pops the bubble, so the fruit starts falling under physics.
        _bubble.PopBalloon();
        
        // On the tutorial level, the slicing hint is shown unless the explanation is already on
        // screen.
        if (_levelDifficulty == 0 && !LemonadeLevelController.Instance().OnLevelTutorClip.Explanation.activeSelf)
        {
            LemonadeLevelController.Instance().OnLevelTutorClip.Anim.SetActive(true);
            LemonadeLevelController.Instance().OnLevelTutorClip.Wait.SetActive(false);
        }
        
    }

    protected virtual void SetCanBeSliced()
    {
        CanBeSliced = true;        
    }

    /// <summary>
    /// A default _initScale has x equal to 0, which means the current scale is used. The pulse goes
    /// to base+force, then base-force, then base+force/2, then base, 0.1 s each. For example, base
    /// 1.7 with force 0.2 gives 1.9, 1.5, 1.8 and 1.7. iTween.Stop runs first so a new pulse does
    /// not stack on a running one.
    /// </summary>
    public void MakeSpringEffect(GameObject TargetObject, Vector3 _initScale = new Vector3(), float springForce = 0.2f)
    {
        iTween.Stop(TargetObject);
        if (_initScale.x == 0)
        {
            _initScale = TargetObject.transform.localScale;
        }
            
        iTween.ScaleTo(TargetObject, iTween.Hash("x",_initScale.x + springForce, "y", _initScale.y + springForce, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic));
        iTween.ScaleTo(TargetObject, iTween.Hash("x",_initScale.x - springForce, "y", _initScale.y - springForce, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.1f));        
        iTween.ScaleTo(TargetObject, iTween.Hash("x",_initScale.x + springForce / 2, "y", _initScale.x + springForce / 2, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.2f));
        iTween.ScaleTo(TargetObject, iTween.Hash("x",_initScale.x, "y", _initScale.y, "time", 0.1f, "easetype", iTween.EaseType.easeInOutCubic, "delay", 0.3f));
    }

    public virtual void Slice(Vector3 direction, float distance)
    {
        // A slice before the final stage, or a second slice, is ignored.
        if (!CanBeSliced)
        {
            return;
        }
        if (isSliced)
        {
            return;
        }
        isSliced = true;
        onSliced(direction);
    }

    protected void onSliced(Vector3 direction)
    {
        // The fruit sprite fades out and grows to 1.2 over 0.2 s. The object itself is kept.
        iTween.ColorTo(FruitSpriteRenderer.gameObject, iTween.Hash(
            "alpha",0,
            "time",0.2f,
            "easetype",iTween.EaseType.easeInOutCubic
        ));        

        iTween.ScaleTo(FruitSpriteRenderer.gameObject, iTween.Hash("x",1.2f, "y", 1.2f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        CircleSpriteRenderer.enabled = false;

        LemonadeLevelController.Instance().OnFruitSliced();
        AddSliceBurst(direction);
        ShowJuiceCollectedEffect();
        
        // On the tutorial level, the first slice hides the hint animation and shows the
        // explanation.
        if (_levelDifficulty == 0)
        {
            LemonadeLevelController.Instance().OnLevelTutorClip.Anim.SetActive(false);
            LemonadeLevelController.Instance().OnLevelTutorClip.Explanation.SetActive(true);
        }
        
    }

    protected void AddSliceBurst(Vector3 direction)
    {
        // The burst goes under the grandparent so it does not travel with the falling parent body.
        var burst = Instantiate(Burst, transform.position, Quaternion.identity);
        burst.transform.parent = transform.parent.parent;

        Color burstColor = LemonadeLevelController.Instance().LevelColour;
        burst.GetComponent<LemonadeFruitExplosion>().Init(direction, burstColor);
        
        // The splash follows 0.2 s after the burst.
        Invoke("AddSplash", 0.2f);
    }
    
    protected void ShowJuiceCollectedEffect()
    {
        // Each of the 15 drops spawns within one unit of the fruit on x and y and keeps the
        // prefab's z. It then flies to the bar's x position at the height of glass GlassToFill.
        for (int i = 0; i < 15; i++)
        {
            GameObject drop = Instantiate(JuiceDrop,
                new Vector3(transform.position.x + Random.Range(-1.0f, 1.0f), transform.position.y + Random.Range(-1.0f, 1.0f),
                    JuiceDrop.transform.position.z), Quaternion.identity);

            Vector3 glassPosition = LemonadeLevelController.Instance().LemonadesBar.GetGlassPosition(LemonadeLevelController.Instance().GlassToFill);
            
            drop.GetComponent<JuiceDropScript>().CollectPosition = new Vector3(LemonadeLevelController.Instance().LemonadesBar.Position.x, glassPosition.y);
            drop.GetComponent<JuiceDropScript>().Collect(); 
        }
    }

    protected void AddSplash()
    {
        var splash = Instantiate(Splash, transform.position, Quaternion.identity);
        splash.transform.parent = transform.parent.parent;
    }

    public void StopGrowing()
    {
        CancelInvoke("SetLeaf");
        CancelInvoke("SetRes1");
        CancelInvoke("SetRes2");
    }

    /// <summary>
    /// A bomb hides the fruit and bursts it with a zero direction. LemonadeFruitExplosion
    /// normalizes a zero direction to zero, so the particles get no directional velocity. The Unity
    /// null checks skip renderers that are already destroyed.
    /// </summary>
    public virtual void OnBombEvent()
    {
        if(FruitSpriteRenderer)
        {
            FruitSpriteRenderer.gameObject.SetActive(false);
            AddSliceBurst(default(Vector3));

            if(CircleSpriteRenderer)
            {
                CircleSpriteRenderer.enabled = false;
            }
        }
    }
}
