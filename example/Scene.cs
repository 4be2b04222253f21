using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Builds the home scene in code, as Unity would load it: one GameObject for each object the scripts read,
/// with the game's real components and the inspector fields the code reads. Each part of the scene is built in its
/// own file (Scene.*.cs); this file holds the order and the small builders they share.</summary>
public static partial class Scene
{
    /// <summary>The scene's HomeSceneController; the parts set its inspector fields.</summary>
    public static HomeSceneController Home;
    /// <summary>The root of the UI canvas of the home scene.</summary>
    public static Transform HomeCanvas;

    public static void BuildHome()
    {
        EngineLoop.Reset();
        EventsBus.Clear();
        PlayerPrefs.Reload();
        EngineLoop.BeginLoad();
        // Made first, so the market (MenControllerScript and its customers) wakes before HomeSceneController, as the
        // game's script execution order gives.
        var men = Add<MenControllerScript>("MenController", null);
        var root = new GameObject("HomeSceneController");
        Home = root.AddComponent<HomeSceneController>();
        Home.MenControllerScript = men;
        Obj("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
        HomeCanvas = Obj("HomeCanvas", null, typeof(Canvas)).transform;
        BuildCore();
        BuildFieldLevel();
        BuildDeliveries();
        BuildHomeParts();
        BuildLemonadeLevel();
        BuildSlicesLevel();
        BuildPopups();
        EngineLoop.EndLoad();
        EngineLoop.Frame(1f / 30f);
    }

    /// <summary>Cameras, HUD, fields, mill, stove, counter, panels (Scene.Core.cs).</summary>
    static partial void BuildCore();
    /// <summary>The field level: LevelController, its camera and UI (Scene.FieldLevel.cs).</summary>
    static partial void BuildFieldLevel();
    /// <summary>Customers, orders, trucks and their delivery lists (Scene.Deliveries.cs).</summary>
    static partial void BuildDeliveries();
    /// <summary>Lives, fair, fair buildings, sale and the small home components (Scene.HomeParts.cs).</summary>
    static partial void BuildHomeParts();
    /// <summary>The lemonade level and the parts both second levels share (Scene.Lemonade.cs).</summary>
    static partial void BuildLemonadeLevel();
    /// <summary>The slices level (Scene.Slices.cs).</summary>
    static partial void BuildSlicesLevel();
    /// <summary>The popups and dialogs of the home scene (Scene.Popups.cs).</summary>
    static partial void BuildPopups();

    /// <summary>A GameObject under the parent with the given components.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>A GameObject under the parent with one component, returned.</summary>
    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, string sprite = null)
    {
        var i = Add<Image>(name, parent);
        if (sprite != null) i.sprite = Art(sprite);
        return i;
    }

    /// <summary>A button whose onClick holds the listener the scene would hold (a persistent one, as set in the inspector).</summary>
    public static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        var b = Add<Button>(name, parent);
        if (onClick != null) b.onClick.AddPersistentListener(onClick);
        return b;
    }

    /// <summary>A level's exit popup (ExitPopup or SecondLevelExitPopup): its parts under their field names, the
    /// question, and Yes and No on its buttons.</summary>
    public static T LevelExitPopup<T>(string name, Transform parent, string question) where T : Component
    {
        var exit = FillUi(Add<T>(name, parent));
        exit.transform.Find("QuitText").GetComponent<Text>().text = question;
        foreach (var b in exit.GetComponentsInChildren<Button>(true)) Txt("Text", b.transform, b.name == "OkButton" ? "Yes" : "No");
        return exit;
    }

    /// <summary>Sets a UI part's rect size; the levels read it as world units.</summary>
    static void LevelRect(GameObject g, float width, float height) { ((RectTransform)g.transform).sizeDelta = new Vector2(width, height); }

    /// <summary>A level's wall: only its renderer's size (its scale) is read.</summary>
    static GameObject LevelWall(string name, Transform parent, float width, float height, string art = null)
    {
        var wall = Obj(name, parent, typeof(SpriteRenderer));
        if (art != null) wall.GetComponent<SpriteRenderer>().sprite = Art(art);
        wall.transform.localScale = new Vector3(width, height, 1);
        return wall;
    }

    /// <summary>A level result popup's buttons (double for an ad, double for bux with its price, play again), set in
    /// the popup's fields of the same names.</summary>
    static void ResultButtons(Component popup, string restart)
    {
        var p = popup.transform;
        var ad = Btn("WatchAdButton", p);
        Txt("Text", ad.transform, "Double for an ad");
        var doubled = Btn("DoubleResourcesButton", p);
        var again = Btn("RestartBtn", p);
        Txt("Text", again.transform, restart);
        foreach (var part in new Component[] { ad, doubled, Txt("BuyPriceText", doubled.transform), Img("BuxImage", doubled.transform, "UI/Bux"), again })
            popup.GetType().GetField(part.name).SetValue(popup, part);
    }

    /// <summary>A blank sprite placeholder, named after its art path.</summary>
    public static Sprite Art(string path) { return Resources.Load<Sprite>(path); }

    /// <summary>A prefab held by an inspector field, built as an asset (outside the scene).</summary>
    public static GameObject Prefab(string path) { return Resources.Load<GameObject>(path); }

    /// <summary>The Facebook example scene: the three example menus.</summary>
    public static void BuildFacebook()
    {
        EngineLoop.Reset();
        EngineLoop.BeginLoad();
        foreach (var menu in new[] { "AppEvents", "AppLinks", "AccessTokenMenu" })
            new GameObject(menu).AddComponent(typeof(HomeSceneController).Assembly.GetType("Facebook.Unity.Example." + menu));
        EngineLoop.EndLoad();
        EngineLoop.Frame(1f / 30f);
    }
}
