using UnityEngine;

/// <summary>
/// Static geometry of the lemonade and slices levels in world units, from the level camera and the
/// top wall. Init must run before any getter is used, or every value stays zero.
/// </summary>
public static class SecondLevelSceneHelper
{
    private static float _wallWidth;

    private static Vector3 _rightTopWordPos;
    private static Vector3 _leftBottomWordPos;

    public static void Init(Camera camera, GameObject topWall)
    {
        _rightTopWordPos = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _leftBottomWordPos = camera.ScreenToWorldPoint(Vector3.zero);

        // Every wall is as thick as the top wall's sprite is high.
        _wallWidth = topWall.GetComponent<SpriteRenderer>().bounds.size.y;
    }

    public static float GetLeftTopX()
    {
        return _leftBottomWordPos.x + _wallWidth;
    }

    public static float GetLeftTopY()
    {
        return _rightTopWordPos.y - _wallWidth;
    }

    public static float RightBottomX()
    {
        return _rightTopWordPos.x - _wallWidth;
    }

    public static float RightBottomY()
    {
        return _leftBottomWordPos.y + _wallWidth;
    }

    public static Vector3 GetCenter()
    {
        return new Vector3((_leftBottomWordPos.x + _rightTopWordPos.x) / 2, (_leftBottomWordPos.y + _rightTopWordPos.y) / 2);
    }
}
