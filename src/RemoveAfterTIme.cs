/*
 * Destroys its GameObject half a second after it starts, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class RemoveAfterTIme : MonoBehaviour
{

    void Start()
    {
        StartCoroutine(DestroyOnAnimationEnd());
    }

    private IEnumerator DestroyOnAnimationEnd()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
