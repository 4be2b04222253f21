/*
 * Logs each 2D collision as an error naming both objects, plus a message whose context is the
 * other object.
 */
using UnityEngine;

public class TestCircle : MonoBehaviour
{
    protected void OnCollisionEnter2D(Collision2D col)
    {
        Debug.LogError("!!!!!Collision " + gameObject.name + " - " + col.gameObject.name);
        Debug.Log("click me", col.gameObject);
    }
}
