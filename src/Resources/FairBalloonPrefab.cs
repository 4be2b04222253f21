/*
 * Assembles the balloon object in code under the prefab name FairBalloon: one root holding
 * FairBaloonScript, with three head children and a rod child, and the script's lists filled from
 * Resources.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The balloon that FairBaloons sends up during a fair: three heads (one shown), a rod, the poof it ends in.</summary>
static class FairBalloonPrefab
{
    [Prefab("FairBalloon")]
    static GameObject Build()
    {
        var root = new GameObject("FairBalloon");
        var balloon = root.AddComponent<FairBaloonScript>();
        balloon.BalloonHeads = new List<GameObject>();
        balloon.BalloonHeadsSpriteRenderers = new List<SpriteRenderer>();
        // Heads and their renderers are added in the same order, so index i in BalloonHeads and in
        // BalloonHeadsSpriteRenderers is the same child, showing Fair/BalloonHead plus i.
        for (int i = 0; i < 3; i++)
        {
            var head = new GameObject("Head" + i, typeof(SpriteRenderer));
            head.transform.SetParent(root.transform, false);
            head.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Fair/BalloonHead" + i);
            balloon.BalloonHeads.Add(head);
            balloon.BalloonHeadsSpriteRenderers.Add(head.GetComponent<SpriteRenderer>());
        }
        var rod = new GameObject("Rod", typeof(SpriteRenderer));
        rod.transform.SetParent(root.transform, false);
        // The rod renderer gets no sprite here; its one sprite sits only in BalloonRods.
        balloon.BalloonRod = rod.GetComponent<SpriteRenderer>();
        balloon.BalloonRods = new List<Sprite> { Resources.Load<Sprite>("Fair/BalloonRod") };
        balloon.Colors = new List<string> { "#FF3344", "#42AF20", "#3430FF" };
        balloon.PoofEffect = Resources.Load<GameObject>("poofEffect");
        return root;
    }
}
