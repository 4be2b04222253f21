using UnityEngine;
using UnityEngine.UI;

/// <summary>The home scene's short effects: the floating "+n" / "- n" labels, the puffs and the customers' emotions.</summary>
static class HomeEffectPrefabs
{
    /// <summary>A label that pops up, rises and goes away (CollectedValueTextEffect), with an icon sprite.</summary>
    static GameObject Label(string name, string icon)
    {
        var root = new GameObject(name);
        root.AddComponent<CollectedValueTextEffect>();
        Child<SpriteRenderer>(root, "Icon").sprite = icon == null ? null : Resources.Load<Sprite>(icon);
        Child<Text>(root, "Text");
        return root;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child.AddComponent<T>();
    }

    [Prefab("CollectedValue")] static GameObject CollectedValue() { return Label("CollectedValue", "Icons/coin"); }
    [Prefab("SpendCoinEffect")] static GameObject SpendCoin() { return Label("SpendCoinEffect", "Icons/coin"); }
    [Prefab("SpendBuxEffect")] static GameObject SpendBux() { return Label("SpendBuxEffect", "Icons/bux"); }
    [Prefab("SunAddEffect")] static GameObject SunAdd() { return Label("SunAddEffect", "Icons/sun"); }
    [Prefab("ResourcesAddEffect")] static GameObject ResourcesAdd() { return Label("ResourcesAddEffect", null); }
    [Prefab("PieAddEffect")] static GameObject PieAdd() { return Label("PieAddEffect", null); }

    /// <summary>A cloud puff that goes away when its animation ends.</summary>
    [Prefab("CloudEffect")]
    [Prefab("CloudEffectPie")]
    static GameObject Cloud()
    {
        var root = new GameObject("CloudEffect");
        root.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Effects/cloud");
        root.AddComponent<RemoveAfterTIme>();
        return root;
    }

    [Prefab("poofEffect")]
    static GameObject Poof()
    {
        var root = new GameObject("poofEffect");
        var renderer = root.AddComponent<SpriteRenderer>();
        renderer.sprite = Resources.Load<Sprite>("Effects/poof");
        root.AddComponent<PoofEffect>().Renderer = renderer;
        return root;
    }

    /// <summary>A customer's word over his head.</summary>
    [Prefab("ManEmotion")]
    static GameObject ManEmotion()
    {
        var root = new GameObject("ManEmotion");
        root.AddComponent<ManEmotionEffect>();
        Child<Text>(root, "Text");
        return root;
    }

    /// <summary>A customer's face over his head; the code picks the "Emotion" image.</summary>
    [Prefab("ManImageEmotion")]
    static GameObject ManImageEmotion()
    {
        var root = new GameObject("ManImageEmotion");
        root.AddComponent<ManEmotionEffect>();
        Child<Image>(root, "Emotion");
        return root;
    }
}
