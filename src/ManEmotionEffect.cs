/*
 * Pops the object in each time it is enabled: it is shrunk to 0.1 and grown back to the x and y it
 * had on enable over EffectTime seconds, after which DestroyText removes the object.
 */
using UnityEngine;
using DTO;

public class ManEmotionEffect : MonoBehaviour {

	public float EffectTime = 1f;
	public float Direction = 1f;
	private Vector3 _originalScale;

	public void OnEnable() {
		_originalScale = transform.localScale;

		transform.localScale = new Vector3(0.1f, 0.1f);

		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", _originalScale.x,
			"y", _originalScale.y,
			"time", EffectTime,
			"oncomplete", "DestroyText",
			"onCompleteTarget", gameObject
		));
	}

	private void MoveToGuiLayer() {
		Vector3 screenposition = HomeSceneController.Instance().Camera.ScreenCamera.WorldToScreenPoint(transform.position);
		Vector3 guiPosition = HomeSceneController.Instance().GuiCamera.ScreenCamera.ScreenToWorldPoint(screenposition);
		transform.position = guiPosition;
		gameObject.layer = 5;
	}

	private void DestroyText() {
		Destroy(gameObject);
	}
}
