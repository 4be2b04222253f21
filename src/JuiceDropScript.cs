using UnityEngine;

/// <summary>
/// A drop of juice from a sliced fruit. It flies along a bent path to CollectPosition, the glass
/// being filled, and goes away when it arrives.
/// </summary>
public class JuiceDropScript : MonoBehaviour
{
    public Vector3 CollectPosition;

    public void Collect()
    {
        // One random point between the drop and the glass bends the flight, so the drops spread.
        Vector3 middle = (transform.position + CollectPosition) / 2 + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f));
        iTween.MoveTo(gameObject, iTween.Hash("path", new[] { transform.position, middle, CollectPosition },
            "time", Random.Range(0.6f, 1f), "easetype", iTween.EaseType.easeInSine,
            "oncomplete", "OnTweenComplete", "onCompleteTarget", gameObject));
    }

    private void OnTweenComplete()
    {
        Destroy(gameObject);
    }
}
