/*
 * Drives the tap of the ice-cream popup. A coroutine slides it between x -4 and 4 by 0.05 per
 * frame. StartFlow stops that motion and tweens the stream's width from 0 to 1 over one second;
 * when that tween ends, it calls the controller's SetIceCreamLayerFlowing(true), so Init must have
 * set the controller first. HideFlow stops the tween, zeroes the width and clears _flowStarted.
 * StartMovingLeftRight depends on that, because Moving exits as soon as it sees the flag set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DTO;

public class TapScript : MonoBehaviour {

	public float TapHeight;
	public GameObject Flow;

	private float _flowTime = 1f;
	private RectTransform flowRect;
	private bool _flowStarted;
	private float LEFT_BORDER = -4f;
	private float RIGHT_BORDER = 4f;
	private int _direction = 1;
	private float _speed = 0.05f;
	private IceCreamGamePopup _gameController;

 	public void Awake() {
		RectTransform rectTransform = (RectTransform)transform;
		TapHeight = rectTransform.rect.height;
		flowRect = (RectTransform)Flow.transform;
	}

	public void Init(IceCreamGamePopup controller) {
		_gameController = controller;
		hideFlow();
	}

	private void hideFlow() {
		flowRect.sizeDelta = new Vector2(0f, flowRect.rect.height);
	}
public void StartFlow(Color color) {
	_flowStarted = true;
	Flow.GetComponent<Image>().color = color;
		iTween.ValueTo(Flow.gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", 1,
			"onupdatetarget", gameObject,
			"oncompletetarget", gameObject,
			"onupdate", "SetFlowWidth",
			"oncomplete", "OnFlowComplete"
			));
	StopCoroutine("Moving");
}

public void HideFlow() {
	iTween.Stop(Flow.gameObject);
	hideFlow();
	_flowStarted = false;
}

void SetFlowWidth(float width) {
	flowRect.sizeDelta = new Vector2(width, flowRect.rect.height);
}
void OnFlowComplete() {
	_gameController.SetIceCreamLayerFlowing(true);
}

public void StartMovingLeftRight() {
	StartCoroutine("Moving");
}
IEnumerator Moving() {
		while (!_flowStarted) {
			yield return null;
			// The direction flips only when the tap is past a border and still heading outward, so
			// an overshoot of one step cannot make it flip again on the next frame.
			if ((transform.localPosition.x <= LEFT_BORDER && _direction < 0) || 
				(transform.localPosition.x >= RIGHT_BORDER && _direction > 0)) {
				_direction *= -1;
			}
			transform.localPosition = new Vector3(transform.localPosition.x + (_speed * _direction), 
												  transform.localPosition.y, 
												  transform.localPosition.z);
		}
	}
}
