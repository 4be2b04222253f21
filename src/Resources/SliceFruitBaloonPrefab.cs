using UnityEngine;

/// <summary>The slices level's fruit in a balloon that SlicesLevelSpawner spawns: balloon, sign and fruit sprites.</summary>
static class SliceFruitBaloonPrefab
{
    [Prefab("SliceFruitBaloon")]
    static GameObject Build()
    {
        var root = new GameObject("SliceFruitBaloon");
        var fruit = root.AddComponent<SliceFruitBaloon>();
        fruit.BaloonSpriteRenderer = LemonadeLevelPrefabs.Sprite(root, "Baloon", "SlicesLevel/Baloon");
        fruit.SignSpriteRenderer = LemonadeLevelPrefabs.Sprite(root, "Sign");
        fruit.FruitSpriteRenderer = LemonadeLevelPrefabs.Sprite(root, "Fruit");
        return root;
    }
}
