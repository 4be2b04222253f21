/*
 * Controls a growable circle that holds a resource. While the player holds the mouse button over
 * it, each physics step enlarges it. Every GrowPauseConst steps it checks whether it has reached
 * the next size stage (sprite states 0 to 3). Reaching the last stage publishes a CircleEvent,
 * spawns a resource drop and destroys the circle; touching a spiky or fatal object while growing
 * loses it. SetNewSprite changes the stage, the sprites and the collider radii together and resets
 * the scale to 1, so scale is measured within the current stage. Level state, the touch indicator
 * and the circle list come from BaseLevelController's instance.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class CircleScript : MonoBehaviour {

	/// <summary>
	/// Number of growth steps between checks for a stage change.
	/// </summary>
	protected const int GrowPauseConst = 3;

	/// <summary>
	/// The colours of a fruit's circle, its main colour first.
	/// </summary>
	public static readonly System.Collections.Generic.Dictionary<string, Color[]> CircleColouringDictionary = new System.Collections.Generic.Dictionary<string, Color[]> {
		{ "apple", new[] { new Color(255f/255f, 71f/255f, 71f/255f, 1) } },
		{ "strawberry", new[] { new Color(255f/255f, 126f/255f, 133f/255f, 1) } },
		{ "orange", new[] { new Color(254f/255f, 141f/255f, 21f/255f, 1) } }
	};

	public Sprite SeedSprite;
	public Sprite LeafSprite;
	public Sprite Flour1Sprite;
	public Sprite Flour2Sprite;
	public SpriteRenderer NormalBorder;
	public Sprite Normal0;
	public Sprite Normal1;
	public Sprite Normal2;
	public SpriteRenderer SpikesBorder;
	public Sprite Spikes0;
	public Sprite Spikes1;
	public Sprite Spikes2;
	public SpriteRenderer SpikesEffect;
	public Sprite SpikesEffectSprite0;
	public Sprite SpikesEffectSprite1;
	public Sprite SpikesEffectSprite2;
	public GameObject ResourceSprite;
	public Sprite BlankRes1;
	public Sprite BlankRes2;

	/// <summary>
	/// World width of the renderer bounds, refreshed after each growth or shrink step.
	/// </summary>
	public float Diametr;
	public bool IsRemovable;
	/// <summary>
	/// Chooses the stage 3 collider radii; only the values 3, 10 and 15 change them.
	/// </summary>
	public int MaxScore = 10;
	public bool IsClonable;
	public bool IsDeflatingOnCollision;
	public bool IsBeingEaten;
	public bool isDestroying;
	protected bool _isBig;
	private bool _isSmall;

	public GameObject poofEffect;

	public bool IsGrowing
	{
		get { return _isGrowing; }
	}

	private bool _isTied;
	public bool IsTied {
		get {
			return _isTied;
		}
		// Toggling every CircleCollider2D turns off both taps (trigger colliders) and physical
		// contact while tied.
		set {
			_isTied = value;
			if(value){
				foreach(CircleCollider2D collider in GetComponents<CircleCollider2D>()){
					collider.enabled = false;
				}
			}
			else{
				foreach(CircleCollider2D collider in GetComponents<CircleCollider2D>()){
					collider.enabled = true;
				}
			}
		}
	}

	public bool IsFatal
	{ 
		get { return _isFatal; }
		 // Only setting true changes the tag; setting false leaves it as it is.
		 set { _isFatal = value;
			if(value){
				transform.tag = "Fatal";
			}
		}
	}
	public int DeflatePause{get;set;}
	public  bool IsDisappearing;
	public bool IsMaxSize {
		get {
			return _maxSize; 
		}
	}
	public int SpriteState{
		get {
			return _spriteState;
		}
	}
	public bool IsLost{
		get {
			return _isLost;
		}
	}

	protected bool _isGrowing;
	protected bool _isMouseOver;
	protected bool _mouseDown;
	protected int GrowPause;
	protected int _spriteState;
	protected bool _maxSize;
	protected bool _isLost;
	protected bool _isFatal;
	protected float _maxScale = 1.93f;
	protected float _mediumScale = 1.6f;
	protected float _smallScale = 1.193f;
	protected float _radiusIncreaseIndex = 0.03f;
	protected int _initSpriteSize;
	protected float RadiusIncreasIndex { get {
			return _radiusIncreaseIndex;
	} set { 
		_radiusIncreaseIndex = value;
	}}
	/// <summary>
	/// Wheat and the three bonus resources start at sprite state 1; others keep _initSpriteSize at
	/// its default of 0. The final SetNewSprite applies that starting state and resets the scale.
	/// </summary>
	public virtual string ResourceType { get{  return _resourceType; } set
		{ 
		_resourceType = value;
		_isBig = SaveLoadController.BigRadiusResources.Contains(_resourceType);
		_isSmall = SaveLoadController.SmallRadiusResources.Contains(_resourceType);
		if(_resourceType == "WheatResource" 
		   || _resourceType == "TimelapseBonusResource"
		   || _resourceType == "FreezeBonusResource"
		   || _resourceType == "IncreaseBonusResource"){
			 _initSpriteSize = 1;
		}
		SetNewSprite(_initSpriteSize);
	} }
	protected string _resourceType;
	GameObject resourceDrop { get; set; }

	protected virtual void Awake () {
		GrowPause = GrowPauseConst;
		Init();
	}

	/// <summary>
	/// Loads the ResourceDrop prefab that DropResource clones. Subclasses that define their own
	/// Awake call it directly.
	/// </summary>
	protected void Init(){
		resourceDrop = Resources.Load<GameObject>("ResourceDrop");
	}

	/// <summary>
	/// Shows the touch indicator on this circle with its current stage and switches the other
	/// circles to spike borders.
	/// </summary>
	protected virtual void OnMouseDown(){
		bool isClickLocked = BaseLevelController.Instance().ClickLocked;

		if(!isClickLocked){
			BaseLevelController.Instance().TouchCiricle.GetComponent<TouchCircel>().Show(_spriteState, gameObject);
			MoveTouchCircle();
			TurnSpikes(true);
		}
	}

	/// <summary>
	/// GetMouseButtonDown is global, so any press sets _mouseDown on every circle that is not
	/// locked, tied or being eaten. Growth also needs _isMouseOver from OnMouseEnter.
	/// </summary>
	public virtual void Update () {
		if(Input.GetMouseButtonDown(0)){
			bool isClickLocked = BaseLevelController.Instance().ClickLocked;

			if(isClickLocked || IsTied || IsBeingEaten) return;
			_mouseDown = true;
		}
		if (Input.GetMouseButtonUp(0)){
			OnMouseUpOnUpdate();
		}
	}

	/// <summary>
	/// Switches each other circle that is not growing between its spike and normal border. Entries
	/// with a WeedCircle instead of a CircleScript get only their spike border toggled, and
	/// destroyed entries are skipped.
	/// </summary>
	void TurnSpikes(bool on){
		foreach(var circle in BaseLevelController.Instance().InstantiatedCirclesList){
			if(circle){
				CircleScript circleScript = circle.GetComponent<CircleScript>();
				if(circleScript){
					if(!circleScript.IsGrowing && circleScript != this){
						circle.GetComponent<CircleScript>().SpikesBorder.gameObject.SetActive(on);
						circle.GetComponent<CircleScript>().NormalBorder.gameObject.SetActive(!on);
					}
				}
				else {
					WeedCircle weed = circle.GetComponent<WeedCircle>();
					if(weed){
						circle.GetComponent<WeedCircle>().SpikesBorder.gameObject.SetActive(on);
					}
				}
			}
		}
	}
	
	protected virtual void OnMouseUpOnUpdate(){
			_mouseDown = false;
			HideTouchCircle();
	}

	protected void OnMouseEnter(){
		_isMouseOver = true;

		// Dragging onto a circle with the button already down counts as touching it.
		if(_mouseDown){
			TurnSpikes(true);
		}
	}

	protected virtual void OnMouseExit(){
		_isMouseOver = false;
		HideTouchCircle();
	}

	protected void FixedUpdate(){

		// Cleared first so that it is true only in steps where this circle grew;
		// OnCollisionEnter2D reads it.
		_isGrowing = false;

		if(BaseLevelController.Instance().LevelEnded 
		   || _maxSize || IsTied){
			return;
		}

		if(_isMouseOver && _mouseDown){
			_isGrowing = true;
			// Growth example: from scale 1, +0.03 per step gives 1.18 at the step 6 check, below
			// 1.193. At the step 9 check it is 1.27, so stage 1 begins and the scale resets to 1.
			ChangeCircleScale(new Vector3(transform.localScale.x + RadiusIncreasIndex, 
			                              transform.localScale.y + RadiusIncreasIndex,
			                              transform.localScale.z));
			Diametr = GetComponent<Renderer>().bounds.size.x;
			GrowPause -= 1;
			if(GrowPause <= 0) {
				GrowPause = GrowPauseConst;
				SetSprite();
			}
			MoveTouchCircle();
			// _maxSize is set only in SetSprite, so OnMaxScore fires in the same step that the
			// last stage is reached. After that, each later step returns early.
			if(_maxSize){
				OnMaxScore();
			}
			DeflatePause = 0;
		} 
	}

	protected void MoveTouchCircle(){
		BaseLevelController.Instance().TouchCiricle.transform.position = transform.position;
	}
	protected void HideTouchCircle(){
		// Moves the indicator far off-screen as well as hiding it, then restores the normal
		// borders on the other circles.
		BaseLevelController.Instance().TouchCiricle.transform.position = new Vector3(-300,- 300);
		BaseLevelController.Instance().TouchCiricle.GetComponent<TouchCircel>().Hide();
		TurnSpikes(false);
	}

	/// <summary>
	/// Drops one stage below scale 0.9 from stage 1, or below 0.8 from stage 2. Stage 1 is kept
	/// when it is the starting stage. SetNewSprite resets the scale to 1, so the circle jumps to
	/// the lower stage at scale 1.
	/// </summary>
	protected void SetDecreasingSprite(){
		if(transform.localScale.x <= 0.9 && _spriteState == 1){
			if(_initSpriteSize == 0){
				SetNewSprite(0);
			}
			return;
		}
		if(transform.localScale.x <= 0.8 && _spriteState == 2){
			SetNewSprite(1);
			return;
		}
	}

	/// <summary>
	/// Each stage change resets the scale to 1, so the later checks in the same call fail and at
	/// most one stage is gained per call. Small-radius resources finish at stage 2; the others need
	/// scale 1.93 in stage 2.
	/// </summary>
	protected void SetSprite(){
		if(transform.localScale.x >= _smallScale && _spriteState == 0){
			SetNewSprite(1);
		}
		if(transform.localScale.x >= _mediumScale && _spriteState == 1){
			SetNewSprite(2);
			if(_isSmall){
				 _maxSize = true;
			}
		}
		if(transform.localScale.x >= _maxScale && _spriteState == 2){
			_maxSize = true;
			SetNewSprite(3);
		}
	}

	/// <summary>
	/// Tweens the scale down over 0.2 s, and then OnDownScaleComplete restores the starting stage.
	/// The starting-stage check comes last, so it overrides the 0.8 or 0.6 targets.
	/// </summary>
	public void ResetSize(){
		Vector3 scaleTarget = new Vector3(1,1,1);
		if(SpriteState == 2){
			scaleTarget = new Vector3(0.6f,0.6f, 1);
		}
		if(SpriteState == 1){
			scaleTarget = new Vector3(0.8f,0.8f, 1);
		}
		if(SpriteState == _initSpriteSize){
			scaleTarget = new Vector3(0.9f,0.9f, 1);
		}
		iTween.ScaleTo(gameObject, iTween.Hash(
			"scale", scaleTarget,
			"time", 0.2f,
			"oncomplete", "OnDownScaleComplete",
			"onCompleteTarget", gameObject
		)); 
	}

	void OnDownScaleComplete(){
		SetNewSprite(_initSpriteSize);
	}

	/// <summary>
	/// Always resets the scale to 1. The first radius applies to trigger (tap) colliders and the
	/// second to solid ones. States 3 and 4 keep the previous border sprites; any other state
	/// leaves radii and borders unchanged.
	/// </summary>
	public virtual void SetNewSprite(int spriteState){
		_spriteState = spriteState;
		ResourceSprite.GetComponent<SpriteRenderer>().sprite = GetResourceSprite(spriteState);
		ResourceSprite.transform.localScale = new Vector2(0.5f, 0.5f);
		ChangeCircleScale(new Vector3(1,1,1));
		switch(spriteState){
			case 0: 
				NormalBorder.sprite = Normal0;
				SpikesBorder.sprite = Spikes0;
				SpikesEffect.sprite = SpikesEffectSprite0;
				SetCollidersRadius(1.47f, 0.8f);
				break;
			case 1: 
				NormalBorder.sprite = Normal1;
				SpikesBorder.sprite = Spikes1;
				SpikesEffect.sprite = SpikesEffectSprite1;
				SetCollidersRadius(1.5f, 0.92f);
				break;
			case 2: 
				NormalBorder.sprite = Normal2;
				SpikesBorder.sprite = Spikes2;
				SpikesEffect.sprite = SpikesEffectSprite2;
				SetCollidersRadius(1.7f, 1.48f);
				break;
			case 3 :{
				if(MaxScore == 3){
					SetCollidersRadius(1.5f, 1.2f);
				}
				if(MaxScore == 10){
					SetCollidersRadius(1.8f, 1.45f);
					if(ResourceType == "WeedResource"){
						SetCollidersRadius(1.8f, 1.8f);
					}
				}
				if(MaxScore == 15){
					SetCollidersRadius(2.4f, 2.3f);
				}
				break;
			}
			case 4:
				SetCollidersRadius(3.35f, 3.35f);
			break;
		}
	}

	/// <summary>
	/// Coin and bux sprites are loaded by name from Resources. The path uses the _spriteState
	/// field, for example CircleSpritesHiRes/other/CoinResource2.
	/// </summary>
	protected virtual Sprite GetSprite(int spriteState){
		Sprite sprite = BlankRes1;

		if(spriteState == 0) sprite = SeedSprite;
		else if (ResourceType == "CoinResource" || ResourceType == "BuxResource"){

			sprite = Resources.Load<Sprite>("CircleSpritesHiRes/other/" + ResourceType + _spriteState);

		}
		else{
			if(spriteState == 1) sprite = BlankRes1;
			if(spriteState == 2) sprite = BlankRes2;
		}
		return sprite;
	}


	/// <summary>
	/// Stage 0 shows the seed; stage 1 shows flour for wheat and a leaf otherwise. Later stages
	/// show the second flour sprite for wheat, or load field + LevelId + "/" + ResourceType +
	/// stage. The _spriteState field it reads is set by SetNewSprite before this call.
	/// </summary>
	private Sprite GetResourceSprite(int spriteState){
		Sprite sprite = BlankRes1;
		
		if(spriteState == 0) sprite = SeedSprite;
		else if (ResourceType == "CoinResource" || ResourceType == "BuxResource"){
			
			sprite = Resources.Load<Sprite>("CircleSpritesHiRes/other/" + ResourceType + _spriteState);

		}
		else{
			if(spriteState == 1) {
				if(ResourceType == "WheatResource"){
					sprite = Flour1Sprite;
				}
				else {
					sprite = LeafSprite;
				}
			}
			else if(ResourceType == "WheatResource") {
				sprite = Flour2Sprite;
			}
			else {
				sprite = Resources.Load<Sprite>("CircleSpritesHiRes/field" + BaseLevelController.Instance().LevelId + "/" +ResourceType + _spriteState);
			}
		}

		return sprite;
	}


	protected void SetCollidersRadius(float tapRadius, float collideRadius){
		foreach(CircleCollider2D collider in GetComponents<CircleCollider2D>()){
			// Trigger colliders get the tap radius and solid ones the collision radius.
			collider.radius = collider.isTrigger ? tapRadius : collideRadius;
		}
	}

	public bool isAtInitSize(){
		return _spriteState == _initSpriteSize;
	}

	/// <summary>
	/// Publishes the completed resource event before DropResource destroys the circle.
	/// </summary>
	protected virtual void OnMaxScore(){
		var circleEvent = new CircleEvent();
		circleEvent.Type = ResourceType;
		circleEvent.isResource = true;
		EventsBus.Publish(circleEvent);
		HideTouchCircle();
		DropResource(transform.position);
	}

	protected virtual void DropResource(Vector3 position){
		Sprite item = Resources.Load<Sprite>("LevelPopupIcons/" + ResourceType);
		// Sets the sprite on the loaded prefab before cloning it, so the clone shows the
		// resource's icon.
		resourceDrop.GetComponent<SpriteRenderer>().sprite = item;
		Instantiate(resourceDrop, new Vector3(position.x, position.y), Quaternion.identity);
		ShowNumberEffect(position, 1);
		SoundManager.PlaySound("fruitCollected");
		// Destroy takes effect at the end of the frame, so callers can still use the object after
		// this returns.
		Destroy(gameObject);
	}

	/// <summary>
	/// A positive count shows a white "+ count", raised to 2 on double-resource fields; zero or
	/// less shows a gray "0".
	/// </summary>
	void ShowNumberEffect(Vector3 position, int count){

		GameObject prefab = Resources.Load<GameObject>("CollectedValueLevel"); 
		GameObject value = Instantiate(prefab, new Vector3(position.x, position.y, prefab.transform.position.z), Quaternion.identity);
		value.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
		value.GetComponentInChildren<Text>().color = Color.gray;
		if(count > 0) {
			if(SaveLoadController.isFieldDoubleResourse(BaseLevelController.Instance().LevelId)){
				count = 2;
			}
			value.GetComponentInChildren<Text>().color = Color.white;
			value.GetComponentInChildren<Text>().text = "+ " + count;
		}
		else value.GetComponentInChildren<Text>().text = "0";
	}

	public void Increase(int points){
		// Each point adds three growth steps; for example, 2 points add 0.03 × 3 × 2 = 0.18 to the
		// scale before the stage check.
		var radius = RadiusIncreasIndex * 3 * points;
		ChangeCircleScale(new Vector3(transform.localScale.x + radius, 
		                              transform.localScale.y + radius,
		                              transform.localScale.z));
		SetSprite();
	}

	protected virtual void ChangeCircleScale(Vector3 scale){
		transform.localScale = scale;
	}

	protected virtual void OnCollisionEnter2D(Collision2D col){
		// Only a growing circle is lost on hitting Spikes or Fatal objects. A circle that is not
		// growing and deflates on collision shrinks instead.
		if(_isGrowing && !BaseLevelController.Instance().LevelEnded){
			if(col.transform.tag == "Spikes" 
			  ||  col.transform.tag == "Fatal"){
				OnCirleLost(col);
			}
		}
		if(!_isGrowing && IsDeflatingOnCollision){
			Decrease();
		}
	}

	/// <summary>
	/// Called when [cirle lost]. Logic for decrise resources count in base.
	/// </summary>
	/// <param name="col">Col.</param>
	public void OnCirleLost(Collision2D col = null){
		// Because Destroy is deferred, transform can still place the poof and the "0" effect
		// below. Without a collision, only the event, sound and cleanup happen. A blinking circle
		// that was hit has its tween stopped and its colour made opaque.
		var circleEvent = new CircleEvent(){isResource = true, Type = ResourceType, isLost = true};
		_isLost = true;
		SoundManager.PlaySound("lostFruit");
		Destroy(gameObject);
		HideTouchCircle();
		EventsBus.Publish(circleEvent);
		if(col != null){
			Instantiate(poofEffect, new Vector3(transform.position.x, transform.position.y)
			            , Quaternion.identity);
			ShowNumberEffect(transform.position, 0);
			CircleScript colliderScript = col.transform.gameObject.GetComponent<CircleScript>();
			if(colliderScript && colliderScript.IsDisappearing){
				iTween.Stop(col.transform.gameObject);
				col.transform.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
			}
		}
	}

	/// <summary>
	/// Shrinks by five growth steps (0.15 at the default index) but only above stage 0, or stage 1
	/// for wheat. The stage drops only when a threshold in SetDecreasingSprite is crossed.
	/// </summary>
	protected void Decrease(){
		int minimumSize = 0;
		if(_resourceType == "WheatResource"){
			minimumSize = 1;
		}
		if(_spriteState > minimumSize){
			ChangeCircleScale(new Vector3(transform.localScale.x - (RadiusIncreasIndex * 5), 
			                              transform.localScale.y - (RadiusIncreasIndex * 5),
			                              transform.localScale.z));
			Diametr = GetComponent<Renderer>().bounds.size.x;
			SetDecreasingSprite();
		}
	}

	/// <summary>
	/// Starts at 0, so the first Blink fades to full opacity.
	/// </summary>
	private float _alpha;

	public void SetDisappearingTimer(){
		// Blinks immediately and then every 3 seconds; each fade lasts 1 second.
		InvokeRepeating("Blink", 0, 3);
	}

	protected void Blink(){
		_alpha = _alpha == 1 ? 0 : 1;
		tweenToAlpha(_alpha);
	}

	protected void tweenToAlpha(float alpha){
		print("Tween!");

		Hashtable hash = new Hashtable();
		hash.Add("from", ResourceSprite.GetComponent<SpriteRenderer>().color);
		hash.Add("to", new Color(1,1,1,alpha));
		hash.Add("time", 1f);
		hash.Add("onupdate", "OnColorUpdated");
		// iTween passes each tweened colour to OnColorUpdated on this object, which tints the
		// resource sprite and the spike border.
		iTween.ValueTo(GetComponent<SpriteRenderer>().gameObject, hash);
	}

	protected void OnColorUpdated(Color color){
		ResourceSprite.GetComponent<SpriteRenderer>().color = color;
		SpikesBorder.GetComponent<SpriteRenderer>().color = color;
	}
}
