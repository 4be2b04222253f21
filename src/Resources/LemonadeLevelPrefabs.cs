/*
 * Builds the lemonade level's objects in code, each method registered by a Prefab attribute under
 * a path. The fruit and tied-fruit bubbles share Bubble, which makes the root with body, collider
 * and balloon, then a Fruit child. The bomb bubble repeats the balloon part but carries a bomb
 * sprite instead of a fruit. Bubbles and fruit reach their effects through Resources.Load on the
 * same paths the effect builders here are registered under. Every effect is a bare object whose
 * sprite is loaded from LemonadeLevel/ plus its name.
 */
using UnityEngine;

/// <summary>The lemonade level's prefabs: the fruit, netted fruit and bomb bubbles that FruitsSpawner releases, and the
/// effects they leave (pop, red cross, burst, splash, juice drop, blast).</summary>
static class LemonadeLevelPrefabs
{
    [Prefab("LemonadeLevel/FruitBubble")]
    static GameObject FruitBubble() { return Bubble<LemonadeFruitBubble, LemonadeFruit>("FruitBubble").gameObject; }

    [Prefab("LemonadeLevel/TiedFruitBubble")]
    static GameObject TiedFruitBubble()
    {
        // The cast holds because Bubble added a TiedLemonadeFruit as the fruit; the net starts on
        // Net1, with Net2 kept as the other sprite.
        var fruit = (TiedLemonadeFruit)Bubble<TiedLemonadeFruitBubble, TiedLemonadeFruit>("TiedFruitBubble").Fruit;
        fruit.NetSprite1 = Art("LemonadeLevel/Net1");
        fruit.NetSprite2 = Art("LemonadeLevel/Net2");
        fruit.NetSpriteRenderer = Sprite(fruit.gameObject, "Net", "LemonadeLevel/Net1");
        fruit.NetSpriteRenderer.transform.localScale = new Vector3(3, 3, 1);
        // The fruit sits on the Fruit child, so its parent is the bubble root that the
        // registration returns.
        return fruit.transform.parent.gameObject;
    }

    [Prefab("LemonadeLevel/BombBubble")]
    static GameObject BombBubble()
    {
        var root = new GameObject("BombBubble");
        // Unlike Bubble, there is no fruit child and no red cross; the Bomb sprite is drawn, but
        // no field keeps it.
        var bomb = root.AddComponent<LemonadeBombBubble>();
        bomb.RigidBody = root.AddComponent<Rigidbody2D>();
        bomb.BaloonCollider = Collider(root);
        bomb.BaloonSpriteRenderer = Sprite(root, "Baloon", "LemonadeLevel/Baloon");
        bomb.BaloonBlick = Sprite(root, "Blick", "LemonadeLevel/BaloonBlick");
        Sprite(root, "Bomb", "LemonadeLevel/Bomb");
        bomb.PopEffect = Resources.Load<GameObject>("LemonadeLevel/BubblePop");
        bomb.BombEffect = Resources.Load<GameObject>("LemonadeLevel/BombBlast");
        return root;
    }

    [Prefab("LemonadeLevel/BubblePop")]
    static GameObject BubblePop() { return Effect("BubblePop").AddComponent<LemonadeBaloonPoofEffect>().gameObject; }

    [Prefab("LemonadeLevel/RedCross")]
    static GameObject RedCross() { return Effect("RedCross").AddComponent<LemonadeBaloonPoofEffect>().gameObject; }

    [Prefab("LemonadeLevel/FruitBurst")]
    static GameObject FruitBurst() { return Effect("FruitBurst", typeof(ParticleSystem), typeof(LemonadeFruitExplosion)); }

    [Prefab("LemonadeLevel/Splash")]
    static GameObject Splash() { return Effect("Splash"); }

    [Prefab("LemonadeLevel/BombBlast")]
    static GameObject BombBlast() { return Effect("BombBlast"); }

    [Prefab("LemonadeLevel/JuiceDrop")]
    static GameObject JuiceDrop() { return Effect("JuiceDrop", typeof(JuiceDropScript)); }

    /// <summary>A bubble: body, collider, balloon and its shine, and the fruit inside with its sprite and spiky circle.</summary>
    static TBubble Bubble<TBubble, TFruit>(string name) where TBubble : LemonadeFruitBubble where TFruit : LemonadeFruit
    {
        var root = new GameObject(name);
        var bubble = root.AddComponent<TBubble>();
        bubble.RigidBody = root.AddComponent<Rigidbody2D>();
        bubble.BaloonCollider = Collider(root);
        bubble.BaloonSpriteRenderer = Sprite(root, "Baloon", "LemonadeLevel/Baloon");
        bubble.BaloonBlick = Sprite(root, "Blick", "LemonadeLevel/BaloonBlick");
        bubble.PopEffect = Resources.Load<GameObject>("LemonadeLevel/BubblePop");
        bubble.RedCross = Resources.Load<GameObject>("LemonadeLevel/RedCross");

        // SetParent with false keeps the child's identity local transform, so the fruit sits at
        // the bubble's centre.
        var fruitObject = new GameObject("Fruit");
        fruitObject.transform.SetParent(root.transform, false);
        var fruit = fruitObject.AddComponent<TFruit>();
        fruit.FruitSpriteRenderer = Sprite(fruitObject, "FruitSprite", "LemonadeLevel/Sprout");
        fruit.CircleSpriteRenderer = Sprite(fruitObject, "Circle", "LemonadeLevel/SproutSpikes");
        fruit.LeafSprite = Art("LemonadeLevel/Leaf");
        fruit.LeafSpikes = Art("LemonadeLevel/LeafSpikes");
        fruit.FruitSpikes = Art("LemonadeLevel/FruitSpikes");
        fruit.Splash = Resources.Load<GameObject>("LemonadeLevel/Splash");
        fruit.Burst = Resources.Load<GameObject>("LemonadeLevel/FruitBurst");
        fruit.JuiceDrop = Resources.Load<GameObject>("LemonadeLevel/JuiceDrop");
        bubble.Fruit = fruit;
        return bubble;
    }

    /// <summary>The touch area: a little wider than the balloon, so a swipe near its edge still counts.</summary>
    static CircleCollider2D Collider(GameObject root)
    {
        var collider = root.AddComponent<CircleCollider2D>();
        collider.radius = 0.75f;
        return collider;
    }

    static GameObject Effect(string name, params System.Type[] components)
    {
        // The constructor adds every listed component; with none, the effect is only a sprite,
        // e.g. Splash loads LemonadeLevel/Splash.
        var root = new GameObject(name, components);
        root.AddComponent<SpriteRenderer>().sprite = Art("LemonadeLevel/" + name);
        return root;
    }

    /// <summary>
    /// Internal so the slices level's prefab can reuse it; a null art leaves the sprite empty for
    /// the caller to fill, as SliceFruitBaloon.Init does for its sign and fruit.
    /// </summary>
    internal static SpriteRenderer Sprite(GameObject parent, string name, string art = null)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        var r = child.AddComponent<SpriteRenderer>();
        if (art != null) r.sprite = Art(art);
        return r;
    }

    static Sprite Art(string path) { return Resources.Load<Sprite>(path); }
}
