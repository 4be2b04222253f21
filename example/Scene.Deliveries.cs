using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    const float MarketY = -13.5f;

    /// <summary>Customers, orders, trucks and their delivery lists: the market with its walls and respawn areas, the
    /// men controller with Man1..Man15 (Man6..Man15 are the fair's, in fairPeople1/2) and three passers-by, the
    /// customer's order list, Truck1..Truck5 with a delivery list each, the add-truck button and the speed-up
    /// popup.</summary>
    static partial void BuildDeliveries()
    {
        Home.DropResource = Prefab("DropResource");

        var market = Obj("marketMovePoint", null, typeof(PolygonCollider2D));
        market.transform.position = new Vector3(0, MarketY);
        var area = market.GetComponent<PolygonCollider2D>();
        area.isTrigger = true;
        area.points = new[] { new Vector2(-2.5f, -1.5f), new Vector2(2.5f, 1.5f) };

        var men = Home.MenControllerScript;
        var m = men.transform;
        men.LeftWall = Edge("LeftWall", m, false);
        men.RightWall = Edge("RightWall", m, false);
        men.LeftAwayArea = Edge("respawnArea1", m, true);
        men.RightAwayArea = Edge("respawnArea2", m, true);
        men.fairPeople1 = Obj("fairPeople1", m);
        men.fairPeople2 = Obj("fairPeople2", m);

        var orderList = OrderList<ManOrderList>("ManOrderList", 1);
        orderList.BlackBack = orderList.transform.Find("BlockingBack").gameObject;
        FillUi(orderList);
        DrinkRow("lem0", orderList.LemonadesContainer.transform);
        DrinkRow("slice0", orderList.SlicesContainer.transform);
        Home.ManOrderList = orderList;

        // Customers wait outside the screen until they get an order.
        for (int i = 1; i <= 15; i++)
        {
            var parent = i <= 5 ? m : i <= 10 ? men.fairPeople1.transform : men.fairPeople2.transform;
            var man = Customer<OrderingManScript>("Man" + i, parent, i % 2 == 0 ? 8f : -8f);
            man.OrderPopup = Obj("OrderPopup", man.transform, typeof(Canvas));
            man.OrderPopup.transform.localPosition = new Vector3(0, 1.3f);
            man.OrderPopupImage = Img("OrderPopupImage", man.OrderPopup.transform).gameObject;
            man.OrderPopupButton = man.OrderPopupImage.AddComponent<Button>();
            man.PieImage = Img("PieImage", man.OrderPopup.transform);
            man.OrderReadyImage = Art("Orders/Ready");
            man.OrderNotReadyImage = Art("Orders/NotReady");
            man.OrderHalfReadyImage = Art("Orders/HalfReady");
            man.ManOrderList = orderList;
            man.OrderPopup.SetActive(false);
            if (i <= 5) Obj("TutorialManArrow", man.transform).SetActive(false);
        }
        for (int i = 21; i <= 23; i++) Customer<NoBuyManScript>("NoBuyMan" + i, m, i % 2 == 0 ? 8f : -8f);

        var panel = Obj("TurcksPanel", null);
        Home.TurcksPanel = panel;
        Home.TrucksList = new List<GameObject>();
        for (int i = 1; i <= 5; i++) Home.TrucksList.Add(Truck(i, panel.transform));

        var add = Btn("TruckAddButton", panel.transform);
        var addTruck = add.gameObject.AddComponent<AddTruckButton>();
        addTruck.ButtonGameObject = add;
        FillUi(addTruck);
        Home.TruckAddButton = add;

        HomePopup<FastenVehiclePopup>();
    }

    /// <summary>A tall wall (tagged "Wall") or, as a trigger, a respawn area beside the market; the men controller
    /// places them on x from the camera.</summary>
    static GameObject Edge(string name, Transform parent, bool trigger)
    {
        var edge = Obj(name, parent, typeof(BoxCollider2D));
        edge.transform.position = new Vector3(0, MarketY);
        var box = edge.GetComponent<BoxCollider2D>();
        box.size = new Vector2(1, 20);
        box.isTrigger = trigger;
        if (!trigger) edge.tag = "Wall";
        return edge;
    }

    /// <summary>A customer tagged "man": a body sprite that jumps, legs, and a body moved by velocity.</summary>
    static T Customer<T>(string name, Transform parent, float x) where T : ManScript
    {
        var go = Obj(name, parent, typeof(BoxCollider2D));
        go.tag = "man";
        go.transform.position = new Vector3(x, MarketY);
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var body = Obj("manSprite", go.transform, typeof(SpriteRenderer));
        body.transform.localPosition = new Vector3(0, 0.15f);
        var man = go.AddComponent<T>();
        man.JumpingScript = body.AddComponent<ManJumpScript>();
        man.LegsController = go.AddComponent<LegsController>();
        man.LegsController.LeftLeg = Obj("LeftLeg", body.transform, typeof(SpriteRenderer), typeof(Animator));
        man.LegsController.RightLeg = Obj("RightLeg", body.transform, typeof(SpriteRenderer), typeof(Animator));
        return man;
    }

    /// <summary>A truck with its order bubble, trip progress, coin and speed-up buttons, its trip animations and its
    /// delivery list.</summary>
    static GameObject Truck(int id, Transform parent)
    {
        var go = Obj("Truck" + id, parent, typeof(SpriteRenderer));
        go.transform.position = new Vector3(-3f + 3f * (id - 1), MarketY - 2f);
        var truck = go.AddComponent<TruckScript>();
        truck.TruckHome = Art("Vehicles/truck" + id);
        truck.TruckOnDelivery = Art("Vehicles/truck" + id + "OnDelivery");
        truck.OrderPopupImage = Obj("OrderPopupImage", go.transform, typeof(Image), typeof(Button));
        truck.GoOutAnimation = Obj("GoOutAnimation" + id, parent, typeof(Animation));
        truck.GoInAnimation = Obj("GoInAnimation" + id, parent, typeof(Animation));
        truck.GoInAnimation.AddComponent<AnimationController>().TruckScript = truck;
        truck.GoInAnimation.AddComponent<ClipEnd>().Message = "OnGoOutAnimationCompleted";
        truck.GoOutAnimation.SetActive(false);
        truck.GoInAnimation.SetActive(false);
        // A truck orders up to five kinds of pie.
        truck.DeliveryList = FillUi(OrderList<TransportOrderList>("DeliveryList" + id, 5)).gameObject;
        FillUi(truck).VehicleButton.gameObject.AddComponent<UIButton>();
        foreach (var effect in new[] { truck.GoOutEffect, truck.GoOutEffect2, truck.GoInEffect }) effect.SetActive(false);
        return go;
    }

    /// <summary>An order list on the home canvas, closed, with the back that closes it and its pie rows.</summary>
    static T OrderList<T>(string name, int pieRows) where T : OrderList
    {
        var list = Add<T>(name, HomeCanvas);
        Obj("BlockingBack", list.transform, typeof(Image), typeof(Button), typeof(BlockingBack)).GetComponent<RectTransform>().sizeDelta = new Vector2(10, 10);
        list.PiesContainer = Obj("PiesContainer", list.transform);
        for (int i = 0; i < pieRows; i++) PieRow("pie" + i, list.PiesContainer.transform);
        list.gameObject.SetActive(false);
        return list;
    }

    /// <summary>A pie's row: flour and the second resource against stock, the pie, and its bake button.</summary>
    static void PieRow(string name, Transform parent)
    {
        var row = Obj(name, parent).transform;
        foreach (var image in new[] { "FlourImage", "flourReady", "Plus", "ResourceImage", "resReady", "Equial", "BackLine", "pieBack", "PieImage" })
            Img(image, row);
        Txt("FlourText", row);
        Txt("ResourceCount", row);
        Txt("ReadyText", row, "Ready!");
        Img("Button", row).gameObject.AddComponent<Button>();
    }

    /// <summary>A lemonade's or a slice bag's row: the drink against stock and its sell button.</summary>
    static void DrinkRow(string name, Transform parent)
    {
        var row = Obj(name, parent).transform;
        Img("LemonadeImage", row);
        Img("resReady", row);
        Txt("LemonadesCount", row);
        Txt("ReadyText", row, "Ready!");
        Img("Button", row).gameObject.AddComponent<Button>();
    }

    /// <summary>Stands in for the animation event at the end of a clip: once the clip has played, sends the message to
    /// the animated object, as the clip's event would.</summary>
    class ClipEnd : MonoBehaviour
    {
        public string Message;

        void Update()
        {
            if (!GetComponent<Animation>().isPlaying) SendMessage(Message);
        }
    }
}
