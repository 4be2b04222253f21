/*
 * Keeps an effect pinned to a Circle object in LateUpdate, after Update calls, and sizes it from
 * the circle's scale according to CircleScript.SpriteState. Once the circle's game object compares
 * equal to null, the effect destroys itself.
 */
using Assets.Scripts.levelScene.Controllers;
using UnityEngine;

public class FireEffect : MonoBehaviour
{
    public GameObject Circle;
    private CircleMoveScript _circleMoveScript;
    private CircleScript _circleScript;
    // Use this for initialization
    void Start()
    {
        // Both components are cached once; Scale reads SpriteState from the cached CircleScript.
        _circleMoveScript = Circle.GetComponent<CircleMoveScript>();
        _circleScript = Circle.GetComponent<CircleScript>();
        Invoke("SetOnFire", 3);
    }

    void SetOnFire()
    {
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Circle.gameObject == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.position = Circle.transform.position;
        Scale();
    }

    /// <summary>
    /// Example for circle scale 2: Smallest gives 1.2, Middle 1.7 and Strongest 1.9; any other
    /// state leaves the scale as it was.
    /// </summary>
    void Scale()
    {
        int state = _circleScript.SpriteState;
        if (state == (int)FruitiStates.Smallest)
        {
            gameObject.transform.localScale = new Vector3(Circle.transform.localScale.x*0.6f, Circle.transform.localScale.y*0.6f);
        }
        if (state == (int)FruitiStates.Middle)
        {
            gameObject.transform.localScale = new Vector3(Circle.transform.localScale.x - 0.3f, Circle.transform.localScale.y - 0.3f);
        }

        if (state == (int)FruitiStates.Strongest)
        {
            gameObject.transform.localScale = new Vector3(Circle.transform.localScale.x - 0.1f, Circle.transform.localScale.y - 0.1f);
        }
    }
}
