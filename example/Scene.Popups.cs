/*
 * Builds the home scene's popups under the popups' layer and wires them to their parts. HomePopup
 * makes each popup and passes it to FillUi, which uses reflection to give every unset public
 * GameObject, Sprite or Component field a child or sprite named after the field. The
 * popup-specific code then sets sprite lists, moves parts under their holders with Nest, adds the
 * league table's tabs and rows and attaches the purchaser's buy methods to buttons. Only at the
 * end are the direct children of each popup deactivated, so every popup starts closed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>The home scene's popups and dialogs, on the popups' canvas; a Popup's parts start closed.</summary>
    static partial void BuildPopups()
    {
        // Needs the Purchaser object from an earlier build step to already be in the scene.
        var purchaser = GameObject.Find("Purchaser").GetComponent<Purchaser>();
        var shop = HomePopup<ShopPopup>();
        foreach (var buy in new UnityAction[] { purchaser.Buy10Bux, purchaser.Buy55Bux, purchaser.Buy120Bux, purchaser.Buy250Bux,
                     purchaser.Buy700Bux, purchaser.RestorePurchases })
            Btn(buy.Method.Name + "Button", shop.transform, buy);
        HomePopup<MoreSunPopup>();
        Home.NotEnoughResourcesPopup = HomePopup<NotEnoughResourcesPopup>();
        Btn("Buy1kFlourButton", Home.NotEnoughResourcesPopup.FlourBuyBlock.transform, purchaser.Buy1kFlour);
        Home.NotEnoughLemonadesPopup = HomePopup<NotEnoughLemonadesPopup>();
        Home.NotEnoughSlicesPopup = HomePopup<NotEnoughSlicesPopup>();
        HomePopup<NewResourcePopup>();
        HomePopup<UpgradePopup>();
        Add<Text>("Text", HomePopup<ModalPopup>().OkButton.transform);
        HomePopup<SellMorePiesPopup>();
        HomePopup<DeleteProgressPopup>();
        HomePopup<TutorialFinalPopup>();
        Home.StartFairPopup = HomePopup<FairStartPopup>().gameObject;
        HomePopup<FairEndedPopup>();
        HomePopup<FairEndPopup>();
        HomePopup<NewBuildingPopup>().BuildingSpritesList = ArtList("Buildings/building", 1, 4);
        HomePopup<BuyNewBuildingPopup>().BuildingsSpriteList = ArtList("Buildings/building", 2, 3);
        HomePopup<NewVehiclePopup>().VehiclesSpritesList = ArtList("Vehicles/truck", 2, 4);
        HomePopup<BuyNewVehiclePopup>().VehiclesSpritesList = ArtList("Vehicles/truck", 2, 4);

        var newRating = HomePopup<NewRatingPopup>();
        newRating.ResourcesList = new List<Sprite> { Art("Icons/coin"), Art("Icons/bux"), Art("Icons/wheat") };
        newRating.HeartsList = ArtList("Hearts/heart", 1, 5);
        newRating.TransportList = ArtList("Vehicles/truck", 2, 4);
        Nest(newRating.ResourceReward, newRating.ResourceImage, newRating.ResourceText);
        Nest(newRating.CustomerSkinRewardGameObject, newRating.CustomerSkinImage);
        Nest(newRating.TransportReward, newRating.TransportRewardImage);
        HomePopup<RatingProgressPopup>().HeartsList = ArtList("Hearts/heart", 1, 5);

        // The league table: a tab of ten rows for each of the five grades.
        var league = HomePopup<BakeriesRatingPopup>();
        league.BakeryRatingsList = new List<BakeriesRatingTab>();
        league.TabRewards = new List<GameObject>();
        for (int grade = 1; grade <= 5; grade++)
        {
            // Each grade gets a tab with ten filled rows and a matching TabReward object, so list
            // index grade-1 holds grade's tab.
            var tab = FillUi(Add<BakeriesRatingTab>("Tab" + grade, league.transform));
            tab.TabId = grade;
            tab.BakeriesRatingFields = Enumerable.Range(1, 10).Select(row => FillUi(Add<BakeryRatingField>("Row" + row, tab.transform))).ToList();
            league.BakeryRatingsList.Add(tab);
            league.TabRewards.Add(Obj("TabReward" + grade, league.transform));
        }

        // The counter: its lemonade and slices menus with the buttons that start those levels.
        var counter = HomePopup<CounterPopup>();
        // The level buttons that FillUi made as direct children of the popup are moved into their
        // menus.
        Nest(counter.GetLemonadesPopup, counter.AppleLemonadeButton, counter.BananaLemonadeButton, counter.StrawberryLemonadeButton);
        Nest(counter.GetSlicesPopup, counter.PlumSlicesButton, counter.CranberrySlicesButton, counter.CarrotSlicesButton);
        counter.GetLemonadesButton.interactable = counter.GetSlicesButton.interactable = false;
        counter.SliceBoxShadow.enabled = false;

        // The ice-cream game: the layer template, the tap and its stream, four colour buttons.
        var iceCream = HomePopup<IceCreamGamePopup>();
        iceCream.Container.transform.localPosition = new Vector3(0, -3);
        ((RectTransform)iceCream.Layer.transform).sizeDelta = new Vector2(6, 0.5f);
        iceCream.Layer.AddComponent<Image>().enabled = false;
        ((RectTransform)iceCream.Tap.transform).sizeDelta = Vector2.one;
        iceCream.Tap.Flow = Img("Flow", iceCream.Tap.transform).gameObject;
        ((RectTransform)iceCream.Tap.Flow.transform).sizeDelta = new Vector2(0, 2);

        var nameEntry = HomePopup<EnterBakeryNamePopup>();
        nameEntry.BlackBack.gameObject.AddComponent<Button>();
        Nest(nameEntry.InputTextField.gameObject, nameEntry.InputText);

        // Only direct children are deactivated, so parts moved by Nest stay active themselves and
        // are hidden through their holder. This has to come after all the moves.
        foreach (var popup in PopupsLayer.GetComponentsInChildren<Popup>())
            foreach (Transform part in popup.transform) part.gameObject.SetActive(false);
    }

    /// <summary>A popup on the popups' canvas with its UI parts; a Popup gets the shared black back.</summary>
    static T HomePopup<T>() where T : MonoBehaviour
    {
        var popup = Add<T>(typeof(T).Name, PopupsLayer);
        // The shared back is set before FillUi, so FillUi keeps it instead of making a new child.
        if (popup is Popup p) p.BackGameObject = PopupsBlackBack;
        return FillUi(popup);
    }

    /// <summary>Gives each unset public field a part named after it: a child GameObject, a child with the field's
    /// component (Button, Text, Image, InputField, the game's own) or a blank sprite.</summary>
    public static T FillUi<T>(T owner) where T : Component
    {
        foreach (var f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // A field that already holds a live Unity object is left as it is. A null or destroyed
            // one is filled, and fields of other types are never touched.
            if (f.GetValue(owner) is Object set && set) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(owner, Obj(f.Name, owner.transform));
            else if (f.FieldType == typeof(Sprite)) f.SetValue(owner, Art(owner.GetType().Name + "/" + f.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(owner, Obj(f.Name, owner.transform).AddComponent(f.FieldType));
        }
        return owner;
    }

    /// <summary>Moves the parts under the holder.</summary>
    static void Nest(GameObject holder, params Component[] parts)
    {
        // Passing false to SetParent keeps each part's local position and scale rather than its
        // world placement.
        foreach (var part in parts) part.transform.SetParent(holder.transform, false);
    }
}
