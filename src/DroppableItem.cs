using UnityEngine;

/// <summary>
/// Something dropped on the scene (a coin, a heart, a pie, a resource) that flies along a curved
/// path to its collect position and goes away when it arrives.
/// </summary>
public class DroppableItem : MonoBehaviour
{
    protected Vector3[] path;
    protected Vector3 rootPosition;
    protected int pointCount = 1;
    protected float pointDeviation = 2;
    protected Vector3 collectPosition;
    protected bool _isCollected;

    public Vector3 CollectPosition
    {
        get { return collectPosition; }
        set { collectPosition = value; }
    }

    protected void Init()
    {
        _isCollected = false;
        rootPosition = transform.position;
    }

    /// <summary>
    /// Flies to the collect position once; later calls do nothing.
    /// </summary>
    public virtual void Collect()
    {
        if (_isCollected)
        {
            return;
        }
        _isCollected = true;

        GenerateRandomPath();
        iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 1f,
                                              "easetype", iTween.EaseType.easeInSine, "oncomplete", "OnTweenComplete",
                                              "onCompleteTarget", gameObject));
    }

    /// <summary>
    /// Path has pointCount + 2 points: current position, pointCount points spread evenly on the way
    /// and moved up to pointDeviation on each axis, then the collect position at the item's z.
    /// </summary>
    protected void GenerateRandomPath()
    {
        rootPosition = transform.position;
        path = new Vector3[pointCount + 2];
        path[0] = rootPosition;
        path[pointCount + 1] = new Vector3(collectPosition.x, collectPosition.y, rootPosition.z);
        for (int i = 1; i < pointCount + 1; ++i)
        {
            var point = Vector3.Lerp(rootPosition, path[pointCount + 1], (float)i / (pointCount + 1));
            path[i] = new Vector3(point.x + Random.Range(-pointDeviation, pointDeviation),
                                  point.y + Random.Range(-pointDeviation, pointDeviation), rootPosition.z);
        }
    }

    public void OnTweenComplete()
    {
        Destroy(gameObject);
    }
}
