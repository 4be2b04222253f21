/*
 * Controls the two leg sprites of a figure. Init caches each leg's SpriteRenderer and Animator
 * once and leaves the animators off. Pause and Resume switch both animators together, and
 * SetZOrder puts both legs on one sorting order. SetCustomerSkin tints, scales and places both
 * legs for a numbered skin. SetZOrder does nothing before Init, and SetCustomerSkin reads the
 * renderers that Init caches, so Init must run first, as ManScript.SetManSprite does before it
 * picks a skin.
 */
using DTO;
using UnityEngine;

public class LegsController : MonoBehaviour {

    /// <summary>
    /// Each leg object has to carry both a SpriteRenderer and an Animator, since Init fetches one
    /// of each from it.
    /// </summary>
    public GameObject LeftLeg;
    public GameObject RightLeg;
    private SpriteRenderer _leftLegSpriteRenderer;
    private SpriteRenderer _rightLegSpriteRenderer;

    private Animator _rightLegAnimator;
    private Animator _leftAnimator;

    /// <summary>
    /// Lets repeated Init calls, one per SetManSprite, return at once instead of refetching the
    /// components and pausing the legs again.
    /// </summary>
    private bool _isInited = false;

    public void Init() {
        if (_isInited) return;
        _leftLegSpriteRenderer = LeftLeg.GetComponent<SpriteRenderer>();
        _rightLegSpriteRenderer = RightLeg.GetComponent<SpriteRenderer>();

        _rightLegAnimator = RightLeg.GetComponent<Animator>();
        _leftAnimator = LeftLeg.GetComponent<Animator>();

        // The animators are switched on and then straight off through Pause, so after Init both
        // are off whatever state the prefab had them in.
        _leftAnimator.enabled = _rightLegAnimator.enabled = true;
        Pause();
        _isInited = true;
    }

    /// <summary>
    /// Both legs share one order, which ManScript.SetSortingOrder sets together with the body
    /// sprite's order.
    /// </summary>
    public void SetZOrder(int order) {
        if (!_isInited) return;
        _leftLegSpriteRenderer.sortingOrder = _rightLegSpriteRenderer.sortingOrder = order;
    }

    /// <summary>
    /// Both animators must exist, so before Init this and Resume do nothing; disabling an Animator
    /// leaves the leg on its current pose.
    /// </summary>
    public void Pause() {
        if (_rightLegAnimator && _leftAnimator) {
            _rightLegAnimator.enabled = _leftAnimator.enabled = false;
        }
    }

    public void Resume() {
        if (_rightLegAnimator && _leftAnimator) {
            _rightLegAnimator.enabled = _leftAnimator.enabled = true;
        }
    }

