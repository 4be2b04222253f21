/*
 * Holds a tied circle until the net is clicked three times: clicks swap the net sprite and dim it,
 * and the third frees the circle and destroys the net. Releasing the mouse plays a short wobble
 * around the scale captured in Awake.
 */
using UnityEngine;
using Assets.Scripts.levelScene.Events;

public class SpiderNet : MonoBehaviour {

    /// <summary>
    /// Clicks remaining: 2 shows NetSprite1, 1 shows NetSprite2, and 0 frees the circle.
    /// </summary>
    private int _lifes = 3;
    public GameObject CircleGameObject;
    private Vector3 _initScale;
    public Sprite NetSprite1;
    public Sprite NetSprite2;
    // Use this for initialization
    public void Awake () {
        _initScale = transform.localScale;
    }
	
	protected virtual void OnMouseDown()
    {
        _lifes--;
        if (_lifes == 2)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = NetSprite1;
        }
        if (_lifes == 1) {
            gameObject.GetComponent<SpriteRenderer>().sprite = NetSprite2;
        }
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        if (_lifes == 0) {
            // Clearing IsTied lets Spider, HadgeHog and Bug act on the circle again, and its
            // movement resumes if it has a CircleMoveScript.
            CircleGameObject.GetComponent<CircleScript>().IsTied = false;
            if (CircleGameObject.GetComponent<CircleMoveScript>())
            {
                CircleGameObject.GetComponent<CircleMoveScript>().Pause = false;
            }
            Destroy(gameObject);
        }
        // Cancels any wobble still running before the next release queues a new one.
        iTween.Stop(gameObject);
        
    }

     protected virtual void OnMouseUp()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        // Four 0.1 second tweens staggered by 0.1 second delays: +0.2, −0.2, +0.1 and then back to
        // the Awake scale, 0.4 seconds in all.
        iTween.ScaleTo(gameObject, iTween.Hash(
                    "x", _initScale.x + 0.2f,
                    "y", _initScale.y + 0.2f,
                    "time", 0.1f,
                    "easetype", iTween.EaseType.easeInOutCubic
                ));
        iTween.ScaleTo(gameObject, iTween.Hash(
                    "x", _initScale.x - 0.2f,
                    "y", _initScale.y - 0.2f,
                    "time", 0.1f,
                    "delay", 0.1f,
                    "easetype", iTween.EaseType.easeInOutCubic
        ));
        iTween.ScaleTo(gameObject, iTween.Hash(
                    "x", _initScale.x + 0.1f,
                    "y", _initScale.y + 0.1f,
                    "time", 0.1f,
                    "delay", 0.2f,
                    "easetype", iTween.EaseType.easeInOutCubic
        ));
        iTween.ScaleTo(gameObject, iTween.Hash(
                    "x", _initScale.x,
                    "y", _initScale.y,
                    "time", 0.1f,
                    "delay", 0.3f,
                    "easetype", iTween.EaseType.easeInOutCubic
        ));
    }
}
