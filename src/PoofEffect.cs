/*
 * Short-lived visual effect: on start it tints its renderer's material with one of eight fixed
 * colors and destroys its own GameObject 0.15 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoofEffect : MonoBehaviour
{

    public SpriteRenderer Renderer;
    Color[] colorChoices = {
    new Color (255f / 255f, 3f / 255f, 68f / 255f),
    new Color (255f / 255f, 24f / 255f, 197f / 255f),
    new Color (66f / 255f, 175f / 255f, 32f / 255f),
    new Color (52f / 255f, 48f / 255f, 255f / 255f),
    new Color (46f / 255f, 197f / 255f, 255f / 255f),
    new Color (255f / 255f, 114f / 255f, 0f / 255f),
    new Color (115f / 255f, 92f / 255f, 198f / 255f),
    new Color (255f / 255f, 63f / 255f, 73f / 255f)};
    void Start()
    {
        // Integer Range excludes its upper bound, so indices 0–7 cover the whole table.
        Renderer.material.color = colorChoices[UnityEngine.Random.Range(0, 8)];

        StartCoroutine(DestroyOnAnimationEnd());
    }

    IEnumerator DestroyOnAnimationEnd()
    {
        yield return new WaitForSeconds(0.15f);
        Destroy(this.gameObject);
    }
}
