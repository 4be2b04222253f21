/*
 * Pops a label from a tenth of its size up to its original scale while it drifts two units up, or
 * down when Direction is negative. It destroys itself when the scale tween completes.
 */
using UnityEngine;

public class CollectedValueTextEffect : MonoBehaviour {

    public float EffectTime = 1.0f;
    public float Direction = 1;

    private Vector3 _originalScale;

    public void OnEnable()
    {
        // Stored before shrinking, so the tween grows back to the prefab's own scale.
        _originalScale = transform.localScale;
        transform.localScale = new Vector3(0.1f, 0.1f);
        iTween.ScaleTo(gameObject, iTween.Hash("x", _originalScale.x, "y", _originalScale.y, "time", EffectTime, "oncomplete", "DestroyText", "onCompleteTarget", gameObject ));
        iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 2 * Direction, "time", EffectTime));
    }

    void MoveToGuiLayer()
    {
        // Maps the position through screen space from the scene camera to the GUI camera, then
        // puts the object on layer 5, Unity's built-in UI layer.
        var screenSpace = HomeSceneController.Instance().Camera.ScreenCamera.WorldToScreenPoint(transform.position);
        var worldSpace = HomeSceneController.Instance().GuiCamera.ScreenCamera.ScreenToWorldPoint(screenSpace);
        transform.position = worldSpace;
        gameObject.layer = 5;
    }

    void DestroyText()
    {
        Object.Destroy(gameObject);
    }
}
