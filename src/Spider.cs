/*
 * Runs a roaming creature that, on bumping an untied circle while awake, walks onto it, leaves a
 * SpiderNet that marks it tied, walks back and sleeps for 3 seconds. The CircleMoveScript Pause
 * flag stops its wandering both while asleep and during the tie trip. The trip is chained through
 * two iTween completion callbacks.
 */
using UnityEngine;
using Assets.Scripts.levelScene.Controllers;

public class Spider : MonoBehaviour
{
    private CircleMoveScript _moveScript;
    private bool _isTieing;
    /// <summary>
    /// Where it stood on impact, the point it returns to after placing the net.
    /// </summary>
    private Vector3 _circleHitPosition;
    private GameObject _circleGameObject; // tied circle
    private bool _isSleeping = true;

    void Start()
    {
        _moveScript = GetComponent<CircleMoveScript>();
        _moveScript.MaxMagnitude = 2;
        _moveScript.MinMagnitude = 1;
        Invoke("WakeUp", 3);
    }

    private void Pause() {
        _moveScript.Pause = true;
    }

    private void WakeUp()
    {
        _isSleeping = false;
        // Clearing Pause lets FixedUpdate resume the random kicks.
        _moveScript.Pause = false;
        GetComponent<Animator>().SetTrigger("move");
    }

    void FixedUpdate()
    {
        if (_isSleeping)
        {
            _moveScript.Pause = true;
        }
        // Unless paused (asleep, tying a circle or the level over), below speed 1 it gets a new
        // random direction at speed 6 (5 × 1.2).
        if (!_moveScript.Pause && GetComponent<Rigidbody2D>().velocity.magnitude < 1f)
        {
            KeepMoving();
        }
    }

    protected virtual void OnCollisionEnter2D(Collision2D col)
    {
        // Ignores collisions while asleep or while _isTieing is set.
        if (_isTieing || _isSleeping) {
            return;
        }
        CircleScript circleSctipt = col.gameObject.GetComponent<CircleScript>();
        if (circleSctipt && (!circleSctipt.IsTied)) {
            TieCircle(circleSctipt.gameObject);
        }
    }

    private void KeepMoving() {
        GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle.normalized * 5f;
        GetComponent<Rigidbody2D>().velocity *= 1.2f;
    }

    /// <summary>
    /// Public, so other code can start a tie directly; the circle's size is reset, and its movement
    /// is paused if it has a CircleMoveScript.
    /// </summary>
    public void TieCircle(GameObject resourceCircle)
    {
        _moveScript.Pause = true;
        _circleHitPosition = transform.position;
        if (resourceCircle.GetComponent<CircleMoveScript>())
        {
            resourceCircle.GetComponent<CircleMoveScript>().Pause = true;
        }
        resourceCircle.GetComponent<CircleScript>().IsTied = true;
        resourceCircle.GetComponent<CircleScript>().ResetSize();
        _circleGameObject = resourceCircle;
        (GetComponent<BoxCollider2D>()).enabled = false;
        iTween.MoveTo(gameObject, iTween.Hash(
                    "x", _circleGameObject.transform.position.x,
                    "y", _circleGameObject.transform.position.y,
                    "time", 0.5f,
                    "oncomplete", "OnMooveToCircleAnimtaionCompleted",
                    "onCompleteTarget", gameObject
                ));
    }

    void OnMooveToCircleAnimtaionCompleted()
    {
        // The net prefab is loaded from Resources, placed on the circle and linked to it, so
        // clicking the net away can free the circle.
        GameObject net = (GameObject)Instantiate(Resources.Load("Obstacles/spiderNet"));
        net.transform.position = _circleGameObject.transform.position;
        net.GetComponent<SpiderNet>().CircleGameObject = _circleGameObject;
        BaseLevelController.Instance().ObjectsToRemoveOnLevelEnd.Add(net);
        iTween.MoveTo(gameObject, iTween.Hash(
                    "x", _circleHitPosition.x,
                    "y", _circleHitPosition.y,
                    "time", 0.5f,
                    "oncomplete", "OnMooveFromCircleAnimtaionCompleted",
                    "onCompleteTarget", gameObject
                ));
    }
    void OnMooveFromCircleAnimtaionCompleted()
    {
        // _isSleeping keeps Pause on in FixedUpdate until WakeUp runs 3 seconds later.
        _isSleeping = true;
        GetComponent<BoxCollider2D>().enabled = true;
        Invoke("WakeUp", 3);
        GetComponent<Animator>().SetTrigger("sleep");
    }


}
