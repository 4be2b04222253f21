using UnityEngine;
using System.Collections;

/// <summary>
/// Top-left bar holding three glasses. It slides in when a glass gets juice and slides back off
/// screen 2.5 s later.
/// </summary>
public class LemonadesLevelBar : MonoBehaviour
{
    private float _height;
    private float _width;
    private Vector3 _rightTopWordPos;
    private Vector3 _leftBottomWordPos;
    private Vector3 _shownPosition;
    private Vector3 _hiddenPosition;
    public LemonadeGlassInBar Glass1;
    public LemonadeGlassInBar Glass2;
    public LemonadeGlassInBar Glass3;

    public Vector3 Position
    {
        get { return _shownPosition; }
    }

    void Awake()
    {
        RectTransform rt = (RectTransform) transform;
        _height = rt.rect.height;
        _width = rt.rect.width;
    }

    /// <summary>
    /// Parks the bar one width past the left edge and empties the glasses.
    /// </summary>
    public void LevelStart(Camera camera)
    {
        _rightTopWordPos = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _leftBottomWordPos = camera.ScreenToWorldPoint(Vector3.zero);

        _shownPosition = new Vector3(_leftBottomWordPos.x + _width / 2, _rightTopWordPos.y - _height / 2);
        _hiddenPosition = new Vector3(_leftBottomWordPos.x - _width / 2, _rightTopWordPos.y - _height / 2);

        transform.position = _hiddenPosition;

        Glass1.LevelEnd();
        Glass2.LevelEnd();
        Glass3.LevelEnd();
    }

    public void Show(int glassId, int state)
    {
        // A pending Hide is cancelled, so quick slices keep the bar out until 2.5 s after the last.
        CancelInvoke();
        iTween.MoveTo(gameObject, iTween.Hash("x", _shownPosition.x, "time", 0.3f, "easetype", iTween.EaseType.linear));
        switch (glassId)
        {
            case 1: Glass1.JuiceRecieved(state); break;
            case 2: Glass2.JuiceRecieved(state); break;
            case 3: Glass3.JuiceRecieved(state); break;
        }
        Invoke("Hide", 2.5f);
    }

    private void Hide()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", _hiddenPosition.x, "time", 0.3f, "easetype", iTween.EaseType.linear));
    }

    public Vector3 GetGlassPosition(int glassId)
    {
        switch (glassId)
        {
            case 1: return Glass1.transform.position;
            case 2: return Glass2.transform.position;
            case 3: return Glass3.transform.position;
            // An unknown glass id returns the origin.
            default: return new Vector3();
        }
    }
}
