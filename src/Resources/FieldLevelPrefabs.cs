using UnityEngine;
using UnityEngine.UI;

/// <summary>The field level's prefabs: the circles, the test circles whose sizes measure free cells, the obstacles,
/// and the drops and floating texts of the level and its result popup.</summary>
static class FieldLevelPrefabs
{
    /// <summary>A circle: a renderer (its width is the diameter), a tap collider (the trigger) and a collide one, a body
    /// when it moves, and the resource sprite and borders CircleScript switches. Weeds are tagged Spikes.</summary>
    static GameObject Circle<T>(string name, bool weed = false, bool body = true) where T : CircleScript
    {
        var root = new GameObject(name, typeof(SpriteRenderer));
        if (weed) root.tag = "Spikes";
        if (body) root.AddComponent<Rigidbody2D>().gravityScale = 0;
        root.AddComponent<CircleCollider2D>().isTrigger = true;
        root.AddComponent<CircleCollider2D>();
        var c = root.AddComponent<T>();
        c.ResourceSprite = LemonadeLevelPrefabs.Sprite(root, "ResourceSprite").gameObject;
        c.NormalBorder = LemonadeLevelPrefabs.Sprite(root, "NormalBorder");
        c.SpikesBorder = LemonadeLevelPrefabs.Sprite(root, "SpikesBorder");
        c.SpikesEffect = LemonadeLevelPrefabs.Sprite(root, "SpikesEffect");
        c.NormalBorder.gameObject.SetActive(!weed);
        c.SpikesBorder.gameObject.SetActive(weed);
        var art = "CircleSpritesHiRes/";
        c.SeedSprite = Resources.Load<Sprite>(art + "Seed");
        c.LeafSprite = Resources.Load<Sprite>(art + "Leaf");
        c.Flour1Sprite = Resources.Load<Sprite>(art + "Flour1");
        c.Flour2Sprite = Resources.Load<Sprite>(art + "Flour2");
        c.Normal0 = Resources.Load<Sprite>(art + "Normal0");
        c.Normal1 = Resources.Load<Sprite>(art + "Normal1");
        c.Normal2 = Resources.Load<Sprite>(art + "Normal2");
        c.Spikes0 = Resources.Load<Sprite>(art + "Spikes0");
        c.Spikes1 = Resources.Load<Sprite>(art + "Spikes1");
        c.Spikes2 = Resources.Load<Sprite>(art + "Spikes2");
        c.poofEffect = Resources.Load<GameObject>("poofEffect");
        return root;
    }

    [Prefab("Circles/Circle")] static GameObject Circle() { return Circle<CircleScript>("Circle"); }
    [Prefab("Circles/StaticCircle")] static GameObject StaticCircle() { return Circle<CircleScript>("StaticCircle"); }
    [Prefab("Circles/BuxCircle")] static GameObject BuxCircle() { return Circle<BuxCircle>("BuxCircle"); }
    [Prefab("Circles/CoinCircle")] static GameObject CoinCircle() { return Circle<CoinCircle>("CoinCircle"); }
    [Prefab("Circles/WeedCircle")] static GameObject WeedCircle() { return Circle<WeedCircle>("WeedCircle", true); }
    [Prefab("Circles/StaticWeed")] static GameObject StaticWeed() { return Circle<WeedCircle>("StaticWeed", true, false); }
    [Prefab("Circles/GrowingWeed")] static GameObject GrowingWeed() { return Circle<GrowingWeed>("GrowingWeed", true, false); }
    [Prefab("Obstacles/GrowingMoovingWeed")] static GameObject GrowingMoovingWeed() { return Circle<GrowingMoovingWeed>("GrowingMoovingWeed", true); }

    /// <summary>A test circle: only its renderer's size (its scale) is read, to lay out free cells.</summary>
    static GameObject TestCircle(float diameter)
    {
        var g = new GameObject("TestCircle", typeof(SpriteRenderer));
        g.transform.localScale = new Vector3(diameter, diameter, 1);
        return g;
    }

    [Prefab("Circles/testCircles/MinimumCircleTest")] static GameObject MinimumCircleTest() { return TestCircle(1.6f); }
    [Prefab("Circles/testCircles/CircleDefaultRadiusTest")] static GameObject CircleDefaultRadiusTest() { return TestCircle(2.2f); }
    [Prefab("Circles/testCircles/CircleGrownRadiusTest")] static GameObject CircleGrownRadiusTest() { return TestCircle(3f); }
    [Prefab("Circles/testCircles/CircleHugeRadiusTest")] static GameObject CircleHugeRadiusTest() { return TestCircle(4f); }
    [Prefab("Circles/testCircles/MaxObstacle")] static GameObject MaxObstacle() { return TestCircle(4f); }

