/*
 * Base behaviour for a walking person. It finds the body sprite, picks a random skin within the
 * current unlock limit, and changes movement by replacing the attached BaseMoveBehaviour
 * components. PauseLegsAnim freezes the legs and stops the body's bob, and SetLegsAnimSpeed
 * restarts both; _isLegsAnimPaused keeps either from running twice in a row. Jump stops the body
 * and pauses the legs before handing a count to JumpingScript. isJumping then keeps the legs from
 * restarting until the jump reports back.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

using DTO;

public class ManScript : MonoBehaviour 
{
	[HideInInspector] public GameObject ManSprite;
    [HideInInspector] public GameObject ManShadow;

	protected enum MovingType { WalkFromLeftToRight, BaseMove, MoveToMarket, MoveAway, None };
	protected int _id;

	public ManJumpScript JumpingScript;
    private IMoveBehaviour _moveBehaviour;
    public LegsController LegsController;
    private bool _isLegsAnimPaused = false;

    public bool isJumping = false;
	private Action JumpCompletedCallBack;

	[HideInInspector] public int Id
	{
		get { return _id; }
	}

	protected virtual void Init() {
		ManSprite = transform.Find("manSprite").gameObject;
	}

	/// <summary>
	/// Existing BaseMoveBehaviour components are destroyed and the velocity is zeroed before the
	/// new one is added, so the chosen behaviour starts from rest; None only leaves the man stopped
	/// with his legs paused.
	/// </summary>
	protected void SetMoveBehaviour(MovingType behaviour, float movingSpeed) {
		var monoBehs = gameObject.GetComponents<BaseMoveBehaviour>();

		foreach (var monoBehaviour in monoBehs) {
			if (monoBehaviour != null) {
				Destroy(monoBehaviour);
			}
		}
		gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		PauseLegsAnim();
		switch (behaviour) {
		case MovingType.WalkFromLeftToRight:
			gameObject.AddComponent<WalkingFromSideToSideMoveBehaviour>().InitBehaviour(gameObject, ManSprite,movingSpeed);
			break;
		case MovingType.BaseMove: 
			gameObject.AddComponent<BaseMoveBehaviour>().InitBehaviour(gameObject, ManSprite, movingSpeed);
			break;
		case MovingType.MoveToMarket: 
			gameObject.AddComponent<MoveToMarketBehaviour>().InitBehaviour(gameObject, ManSprite, movingSpeed);
			break;
		case MovingType.MoveAway: 
			gameObject.AddComponent<MoveAwayBehaviour>().InitBehaviour(gameObject, ManSprite, movingSpeed);
			break;
		case MovingType.None:
			gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
			PauseLegsAnim();
			break;
		}
	}
    protected int SetManSprite() {
        LegsController.Init();

        // With int arguments Random.Range excludes its upper bound, hence the +1: a max index of 7
        // gives skins 1 to 7. The same number picks both the body sprite and the leg look.
        var skinIndex = UnityEngine.Random.Range(1, ManSkinData.GetMaxSkinIndex()+1);
        ManSprite.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("PeopleSkins/man" + skinIndex);
        LegsController.SetCustomerSkin(skinIndex);
        return skinIndex;
    }

    public void SetSortingOrder(int order) {
        ManSprite.GetComponent<SpriteRenderer>().sortingOrder = order;
        LegsController.SetZOrder(order);
    }

    /// <summary>
    /// Does nothing without a JumpingScript, and in that case the callback is never called.
    /// </summary>
    protected void Jump(int count, Action callBack = null) {
        if (JumpingScript) {
			JumpCompletedCallBack = callBack;
            isJumping = true;
            gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            PauseLegsAnim();
			JumpingScript.StarJump(count,onJumpCompleted);
        }
    }
	void onJumpCompleted() {
		if (JumpCompletedCallBack != null) {
			JumpCompletedCallBack();
		}
		isJumping = false;
	}
    public void PauseLegsAnim() {
        if (_isLegsAnimPaused == false) {
            _isLegsAnimPaused = true;
            LegsController.Pause();
            iTween.Stop(ManSprite);
            // The body snaps back to its base local y of 0.15; SetLegsAnimSpeed ping-pongs it up
            // to 0.23, taking 0.3 s each way.
            ManSprite.transform.localPosition = new Vector3(0, 0.15f);
        }
    }

    public void SetLegsAnimSpeed() {
        if (_isLegsAnimPaused && !isJumping) {
            _isLegsAnimPaused = false;
            iTween.MoveTo(ManSprite, iTween.Hash(
				"y", 0.23f,
				"time", 0.3f,
				"easetype", iTween.EaseType.linear,
				"loopType", "pingPong",
				"islocal", true));
            LegsController.Resume();
        }
    }
}
