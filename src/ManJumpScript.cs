using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Makes a customer's body sprite jump on the spot a number of times, then calls back.
/// </summary>
public class ManJumpScript : MonoBehaviour
{
    public float JumpHeight = 0.3f;
    public float JumpTime = 0.3f;

    public void StarJump(int count, Action onDone)
    {
        StopAllCoroutines();
        StartCoroutine(Jumping(count, onDone));
    }

    /// <summary>
    /// Each jump goes up JumpHeight and back to the height the sprite had at the start.
    /// </summary>
    IEnumerator Jumping(int count, Action onDone)
    {
        var groundY = transform.localPosition.y;
        for (var i = 0; i < count; i++)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", groundY + JumpHeight, "time", JumpTime / 2, "islocal", true));
            yield return new WaitForSeconds(JumpTime / 2);
            iTween.MoveTo(gameObject, iTween.Hash("y", groundY, "time", JumpTime / 2, "islocal", true));
            yield return new WaitForSeconds(JumpTime / 2);
        }
        if (onDone != null)
        {
            onDone();
        }
    }
}
