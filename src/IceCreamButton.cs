/*
 * A UI button that reports a press along with ButtonColor, calls a hold callback every frame while
 * pressed, and reports the release. SetCallBack must be called before the first press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IceCreamButton : Button, IPointerDownHandler, IPointerUpHandler {
    OnPressedDelegate _downCallBack;
    WhilePressedDelegate _pressedCallBack;
    OnUpDelegate _buttonUpCallBack;

    public Color ButtonColor;

    bool _pressed;
	
	// Update is called once per frame
	public  void Update () {
	    if (_pressed)
	        WhilePressed();
	}

    public void WhilePressed()
    {
        if (_pressedCallBack != null)
            _pressedCallBack();
    }

    public void SetCallBack(WhilePressedDelegate pressed, OnPressedDelegate mouseDown, OnUpDelegate buttonUpCallBack)
    {
        _pressedCallBack = pressed;
        _downCallBack = mouseDown;
        _buttonUpCallBack = buttonUpCallBack;
    }

    public  void OnPointerDown(PointerEventData eventData)
    {
        // The press callback runs before _pressed is set, so the hold callback starts on the next
        // Update.
        _downCallBack(ButtonColor);
        _pressed = true;
    }

    public  void OnPointerUp(PointerEventData eventData)
    {
        _pressed = false;
        _buttonUpCallBack();
    }
}
