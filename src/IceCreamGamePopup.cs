/*
 * Runs a stacking game inside a popup: a tap slides above a pile of layers, and holding a coloured
 * button pours into the top layer. A press starts the tap's stream. When that tween ends,
 * TapScript calls SetIceCreamLayerFlowing, which lets the layer grow if the tap is over the layer
 * below, or resets the pour as a miss. Holding the button widens the layer. On release, a layer
 * still under MinLayerWidth is tweened up to it, and EndFlow then stacks a new layer and restarts
 * the tap. Three flags shared by these callbacks allow one pour at a time, and Close clears them
 * along with the layers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DTO;
using UnityEngine.UI;

public class IceCreamGamePopup : Popup {

private static IceCreamGamePopup _instance;
public Button OkButton;
public IceCreamButton RedBtn, GreenBtn, OrangeBtn, BlueBtn;
public GameObject Container;
public GameObject Layer;
public TapScript Tap;

	
private int _activeLayerIndex = -1;
private float MaxLayerWidth;
private float MinLayerWidth = 1.5f;
private float _layerHeight;
private List<GameObject> Layers = new List<GameObject>();
private Color _currentColor;
/// <summary>
/// Added on each WhileTapBtnPressed call while pouring; a new layer starts 1 wide, so about five
/// calls reach MinLayerWidth.
/// </summary>
private float FillSpeed = 0.1f;
private bool _isIceCreamLayerFlowing = false;
/// <summary>
/// Set from the press until the pour ends, so further presses are ignored and release knows a pour
/// is live.
/// </summary>
private bool _isIceCreamTapFlowing = false;
private bool _autoFlowOn = false;


/// <summary>
/// Searches the scene only when nothing is cached, or when Unity's overloaded bool says the cached
/// object was destroyed.
/// </summary>
public static IceCreamGamePopup Instance() {
		if (!_instance) {
			_instance = FindObjectOfType(typeof (IceCreamGamePopup)) as IceCreamGamePopup;
		}
		return _instance;
}

/// <summary>
/// Moves the popup last among its siblings so it draws on top, and reads the layer height and
/// maximum width from the template Layer.
/// </summary>
void OnEnable() {
	transform.SetAsLastSibling();
	RedBtn.SetCallBack(WhileTapBtnPressed, OnTapBtnDown, OnTapBtnUp);
	GreenBtn.SetCallBack(WhileTapBtnPressed, OnTapBtnDown, OnTapBtnUp);
	OrangeBtn.SetCallBack(WhileTapBtnPressed, OnTapBtnDown, OnTapBtnUp);
	BlueBtn.SetCallBack(WhileTapBtnPressed, OnTapBtnDown, OnTapBtnUp);

	RectTransform layerRect = (RectTransform)Layer.transform;
	_layerHeight = layerRect.rect.height; 
	MaxLayerWidth = layerRect.rect.width;

	// Channels are written as 0–255 and divided by 255 because Color takes values from 0 to 1.
	RedBtn.ButtonColor = new Color(221f / 255, 21f / 255, 21f / 255);
	GreenBtn.ButtonColor = new Color(4f / 255, 202f / 255, 54f / 255);
	OrangeBtn.ButtonColor = new Color(254f / 255, 141f / 255, 21f / 255);
	BlueBtn.ButtonColor = new Color(21f / 255, 130f / 255, 221f / 255);
}

public void Show() {
		
	if (HomeSceneController.Instance()) {
		HomeSceneController.Instance().CloseAllWindows();
	}
	SetActive(true);
	// Listeners are cleared first so repeated Show calls leave a single Close handler.
	OkButton.onClick.RemoveAllListeners();
	OkButton.onClick.AddListener(Close);
	SetTapPosition(0);
	Tap.Init(_instance);
}
	
protected void OnTweenCompleted() {
	base.OnTweenCompleted();
	if (_active ){
		addLayer();
		Tap.StartMovingLeftRight();
	}
}

private void OnTapBtnDown(Color btnColor){
	// Ignored before the first layer exists and while a pour, a stream or an auto-fill is running.
	// The layer moves to the tap's x so it grows centred under the tap.
	if (_activeLayerIndex >= 0 && !_isIceCreamLayerFlowing && !_autoFlowOn && !_isIceCreamTapFlowing) {
		_currentColor = btnColor;
		_isIceCreamTapFlowing = true;
		Tap.StartFlow(btnColor);

		GameObject layer = Layers[_activeLayerIndex];
		layer.transform.localPosition = new Vector3(
						Tap.transform.localPosition.x, 
						layer.transform.localPosition.y, 
						layer.transform.localPosition.z);
	}
}

private void WhileTapBtnPressed() {
	if (_isIceCreamLayerFlowing) {
		// Holding during an auto-fill cancels its tween and takes over the growth by hand.
		if (_autoFlowOn) {
			CancelAutoFlow();
		}
		GameObject layer = Layers[_activeLayerIndex];
		RectTransform layerRect = (RectTransform)layer.transform;
		float width = layerRect.rect.width + FillSpeed;
		layer.GetComponent<Image>().color = _currentColor;
		layer.GetComponent<Image>().enabled = true;
		// The stream is hidden once the width clamps at MaxLayerWidth, but the flags stay set, so
		// the pour only ends on release.
		if (width > MaxLayerWidth) {
			width = MaxLayerWidth;
			layerRect.sizeDelta = new Vector2(width, _layerHeight);
			Tap.HideFlow();
		} else {
			layerRect.sizeDelta = new Vector2(width, _layerHeight);
		}
	}
}

private void OnTapBtnUp(){
	if (!_autoFlowOn && _isIceCreamTapFlowing) {
		// A release before the stream lands finds the layer still at the 1 width addLayer gave it,
		// so it takes this branch and the coroutine waits for the landing.
		if (GetCurrentLayerWidth() < MinLayerWidth) {
			_autoFlowOn = true;
			if (!_isIceCreamLayerFlowing) {
				StartCoroutine("WaitForIceCreamFlow");
			} else {
				AutoFlowLayerToMinWidth();
			}
		} else {
			if (_isIceCreamLayerFlowing) {
				EndFlow();
			}
		} 
	}
}

private void EndFlow() {
	Tap.HideFlow();
	_isIceCreamTapFlowing = false;
	_isIceCreamLayerFlowing = false;
	_autoFlowOn = false;
	addLayer();
	Tap.StartMovingLeftRight();
}
/// <summary>
/// No layer is added, so the next press pours into the same layer again.
/// </summary>
private void OnMissedLayer() {
	Tap.HideFlow();
	Tap.StartMovingLeftRight();
	StopCoroutine("WaitForIceCreamFlow");
	iTween.Stop(Layers[_activeLayerIndex]);
	_isIceCreamTapFlowing = false;
	_isIceCreamLayerFlowing = false;
	_autoFlowOn = false;
}

/// <summary>
/// Stopped by its string name in OnMissedLayer, CancelAutoFlow and Close, which works because it is
/// also started by name.
/// </summary>
private IEnumerator WaitForIceCreamFlow() {
	while (!_isIceCreamLayerFlowing) {
		yield return null;
	}
	AutoFlowLayerToMinWidth();
}
	
private void AutoFlowLayerToMinWidth() {
	GameObject layer = Layers[_activeLayerIndex];
	float currentWidth = GetCurrentLayerWidth();
	layer.GetComponent<Image>().color = _currentColor;
	layer.GetComponent<Image>().enabled = true;
	// The tween is attached to the layer object, which is why iTween.Stop on that layer cancels
	// it; AutoFillLayer and EndFlow are called by name on this popup.
	iTween.ValueTo(layer, iTween.Hash(
		"from", currentWidth,
		"to", MinLayerWidth,
		"time", 0.3f,
		"onupdatetarget", gameObject,
		"oncompletetarget", gameObject,
		"onupdate", "AutoFillLayer",
		"oncomplete", "EndFlow"
		));
}

private void AutoFillLayer(float width) {
	GameObject layer = Layers[_activeLayerIndex];
	RectTransform layerRect = (RectTransform)layer.transform;
	layerRect.sizeDelta = new Vector2(width, _layerHeight);
}

private void CancelAutoFlow() {	
	StopCoroutine("WaitForIceCreamFlow");
	iTween.Stop(Layers[_activeLayerIndex]);
	_autoFlowOn = false;
}

private float GetCurrentLayerWidth() {
	GameObject layer = Layers[_activeLayerIndex];
	RectTransform layerRect = (RectTransform)layer.transform;
	return layerRect.rect.width;
}

private void addLayer() {
	_activeLayerIndex++;

	GameObject newLayer = Instantiate(Layer);
	newLayer.transform.parent = Container.transform;
	RectTransform layerRect = (RectTransform)newLayer.transform;

	layerRect.sizeDelta = new Vector2(1f, _layerHeight);
	newLayer.GetComponent<Image>().enabled = false;

	// Each layer sits one height above the previous one: a template y of 0 and a height of 0.5 put
	// index 3 at y 1.5.
	float posY = Layer.transform.localPosition.y + (_layerHeight * _activeLayerIndex);
	newLayer.transform.localPosition = new Vector3(0f, posY, 1f);	
	Layers.Add(newLayer);

	SetTapPosition(Tap.transform.localPosition.x);
}

public void SetIceCreamLayerFlowing(bool value) {
	if (LandedOnPreviousLayer()) {
		_isIceCreamLayerFlowing = value;
	} else {
		OnMissedLayer();
	}

}

/// <summary>
/// The first layer always counts as landed. Otherwise the tap centre, widened by 0.5 on each side,
/// must overlap the layer below: with that layer at x 1 and 2 wide (spanning 0 to 2), a tap at -0.4
/// reaches 0.1 and lands, while one at -0.6 reaches -0.1 and misses.
/// </summary>
private bool LandedOnPreviousLayer() {
	if (Layers.Count == 1) {
		return true;
	}
	GameObject layer = Layers[_activeLayerIndex - 1];
	float tapPosX = Tap.transform.localPosition.x;
	RectTransform layerRect = (RectTransform)layer.transform;
	float halfLayerWidth = layerRect.rect.width / 2f;
	float layerLeftX = layerRect.transform.localPosition.x - halfLayerWidth;
	float layerRightX = layerRect.transform.localPosition.x + halfLayerWidth;
	if ((tapPosX + 0.5f > layerLeftX) && (tapPosX - 0.5f < layerRightX)) {
		return true;
	}
	return false;
}

public override void Close(){
	SetActive(false);
	// A pour, stream or auto-fill still running is dropped, so the next round takes presses again.
	Tap.HideFlow();
	StopCoroutine("WaitForIceCreamFlow");
	_isIceCreamTapFlowing = false;
	_isIceCreamLayerFlowing = false;
	_autoFlowOn = false;
	// Reset to -1 so the next round starts its stack at index 0.
	_activeLayerIndex = -1;
	Layers.Clear();

	foreach(Transform layer in Container.transform) {
		Destroy(layer.gameObject);
	}	
}

/// <summary>
/// Keeps x, and the tap's y rises one layer height per layer: TapHeight 2, layer height 0.5 and
/// index 2 give the container's y plus 2.
/// </summary>
public void SetTapPosition(float x) {
	Tap.transform.localPosition = new Vector3(x, 
		(Container.transform.localPosition.y + ((Tap.TapHeight / 2f) + (_layerHeight * _activeLayerIndex))), 
		1f);
}
}
