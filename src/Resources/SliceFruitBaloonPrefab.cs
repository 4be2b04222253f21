using UnityEngine;

/// <summary>The slices level's fruit in a balloon that SlicesLevelSpawner spawns: balloon, sign and fruit sprites.</summary>
static class SliceFruitBaloonPrefab
{
    [Prefab("SliceFruitBaloon")]
    static GameObject Build()
    {
        var root = new GameObject("SliceFruitBaloon");
        var fruit = root.AddComponent<SliceFruitBaloon>();
        fruit.BaloonSpriteRenderer = Sprite(root, "Baloon", "SlicesLevel/Baloon");
        fruit.SignSpriteRenderer = Sprite(root, "Sign", null);
        fruit.FruitSpriteRenderer = Sprite(root, "Fruit", null);
        return root;
    }

    static SpriteRenderer Sprite(GameObject parent, string name, string art)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        var r = child.AddComponent<SpriteRenderer>();
        if (art != null) r.sprite = Resources.Load<Sprite>(art);
        return r;
    }
}
