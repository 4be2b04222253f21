/*
 * Destroys its own game object 0.15 seconds after Start, so a short pop effect removes itself.
 */
using UnityEngine;
using System.Collections;

public class LemonadeBaloonPoofEffect : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(DestroyOnAnimationEnd());
    }

    private IEnumerator DestroyOnAnimationEnd()
    {
        yield return new WaitForSeconds(0.15f);
        Destroy(gameObject);
    }

}