    [Prefab("Circles/Obstacle")]
    static GameObject Obstacle()
    {
        var g = new GameObject("Obstacle", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ObstacleScript));
        LemonadeLevelPrefabs.Sprite(g, "ResourceSprite", "Obstacles/Obstacle");
        return g;
    }

    /// <summary>A creature on the field: renderer, animator, body, its move script, and the ResourceSprite child by which
    /// the level keeps free cells clear of it.</summary>
    static GameObject Creature<T>(string name) where T : Component
    {
        var g = new GameObject(name, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(CircleMoveScript), typeof(T));
        g.GetComponent<Rigidbody2D>().gravityScale = 0;
        LemonadeLevelPrefabs.Sprite(g, "ResourceSprite", "Obstacles/" + name);
        return g;
    }

    [Prefab("Obstacles/Spider")]
    static GameObject Spider()
    {
        var g = Creature<Spider>("Spider");
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    [Prefab("Obstacles/HadgeHog")]
    static GameObject HadgeHog()
    {
        var g = Creature<HadgeHog>("HadgeHog");
        g.AddComponent<CircleCollider2D>();
        return g;
    }

    /// <summary>The omnom: it swallows a circle that enters its trigger; its life and chew bars.</summary>
    [Prefab("Obstacles/omnom")]
    static GameObject Omnom()
    {
        var g = new GameObject("omnom", typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D));
        g.GetComponent<CircleCollider2D>().isTrigger = true;
        LemonadeLevelPrefabs.Sprite(g, "ResourceSprite", "Obstacles/omnom");
        var omnom = g.AddComponent<Omnom>();
        omnom.LifeProgressImage = Image("LifeProgress", g.transform);
        omnom.ChewProgressImage = Image("ChewProgress", g.transform);
        return g;
    }

    /// <summary>The net over a tied circle: three taps on its collider tear it.</summary>
    [Prefab("Obstacles/spiderNet")]
    static GameObject SpiderNet()
    {
        var g = new GameObject("spiderNet", typeof(CircleCollider2D));
        g.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Obstacles/spiderNet0");
        g.GetComponent<CircleCollider2D>().radius = 1.5f;
        var net = g.AddComponent<SpiderNet>();
        net.NetSprite1 = Resources.Load<Sprite>("Obstacles/spiderNet1");
        net.NetSprite2 = Resources.Load<Sprite>("Obstacles/spiderNet2");
        return g;
    }

    /// <summary>The bug: a trigger that lands it on a circle, the seat collider taps hit while it sits, its sprite
    /// and its life bar.</summary>
    [Prefab("Obstacles/Bug")]
    static GameObject Bug()
    {
        var g = new GameObject("Bug");
        g.AddComponent<CircleCollider2D>().isTrigger = true;
        var bug = g.AddComponent<Bug>();
        bug.SeatingCircleCollider = g.AddComponent<CircleCollider2D>();
        LemonadeLevelPrefabs.Sprite(g, "ResourceSprite");
        bug.BugSprite = LemonadeLevelPrefabs.Sprite(g, "BugSprite", "Obstacles/Bug").gameObject;
        bug.BugSprite.AddComponent<Animator>();
        bug.LifeProgressBar = Image("LifeProgressBar", g.transform);
        return g;
    }

    /// <summary>A coin that flies to the level's stock button.</summary>
    [Prefab("LevelCoin")]
    static GameObject LevelCoin() { return new GameObject("LevelCoin", typeof(SpriteRenderer), typeof(LevelCoin)); }

    /// <summary>The resource a grown circle drops; it goes after two seconds.</summary>
    [Prefab("ResourceDrop")]
    static GameObject ResourceDrop() { return new GameObject("ResourceDrop", typeof(SpriteRenderer), typeof(DestroyAfterTime)); }

    /// <summary>A floating text (with an icon for the resource ones) that rises and goes.</summary>
    static GameObject TextEffect(bool icon = false)
    {
        var g = new GameObject("TextEffect", typeof(CollectedValueTextEffect));
        if (icon) LemonadeLevelPrefabs.Sprite(g, "Icon");
        new GameObject("Text", typeof(Text)).transform.SetParent(g.transform, false);
        return g;
    }

    [Prefab("CollectedValueLevel")] static GameObject CollectedValueLevel() { return TextEffect(); }
    [Prefab("SpendSunEffectLevel")] static GameObject SpendSunEffectLevel() { return TextEffect(); }
    [Prefab("SpendBuxEffectLevel")] static GameObject SpendBuxEffectLevel() { return TextEffect(); }
    [Prefab("ResourcesAddEffectLevel")] static GameObject ResourcesAddEffectLevel() { return TextEffect(true); }

    /// <summary>The result popup's flawless banner: title, streak, reward and the max mark.</summary>
    [Prefab("FlawlessLevelEffect")]
    static GameObject FlawlessLevelEffect()
    {
        var g = new GameObject("FlawlessLevelEffect");
        var e = g.AddComponent<FlawlessLevelEffect>();
        e.TitleText = Text("Title", g.transform);
        e.InaRowCountText = Text("InaRowCount", g.transform);
        e.HeartsCountText = Text("HeartsCount", g.transform);
        e.Max = LemonadeLevelPrefabs.Sprite(g, "Max", "LevelUI/FlawlessMax").gameObject;
        return g;
    }

    [Prefab("FlashEffect")]
    static GameObject FlashEffect() { return new GameObject("FlashEffect", typeof(DestroyAfterTime)); }

    static Text Text(string name, Transform parent) { return UI<Text>(name, parent); }
    static Image Image(string name, Transform parent) { return UI<Image>(name, parent); }

    static T UI<T>(string name, Transform parent) where T : Component
    {
        var c = new GameObject(name).AddComponent<T>();
        c.transform.SetParent(parent, false);
        return c;
    }
}
