using UnityEngine;

/// <summary>What the stove, customers and trucks drop: the flying pie or resource, the reward coin and heart.</summary>
static class DeliveryPrefabs
{
    [Prefab("DropResource")]
    static GameObject DropResource()
    {
        var root = new GameObject("DropResource", typeof(SpriteRenderer));
        root.AddComponent<DropResource>();
        return root;
    }

    /// <summary>Tagged "RewardCoin": the scene collects every such coin at once and on closing.</summary>
    [Prefab("CoinReward")]
    static GameObject CoinReward()
    {
        var root = new GameObject("CoinReward", typeof(CircleCollider2D)) { tag = "RewardCoin" };
        var coin = root.AddComponent<CoinReward>();
        coin.FlickEffect = new GameObject("FlickEffect");
        coin.FlickEffect.transform.SetParent(root.transform, false);
        coin.Icon = LemonadeLevelPrefabs.Sprite(root, "Icon", "Icons/coin");
        coin.CoinIcon = coin.Icon.sprite;
        coin.BuxIcon = Resources.Load<Sprite>("Icons/bux");
        coin.DummyBurstCoin = Resources.Load<GameObject>("DummyBurstCoin");
        return root;
    }

    [Prefab("DummyBurstCoin")]
    static GameObject DummyBurstCoin()
    {
        var root = new GameObject("DummyBurstCoin");
        root.AddComponent<DroppableItem>();
        LemonadeLevelPrefabs.Sprite(root, "Icon", "Icons/coin");
        return root;
    }

    [Prefab("HeartReward")]
    static GameObject HeartReward()
    {
        var root = new GameObject("HeartReward");
        root.AddComponent<HeartReward>();
        LemonadeLevelPrefabs.Sprite(root, "Icon", "Icons/heart");
        return root;
    }
}
