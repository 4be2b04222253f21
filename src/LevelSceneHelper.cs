/*
 * Static store of playfield geometry. Init converts the camera's screen corners to world space,
 * subtracts the side walls and the top UI bar, and caches center lines. The getters and random
 * helpers read these values, so Init must run first. The class also loads a reference obstacle for
 * the largest radius and builds resource name lists split by field tier.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class LevelSceneHelper
{
    private static float _wallWidth;

    protected static Vector3 _rightTopWordPos;
    protected static Vector3 _leftBottomWordPos;

    private static float _yCenter;
    private static float _yUpPartCenter;
    private static float _yBottomPartCenter;

    private static float _uiHeight;

    private static float _xCenter;

    public static void Init(Camera camera, GameObject topWall, GameObject levelUIBar)
    {
        _rightTopWordPos = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _leftBottomWordPos = camera.ScreenToWorldPoint(Vector3.zero);

        RectTransform rectTransform = (RectTransform)levelUIBar.transform;

        // Wall thickness is the top wall sprite's height in world units, reused as the margin on
        // the left, right and bottom.
        _wallWidth = topWall.GetComponent<SpriteRenderer>().bounds.size.y;

        // The top limit sits below the UI bar plus half a wall.
        _uiHeight = rectTransform.rect.height + _wallWidth / 2;

        // Example: world y from -5 to 5, a UI bar height of 1 and a wall of 0.4 give _uiHeight
        // 1.2, _yCenter -0.6, _yUpPartCenter 1.6 and _yBottomPartCenter -2.8.
        _yCenter = (_rightTopWordPos.y - _uiHeight + _leftBottomWordPos.y) / 2;

        _xCenter = (_leftBottomWordPos.x + _rightTopWordPos.x) / 2;

        _yUpPartCenter = (_rightTopWordPos.y - _uiHeight + _yCenter) / 2;
        _yBottomPartCenter = (_leftBottomWordPos.y + _yCenter) / 2;
    }

    public static float GetMaxCircleRadius()
    {
        // Loads the reference prefab on every call; the radius is half its sprite width.
        GameObject testObstacke = (GameObject)Resources.Load("Circles/testCircles/MaxObstacle");
        Bounds bounds = testObstacke.GetComponent<SpriteRenderer>().bounds;
        return bounds.size.x / 2;
    }

    public static float GetLeftTopX()
    {
        return _leftBottomWordPos.x + _wallWidth;
    }

    public static float GetLeftTopY()
    {
        return _rightTopWordPos.y - _uiHeight;
    }

    public static float RightBottomX()
    {
        return _rightTopWordPos.x - _wallWidth;
    }

    public static float RightBottomY()
    {
        return _leftBottomWordPos.y + _wallWidth;
    }

    public static float GetRandomX(float radius)
    {
        // Inset by the walls and the radius so a circle placed there fits between the side walls.
        return UnityEngine.Random.Range(_leftBottomWordPos.x + _wallWidth + radius, _rightTopWordPos.x - _wallWidth - radius);
    }

    public static float GetRandomY(float radius)
    {
        // Spans from under the UI bar to above the bottom wall, each end inset by the radius; the
        // top bound is passed first.
        return UnityEngine.Random.Range(_rightTopWordPos.y - _uiHeight - radius, _leftBottomWordPos.y + _wallWidth + radius);
    }

    public static float GetRandomSector1Y(float radius)
    {
        // Sector 1 is the top band, from under the UI bar down to the upper-part center line,
        // inset by the radius.
        return UnityEngine.Random.Range(GetLeftTopY() - radius, _yUpPartCenter + radius);
    }

    public static float GetRandomSector2Y(float radius)
    {
        // Sector 2 lies between the upper-part center and the middle, inset by a wall thickness
        // plus the radius at both ends.
        return UnityEngine.Random.Range(_yUpPartCenter - _wallWidth - radius, _yCenter + _wallWidth + radius);
    }

    public static float GetRandomSector3Y(float radius)
    {
        // Sector 3 mirrors sector 2 below the middle, down to the bottom-part center line.
        return UnityEngine.Random.Range(_yCenter - _wallWidth - radius, _yBottomPartCenter + _wallWidth + radius);
    }

    public static float GetRandomSector4Y(float radius)
    {
        // Sector 4 is the lowest band, from the bottom-part center line down to the bottom wall.
        return UnityEngine.Random.Range(_yBottomPartCenter - radius, _leftBottomWordPos.y + _wallWidth + radius);
    }

    public static float GetRandomSector5Y(float radius)
    {
        // Sectors 5 and 6 split the area into upper and lower halves at the middle line.
        return UnityEngine.Random.Range(GetLeftTopY() - radius, _yCenter + _wallWidth + radius);
    }

    public static float GetRandomSector6Y(float radius)
    {
        return UnityEngine.Random.Range(_yCenter - _wallWidth - radius, _leftBottomWordPos.y + _wallWidth + radius);
    }

    public static Vector3 GetCenter()
    {
        return new Vector3(_xCenter, _yCenter);
    }

    /// <summary>
    /// Splits the total by the field's saved tier, truncating the first shares and giving the
    /// remainder to the last type. Tier 2 with 7 circles gives 5 and 2, and tier 3 with 10 gives 5,
    /// 4 and 1. Any other tier leaves all counts at zero and returns an empty list.
    /// </summary>
    private static List<string> GetResourcesTypesList(int fieldId, int totalCirclesToGrow)
    {
        int selectedLevel = SaveLoadController.GetFieldProgressLevel(fieldId);
        int recourcesType1Count = 0;
        int recourcesType2Count = 0;
        int recourcesType3Count = 0;

        switch (selectedLevel)
        {
            case 1:
                {
                    recourcesType1Count = (totalCirclesToGrow);
                    break;
                }
            case 2:
                {
                    recourcesType1Count = (int)System.Math.Truncate(totalCirclesToGrow / 100f * 80f);
                    recourcesType2Count = totalCirclesToGrow - (recourcesType1Count);
                    break;
                }
            case 3:
                {
                    recourcesType1Count = (int)System.Math.Truncate(totalCirclesToGrow / 100f * 50f);
                    recourcesType2Count = (int)System.Math.Truncate(totalCirclesToGrow / 100f * 40f);
                    recourcesType3Count = totalCirclesToGrow - (recourcesType1Count + recourcesType2Count);
                    break;
                }
        }

        List<string> resourcesTypesList = new List<string>();
        AddResourcesTypesToList(resourcesTypesList, fieldId, recourcesType1Count, 1);
        AddResourcesTypesToList(resourcesTypesList, fieldId, recourcesType2Count, 2);
        AddResourcesTypesToList(resourcesTypesList, fieldId, recourcesType3Count, 3);

        return resourcesTypesList;
    }

    /// <summary>
    /// Appends the name stored for this field and type index once per count; callers add types in
    /// the order 1, 2, 3.
    /// </summary>
    public static void AddResourcesTypesToList(List<string> resourcesTypesList, int fieldId, int recourcesCount, int type)
    {
        for (int i = 0; i < recourcesCount; i++)
        {
            resourcesTypesList.Add(FieldsData.FiledsRecourcesDictionary[fieldId.ToString()][type]);
        }
    }

}
