/*
 * Runs a roaming eater that swallows a moving circle, chews it for three seconds and reports it
 * lost, unless five clicks make it spit the circle back first. Start schedules WakeUp after 3
 * seconds; until then, and after each meal, Update keeps the CircleMoveScript paused.
 * OnTriggerEnter2D starts Eat, whose tween callback hides the circle while OnChewing ticks each
 * second. OnChewingCompleted or ReleaseCircle then calls Reset to clear the counters, the bars and
 * the chewing repeat.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.levelScene.Events;
using Assets.Scripts.levelScene.Controllers;

public class MoovingOmnom : MonoBehaviour {

    private const int LIFES_COUNT = 5;
    private const int CHEW_TOTAL_SECONDS = 3;
    /// <summary>
    /// The swallowed circle; it is non-null from Eat until the meal ends or the spit tween
    /// finishes, and it blocks a new meal meanwhile.
    /// </summary>
    private GameObject _eatingResourceCircle;
    /// <summary>
    /// Position the circle is returned to on release; z is dropped to 0.
    /// </summary>
    private Vector3 _eatingResourceCircleInitPosition;

    public Image LifeProgressImage;
    public Image ChewProgressImage;

    private int _lifesLeft = LIFES_COUNT;
    private int _chewTimeLeft = CHEW_TOTAL_SECONDS;
    private bool _isEating = true; // bacouse etitng aniamtion must finish.
    private CircleMoveScript _moveScript;
    private bool _isSleeping = true;

    // Use this for initialization
    void Start ()
    {
        Invoke("WakeUp", 3);
        _moveScript = GetComponent<CircleMoveScript>();
    }

    void Update() {
        if (_isSleeping)
        {
            _moveScript.Pause = true;
            return;
        }
        // Below speed 1 it is pushed in a random direction at speed 6 (5 × 1.2).
        if (GetComponent<Rigidbody2D>().velocity.magnitude < 1f)
        {
            KeepMoving();
        }
    }

    private void KeepMoving() {
        GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle.normalized * 5f;
        GetComponent<Rigidbody2D>().velocity *= 1.2f;
    }
	
    private void Eat(GameObject resourceCircle) {
        // Pauses its own movement while eating.
        GetComponent<CircleMoveScript>().Pause = true;
        _isEating = true;
        LifeProgressImage.enabled = true;
        _eatingResourceCircle = resourceCircle;
        _eatingResourceCircleInitPosition = new Vector3(_eatingResourceCircle.transform.position.x, _eatingResourceCircle.transform.position.y);

        _eatingResourceCircle.GetComponent<CircleMoveScript>().Pause = true;
        _eatingResourceCircle.GetComponent<CircleScript>().ResetSize();
        _eatingResourceCircle.GetComponent<CircleScript>().IsBeingEaten = true;
        // Colliders are turned off so the swallowed circle does not collide while held.
        foreach (CircleCollider2D circleCollider in _eatingResourceCircle.GetComponents<CircleCollider2D>())
        {
            circleCollider.enabled = false;
        }
        iTween.MoveTo(resourceCircle, iTween.Hash(
                    "x", transform.position.x,
                    "y", transform.position.y,
                    "time", 0.5f,
                    "oncomplete", "OnCircleSwapAnimtaionCompleted",
                    "onCompleteTarget", gameObject
                ));
        GetComponent<Animator>().SetTrigger("eat");
        // The first tick comes after 1 second and then one every second, until Reset cancels them.
        InvokeRepeating("OnChewing", 1.0f, 1.0f);
    }

    void OnCircleSwapAnimtaionCompleted()
    {
        _eatingResourceCircle.SetActive(false);
    }

    void OnChewing()
    {
        _chewTimeLeft--;
        // The chew bar fills to 1/3, 2/3 and then 1 over three ticks; at 0 the meal completes.
        ChewProgressImage.fillAmount = 1f - (_chewTimeLeft / (float)CHEW_TOTAL_SECONDS);
        if (_chewTimeLeft == 0)
        {
            OnChewingCompleted();
        }
    }

    void OnChewingCompleted()
    {
        // The eaten circle is reported lost, and the eater then sleeps until a new wake-up 3
        // seconds later.
        _eatingResourceCircle .GetComponent<CircleScript>().OnCirleLost(null);
        Reset();
        GetComponent<Animator>().SetTrigger("sleep");
        _eatingResourceCircle = null;
        _isSleeping = true;
        Invoke("WakeUp", 3);
    }

	protected virtual void OnMouseDown()
	{
        // Clicks count only while the life bar is shown, that is, during a meal.
        if (!LifeProgressImage.enabled) {
            return;
        }
        GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        OnGetHit();
	}
    private void OnGetHit() {
        _lifesLeft--;
        // Example: two hits give 3 / 5 = 0.6.
        LifeProgressImage.fillAmount = _lifesLeft / (float)LIFES_COUNT;
        if (_lifesLeft == 0)
        {
            ReleaseCircle();
        }
    }

    protected virtual void OnMouseUp()
    {
        GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    private void ReleaseCircle()
    {
        GetComponent<Animator>().SetTrigger("spit");
        // The circle is reactivated before the tween so it is visible returning to where it was
        // eaten.
        _eatingResourceCircle.SetActive(true);
        iTween.MoveTo(_eatingResourceCircle, iTween.Hash(
                    "x", _eatingResourceCircleInitPosition.x,
                    "y", _eatingResourceCircleInitPosition.y,
                    "time", 0.5f,
                    "oncomplete", "OnCircleSpitAnimationCompleted",
                    "onCompleteTarget", gameObject
         ));
        foreach (CircleCollider2D circleCollider in _eatingResourceCircle.GetComponents<CircleCollider2D>())
        {
            circleCollider.enabled = true;
        }
        // Reset hides the life bar, so clicks during the spit are ignored.
        Reset();
    }

    private void OnCircleSpitAnimationCompleted()
    {
        // Only now is the circle free to move and able to be eaten again.
        _eatingResourceCircle.GetComponent<CircleMoveScript>().Pause = false;
        _eatingResourceCircle.GetComponent<CircleScript>().IsBeingEaten = false;
        Invoke("WakeUp", 3);
        _eatingResourceCircle = null;
    }

    private void WakeUp()
    {
        _isSleeping = false;
        _moveScript.Pause = false;
        // Clearing _isEating lets OnTriggerEnter2D accept a new circle.
        _isEating = false;
        GetComponent<Animator>().SetTrigger("awake");
    }

    private void Reset() {
        _chewTimeLeft = CHEW_TOTAL_SECONDS;
        _lifesLeft = LIFES_COUNT;
        ChewProgressImage.fillAmount = 0;
        LifeProgressImage.fillAmount = 1f;
        LifeProgressImage.enabled = false;
        CancelInvoke("OnChewing");
    }

    public void OnTriggerEnter2D(Collider2D col) {
        if ( (_eatingResourceCircle != null) || (_isEating))
        {
            return;
        }
        CircleScript triggerCircleSctipt = col.gameObject.GetComponent<CircleScript>();
        // Only circles that have both CircleScript and CircleMoveScript and are not already being
        // eaten qualify.
        if (triggerCircleSctipt && (triggerCircleSctipt.gameObject.GetComponent<CircleMoveScript>()) && (!triggerCircleSctipt.IsBeingEaten)){
            Eat(col.gameObject);
        }
    }
}