    /// <summary>
    /// Each case sets, for each leg, a Color32 tint (channels 0–255, alpha 255), a local scale and
    /// a local position. Numbers outside 1 to 12 match no case and leave the legs unchanged. A skin
    /// drawn in ManScript lies between 1 and GetMaxSkinIndex, which returns at most 12, so it
    /// always hits a case.
    /// </summary>
    public void SetCustomerSkin(int skinNumber) {
        switch (skinNumber) {
            case 1:
                _leftLegSpriteRenderer.color = new Color32(218, 76, 7, 255);
                _rightLegSpriteRenderer.color = new Color32(199, 113, 29, 255);
                LeftLeg.transform.localScale =  new Vector3(1.02f, 0.6f, 1f);
                RightLeg.transform.localScale = new Vector3(1.1f, 0.8f, 1f);
                // In every skin the left leg's local z is 0.2 and the right leg's is 0.1, so their
                // depth order never changes between skins.
                LeftLeg.transform.localPosition = new Vector3(-0.19f, -0.847f, 0.2f);
                RightLeg.transform.localPosition = new Vector3(0.125f, -0.869f, 0.1f);
                break;

            case 2:
                _leftLegSpriteRenderer.color = new Color32(249, 159, 93, 255);
                LeftLeg.transform.localScale = new Vector3(0.87f, 0.6f, 1f);
                LeftLeg.transform.localPosition = new Vector3(-0.086f, -0.839f, 0.2f);

                _rightLegSpriteRenderer.color = new Color32(251, 192, 135, 255);
                RightLeg.transform.localScale = new Vector3(1f, 0.87f, 1f);
                RightLeg.transform.localPosition = new Vector3(0.085f, -0.788f, 0.1f);
                break;

            case 3:
                _leftLegSpriteRenderer.color = new Color32(129, 10, 32, 255);
                // A y scale of 1 keeps the sprite's own height; most skins stay near it, while
                // skins 1 and 2 squash the left leg to 0.6.
                LeftLeg.transform.localScale = new Vector3(0.88f, 1, 1f);
                LeftLeg.transform.localPosition = new Vector3(-0.158f, -0.742f, 0.2f);

                _rightLegSpriteRenderer.color = new Color32(190, 26, 9, 255);
                RightLeg.transform.localScale = new Vector3(0.88f, 1, 1f);
                RightLeg.transform.localPosition = new Vector3(0.068f, -0.855f, 0.1f);
                break;

            case 4:
                _leftLegSpriteRenderer.color = new Color32(122, 11, 89, 255);
                LeftLeg.transform.localScale = new Vector3(1.24f, 0.97f, 1f);
                LeftLeg.transform.localPosition = new Vector3(-0.164f, -0.74f, 0.2f);
                
                _rightLegSpriteRenderer.color = new Color32(158, 26, 93, 255);
                RightLeg.transform.localScale = new Vector3(1.33f, 1, 1f);
                RightLeg.transform.localPosition = new Vector3(0.102f, -0.834f, 0.1f);
                break;

            case 5:
                // Skins 5, 6 and 10 share this left-leg tint, and 5 and 6 also share the right
                // tint; they differ only in scale and position.
                _leftLegSpriteRenderer.color = new Color32(0, 0, 0, 255);
                LeftLeg.transform.localScale = new Vector3(0.755f, 1, 1f);
                LeftLeg.transform.localPosition = new Vector3(-0.16f, -0.738f, 0.2f);
               
                _rightLegSpriteRenderer.color = new Color32(40, 35, 35, 255);
                RightLeg.transform.localScale = new Vector3(0.755f, 1, 1f);
                RightLeg.transform.localPosition = new Vector3(0.003f, -0.842f, 0.1f);
                break;

            case 6:
                _leftLegSpriteRenderer.color = new Color32(0, 0, 0, 255);
                LeftLeg.transform.localScale = new Vector3(1.15f, 0.97f, 1f);
                LeftLeg.transform.localPosition = new Vector3(-0.165f, -0.772f, 0.2f);

                _rightLegSpriteRenderer.color = new Color32(40, 35, 35, 255);
                RightLeg.transform.localScale = new Vector3(1.23f, 1, 1f);
                RightLeg.transform.localPosition = new Vector3(0.124f, -0.856f, 0.1f);
                break;

            case 7:
                _leftLegSpriteRenderer.color = new Color32(148, 80, 0, 255);
                LeftLeg.transform.localPosition = new Vector3(-0.16f, -0.782f, 0.2f);
                LeftLeg.transform.localScale = new Vector3(1.05f, 0.97f, 1f);

                _rightLegSpriteRenderer.color = new Color32(207, 112, 0, 255);
                RightLeg.transform.localPosition = new Vector3(0.016f, -0.866f, 0.1f);
                RightLeg.transform.localScale = new Vector3(1.13f, 1, 1f);
                break;

            case 8:
                _leftLegSpriteRenderer.color = new Color32(7, 33, 90, 255);
                LeftLeg.transform.localPosition = new Vector3(-0.15f, -0.828f, 0.2f);
                LeftLeg.transform.localScale = new Vector3(0.9f, 1.02f, 1f);

                _rightLegSpriteRenderer.color = new Color32(11, 55, 154, 255);
                RightLeg.transform.localPosition = new Vector3(0.028f, -0.92f, 0.1f);
                RightLeg.transform.localScale = new Vector3(0.94f, 1, 1f);
                break;
            case 9:
                _leftLegSpriteRenderer.color = new Color32(25, 3, 1, 255);
                LeftLeg.transform.localPosition = new Vector3(-0.18f, -0.81f, 0.2f);
                LeftLeg.transform.localScale = new Vector3(1.03f, 1.02f, 1f);
               
                _rightLegSpriteRenderer.color = new Color32(42, 3, 0, 255);
                RightLeg.transform.localPosition = new Vector3(0.015f, -0.916f, 0.1f);
                RightLeg.transform.localScale = new Vector3(1.06f, 1.02f, 1f);
                break;
            case 10 :
                _leftLegSpriteRenderer.color = new Color32(0, 0, 0, 255);
                // Skins 8 and 10 place and scale the left leg identically and give the right leg
                // the same scale; only the tints and the right leg's x differ.
                LeftLeg.transform.localPosition = new Vector3(-0.15f, -0.828f, 0.2f);
                LeftLeg.transform.localScale = new Vector3(0.9f, 1.02f, 1f);
               
                _rightLegSpriteRenderer.color = new Color32(30, 28, 28, 255);
                RightLeg.transform.localPosition = new Vector3(-0.015f, -0.92f, 0.1f);
                RightLeg.transform.localScale = new Vector3(0.94f, 1, 1f);
                break;
            case 11:
                _leftLegSpriteRenderer.color =  new Color32(104, 0 , 0, 255);
                LeftLeg.transform.localPosition = new Vector3(-0.119f, -0.66f, 0.2f);
                LeftLeg.transform.localScale = new Vector3(1.2f, 1.02f, 1f);
               
                _rightLegSpriteRenderer.color =  new Color32(164, 0, 0, 255);
                RightLeg.transform.localPosition = new Vector3(0.126f, -0.812f, 0.1f);
                RightLeg.transform.localScale = new Vector3(1.23f, 0.94f, 1f);
                break;
            case 12:
                _leftLegSpriteRenderer.color = new Color32(16, 3, 0, 255);
                LeftLeg.transform.localPosition = new Vector3(-0.111f, -0.64f, 0.2f);
                LeftLeg.transform.localScale = new Vector3(1.05f, 1.02f, 1f);

                _rightLegSpriteRenderer.color = new Color32(42, 8, 0, 255);
                RightLeg.transform.localPosition = new Vector3(0.098f, -0.78f, 0.1f);
                RightLeg.transform.localScale = new Vector3(1.04f, 0.99f, 1f);
                break;
        }
    }
}
