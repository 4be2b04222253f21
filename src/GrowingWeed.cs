/*
 * Makes a weed circle grow while held and shrink back when released, driving the shared touch
 * circle from BaseLevelController. The mouse handlers set _mouseDown, and FixedUpdate applies the
 * size change on each physics step and refreshes Diametr from the renderer's width.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.levelScene.Events;
using Assets.Scripts.levelScene.Controllers;

public class GrowingWeed : WeedCircle
{
    protected float MAX_DIAMETR = 13;
    protected float MIN_DIAMETR = 2;

    protected float DeflatingIndex = 0.03f;
    protected float GrowIndex = 0.03f;
    protected virtual void OnMouseDown()
    {
        // Presses over UI, or while the scene is locked, are ignored.
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
            return;

        if (BaseLevelController.Instance().IsSceneLocked)
        {
            return;
        }
        _mouseDown = true;
        // At or below MIN_DIAMETR, a press shows no touch circle and, in FixedUpdate, does not
        // grow the weed.
        if (Diametr > MIN_DIAMETR)
        {
            BaseLevelController.Instance().TouchCiricle.GetComponent<TouchCircel>().Show(_spriteState, gameObject);
            MoveTouchCircle();
        }
        else {
            HideTouchCircle();
        }
    }

    protected void OnMouseUp()
    {
        _mouseDown = false;
        HideTouchCircle();
    }

    protected void OnMouseEnter()
    {
        _isMouseOver = true;
    }

    protected void OnMouseExit()
    {
        _isMouseOver = false;
        HideTouchCircle();
    }

    protected void FixedUpdate()
    {
        // Sizes are frozen once the level has ended.
        if (BaseLevelController.Instance().LevelEnded) {
            return;
        }
        if (!_mouseDown)
        {
            // When released, the weed shrinks by GrowIndex every third step, but only while
            // Diametr is under MAX_DIAMETR; the default of 0.03 per 3 steps is 0.01 per step.
            DeflatePause++;
            if (DeflatePause >= 3 && Diametr < MAX_DIAMETR)
            {
                DeflatePause = 0;
                ChangeCircleScale(new Vector3(transform.localScale.x - GrowIndex, transform.localScale.y - GrowIndex, transform.localScale.z));
                Diametr = GetComponent<Renderer>().bounds.size.x;
            }
        }
        if (Diametr <= MIN_DIAMETR)
        {
            HideTouchCircle();
        }
        if (_mouseDown)
        {
            if (Diametr <= MIN_DIAMETR)
            {
                return;
            }

            // When held, it grows by DeflatingIndex on each step, for example 0.03 scale per step
            // by default, three times the release shrink rate.
            ChangeCircleScale(new Vector3(transform.localScale.x + DeflatingIndex, transform.localScale.y + DeflatingIndex, transform.localScale.z));

            Diametr = GetComponent<Renderer>().bounds.size.x;

            GrowPause--;
            if (GrowPause <= 0)
            {
                GrowPause = GrowPauseConst;
            }
            MoveTouchCircle();
            // Restarts the shrink countdown, so shrinking resumes on the third step after release.
            DeflatePause = 0;
        }
    }

    protected void SetDecreasingSprite()
    {

    }

    protected void SetSprite()
    {

    }

}
