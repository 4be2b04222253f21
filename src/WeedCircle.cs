/*
 * A CircleScript variant for weeds that overrides the inherited mouse-up, mouse-exit, update,
 * collision and trigger members with empty bodies. Setting ResourceType also sets _maxSize. A
 * clonable weed copies itself every 2 seconds while the level's shared
 * DuplicatedRemovableWeedsCount is below 10, registers each copy in InstantiatedCirclesList, and
 * decrements the counter in OnDestroy. A removable weed is destroyed with a poof effect when
 * clicked.
 */
using System;
using UnityEngine;

public class WeedCircle : CircleScript
{
    public override string ResourceType 
    { 
        get 
        { 
            return _resourceType; 
        }
        set
        {
            _resourceType = value;
            // Every assignment, including the one in Awake, also sets _maxSize to true.
            _maxSize = true;
        }
    }

    protected void Awake() 
    {
        GrowPause = GrowPauseConst;
        ResourceType = "WeedResource";
        _radiusIncreaseIndex = 0.2f;
    }
  
    public void Start()
    {
        if (IsClonable) 
        {
            // A copy that is also clonable runs its own Start and repeating timer; the first copy
            // comes 2 s after Start.
            InvokeRepeating("Duplicate", 2f, 2f);
        }
    }

    private void Duplicate() 
    {
        // The counter lives on BaseLevelController, so the limit of 10 is shared by all weeds
        // rather than applied per weed.
        if (BaseLevelController.Instance().DuplicatedRemovableWeedsCount >= 10 || isDestroying) 
        {
            return;
        }
      
        BaseLevelController.Instance().DuplicatedRemovableWeedsCount++;
        GameObject clone = Instantiate(this.gameObject);
        BaseLevelController.Instance().InstantiatedCirclesList.Add(clone);
    }
   
    protected override void OnMouseDown() 
    {
       
        if (IsRemovable) 
        {
            GameObject particle = Resources.Load<GameObject>("poofEffect");
            Instantiate(particle, new Vector3(transform.position.x, transform.position.y), Quaternion.identity
            );
           
            Destroy(this.gameObject);
        }
     
    }
  
    protected override void OnMouseUpOnUpdate() 
    {
      
    }
  
    protected override void OnMouseExit() 
    {
       
    }
  
    public override void Update() 
    {
        
    }
  
    protected override void OnCollisionEnter2D(Collision2D col) 
    {
       
    }

    protected virtual  void OnTriggerEnter2D(Collider2D col) {
       
    }
    /// <summary>
    /// The path is the weeds folder plus type, flag and state, for example
    /// "CircleSpritesHiRes/weeds/WeedResourceClonable2". Clonable wins when both flags are set, and
    /// the stored _spriteState is used rather than the argument.
    /// </summary>
    protected override Sprite GetSprite(int spriteState) {
        string state = string.Empty;
        if (IsRemovable) {
            state = "Removable";
        }
        if (IsClonable) {
            state = "Clonable";
        }
        return Resources.Load<Sprite>("CircleSpritesHiRes/weeds/" + ResourceType + state + _spriteState.ToString());
    }
    public override void SetNewSprite(int spriteState) {
        // _spriteState is stored before GetSprite runs, so the loaded sprite matches the new
        // state.
        this._spriteState = spriteState;
        ResourceSprite.GetComponent<SpriteRenderer>().sprite = GetSprite(spriteState);
        ChangeCircleScale(new Vector3(1, 1, 1));
        switch (spriteState) {
            case 0:
                SpikesBorder.sprite = Spikes0;
                this.SetCollidersRadius(1.47f, 0.8f);
                SpikesBorder.transform.localScale = new Vector3(0.52f, 0.52f);
                break;
            case 1:
                SpikesBorder.sprite = Spikes1;
                this.SetCollidersRadius(1.5f, 0.92f);
                SpikesBorder.transform.localScale = new Vector3(0.52f, 0.52f);
                break;
            case 2:
                SpikesBorder.sprite = Spikes2;
                this.SetCollidersRadius(1.5f, 1.24f);
                SpikesBorder.transform.localScale = new Vector3(0.45f, 0.45f);
                break;
            case 3:
                SpikesBorder.sprite = Spikes2;
                SpikesBorder.transform.localScale = new Vector3(0.6f, 0.6f);
                // For state 3 the collider radii depend on MaxScore being 3, 10 or 15; other
                // values keep the radii set earlier. A WeedResource with MaxScore 10 ends up with
                // 1.8 for both radii.
                if (MaxScore == 3) {
                    this.SetCollidersRadius(1.5f, 1.2f);
                }
                if (MaxScore == 10) {
                    this.SetCollidersRadius(1.8f, 1.45f);
                    if (ResourceType == "WeedResource") {
                        this.SetCollidersRadius(1.8f, 1.8f);
                    }
                }
                if (MaxScore == 15) {
                    this.SetCollidersRadius(2.4f, 2.3f);
                }
                break;
            case 4:
                SpikesBorder.sprite = Spikes2;
                SpikesBorder.transform.localScale = new Vector3(1.2f, 1.2f);
                SetCollidersRadius(3.35f, 3.35f);
                break;

        }
    }
    protected override void OnMaxScore() {
        CircleEvent circleEvent = new CircleEvent();
        circleEvent.Type = ResourceType;
        // The max-score event is published flagged as not a resource.
        circleEvent.isResource = false;
        EventsBus.Publish(circleEvent);
    }

    private void OnDestroy() {
        // Instance() is tested first because the controller may already be gone when this weed is
        // destroyed. Only clonable weeds decrement the shared counter, and never below zero.
        if ((BaseLevelController.Instance()) && IsClonable && BaseLevelController.Instance().DuplicatedRemovableWeedsCount > 0) 
        {
            BaseLevelController.Instance().DuplicatedRemovableWeedsCount--;
        }
        CancelInvoke("Duplicate");
    }
}
