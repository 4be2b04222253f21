/*
 * Runs the top bar that shows one icon per resource the level asks for. LevelStart sizes the bar
 * to the camera's visible world width and slides it in from above. Init then shows one slot per
 * requested resource. The win and lost setters mark the first unmarked slot of a type, so repeated
 * types fill their slots in list order, and a type with no free slot changes nothing.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.levelScene.Events;
using UnityEngine;
using UnityEngine.UI;

public class LevelUIBar : MonoBehaviour
{
    public GameObject Container;
    public List<GameObject> ResourcesList;

    private float _textScaleSize = 0.003f;
    private float _textScaleTime = .1f;

    /// <summary>
    /// The width comes from the camera's world-space corners. The bar starts with its centre half
    /// its own height above the top edge, hidden, and tweens for 0.3 s until its top edge meets the
    /// screen top.
    /// </summary>
    public void LevelStart()
    {
        Vector3 topRightCorner = BaseLevelController.Instance().Camera.ScreenToWorldPoint(
            new Vector3(Screen.width, Screen.height));
        Vector3 bottomLeftCorner = BaseLevelController.Instance().Camera.ScreenToWorldPoint(Vector3.zero);
        float width = topRightCorner.x - bottomLeftCorner.x;
        RectTransform rt = (RectTransform) Container.transform;
        rt.sizeDelta = new Vector2(width, rt.rect.height);
        transform.position = new Vector3(bottomLeftCorner.x + width / 2, topRightCorner.y + rt.rect.height / 2, transform.position.z);

        iTween.MoveTo(gameObject,
            iTween.Hash("y", topRightCorner.y - rt.rect.height / 2, "time", .3f, "easetype",
                iTween.EaseType.linear));
    }

    public void Init(List<string> circlesToGrowList, int attempsCount)
    {
        // Hides every slot first so slots left over from a longer earlier list do not stay
        // visible.
        foreach (var resource in ResourcesList)
        {
            resource.SetActive(false);
        }

        // circlesToGrowList must not have more entries than ResourcesList.
        for (int i = 0; i < circlesToGrowList.Count; i++)
        {
            GameObject res = ResourcesList[i];
            res.SetActive(true);
            res.GetComponent<UIResource>().SetSprite(circlesToGrowList[i]);
        }
    }

    public void SetResourceAsWin(string type)
    {
        setResource(type, false, true);
    }

    public void SetResourceLost(string type)
    {
        setResource(type, true, false);
    }

    private void setResource(string type, Boolean isLost, Boolean isWin)
    {
        for (int i = 0; i < ResourcesList.Count; i++)
        {
            UIResource res = ResourcesList[i].GetComponent<UIResource>();
            if (res.ResourceType == type && !res.isSet)
            {
                res.Set(isLost, isWin);
                break;
            }
        }
    }

    /// <summary>
    /// Set(false, false) clears both flags so isSet turns false again, but leaves the images as
    /// they were.
    /// </summary>
    void resetResources()
    {
        for (int i = 0; i < ResourcesList.Count; i++)
        {
            UIResource res = ResourcesList[i].GetComponent<UIResource>();
            if (res)
            {
                res.Set(false, false);
            }
        }
    }
}
