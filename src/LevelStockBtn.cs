/*
 * A UI button that waits off the left screen edge and slides in to receive collected coins. Awake
 * caches its size and starting scale. LevelStart then works out the shown and hidden spots from
 * the camera's screen corners, and it must run before Show, Hide or Position are used. Each
 * received fruit pulses the scale and schedules a slide back out 0.7 seconds later.
 */
using UnityEngine;
using System.Collections;

public class LevelStockBtn : MonoBehaviour
{
 private float _height;
    private float _width;
    public Vector3 Position
    {
        get{ return _shownPosition; }
    }
    private Vector3 _rightTopWordPos;
    private Vector3 _leftBottomWordPos;
    public Vector3 _initScale;
    private Vector3 _shownPosition;
    private Vector3 _hiddenPosition;


    void Awake()
    {
        RectTransform rectTransform = (RectTransform)transform;
        _height = rectTransform.rect.height;
        _width = rectTransform.rect.width;
        _initScale = gameObject.transform.localScale;
    }
	
    
    public void LevelStart()
    {
        _rightTopWordPos = BaseLevelController.Instance().Camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _leftBottomWordPos = BaseLevelController.Instance().Camera.ScreenToWorldPoint(new Vector3(0, 0));
        // Both positions share a y one and a half heights below the top edge. Their x values
        // differ by a full width, which puts the button's centre half a width inside or outside
        // the left edge.
        _shownPosition = new Vector3(_leftBottomWordPos.x + _width/2, _rightTopWordPos.y - _height*1.5f);
        _hiddenPosition = new Vector3(_leftBottomWordPos.x - _width/2, _rightTopWordPos.y - _height*1.5f);
        transform.position = _hiddenPosition;
    }

    public void Show()
    {
   
        // Cancelling pending invokes drops any scheduled Hide, so a new coin keeps the button on
        // screen until its own pulse schedules another.
        CancelInvoke();
        iTween.MoveTo(gameObject, iTween.Hash("x", _shownPosition.x, "time", 0.3f,
                                   "easetype", iTween.EaseType.easeInSine));
    }

    private void Hide()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", _hiddenPosition.x, "time", 0.3f,
                                   "easetype", iTween.EaseType.easeInSine));
    }

    public void OnFruitRecieved()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x + 0.2f, "y", _initScale.y + 0.2f, "time", 0.1f,
                "easetype", iTween.EaseType.easeInSine));
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x - 0.2f, "y", _initScale.y - 0.2f, "time", 0.1f,
                "easetype", iTween.EaseType.easeInSine, "delay", 0.1f));
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x + 0.1f, "y", _initScale.y + 0.1f, "time", 0.1f,
                                               "easetype", iTween.EaseType.easeInSine, "delay", 0.2f));
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x, "y", _initScale.y, "time", 0.1f, "easetype",
                                               iTween.EaseType.easeInSine, "delay", 0.3f));
        Invoke("Hide", 0.7f);
    }


}
