/*
 * Plays the delivery side of the bakery through host command lines and checks the outcome in the
 * save, in the orders and on the printed screen. It covers a customer's order that is baked and
 * delivered and then paid or skipped, and trucks that are loaded, sent, sped up, bought, and
 * brought back after a restart. It also covers a coin clicked twice. Most tests write saved
 * progress with Saved, call Start and drive the game with Run. Some first write order keys of
 * their own, so that prices and pie counts are known.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Customers' and trucks' orders as a player meets them: baked at the stove, flown to the customer, paid.</summary>
public class DeliveryTests : GameTest
{
    /// <summary>
    /// The save is written before Start so the scene reads it, and three seconds of game time then
    /// pass before the test acts; Start drives the game with realTime off, so waits don't sleep.
    /// </summary>
    void StartStocked()
    {
        Saved("TutorialStep", 15);
        Saved("WheatResource", 20);
        Saved("AppleResource", 20);
        Start();
        Run("wait 3");
    }

    /// <summary>The customer waiting with an order bubble.</summary>
    static string Customer()
    {
        // Single throws unless exactly one customer both has an order and shows its bubble active,
        // so a test fails at once when none or several are waiting.
        return Object.FindObjectsOfType<OrderingManScript>().Single(m => m.HasOrder && m.OrderPopup.activeSelf).name;
    }

    void SendTruck1()
    {
        // The truck is sent by opening its delivery list and clicking the first pie's button; four
        // seconds later it must be in its working state.
        Run("click Truck1/VehicleButton", "click DeliveryList1/PiesContainer/pie0/Button", "wait 4");
        Assert.Equal(ObjectWithTimer.WorkingState, Truck1.State);
    }

    /// <summary>
    /// The lookup runs on every read, so after a second Start it finds the truck of the new scene.
    /// </summary>
    static TruckScript Truck1 { get { return GameObject.Find("Truck1").GetComponent<TruckScript>(); } }

    [Fact]
    public void ACustomersPieIsBakedDeliveredAndPaid()
    {
        StartStocked();
        var man = Customer();
        // The order key is built from the customer's name past its third character: Man1 gives "1"
        // and so ManOrderType1.
        var order = "ManOrderType" + man.Substring(3);
        var price = OrdersManager.GetOrderPrice(order);
        Assert.Equal("coin", OrdersManager.GetOrderCurrnecy(order));
        int coins = SaveLoadController.GetTotalCoins();

        Run("click " + man + "/OrderPopup/OrderPopupImage");
        // The list shows the price with a plus sign as a quoted text, for example "+5" for a price
        // of 5.
        Assert.Contains("\"+" + price + "\"", Screen("ManOrderList"));
        // Eight seconds of game time are enough here for the pie to be baked, delivered and paid,
        // after which the list is closed.
        Run("click ManOrderList/PiesContainer/pie0/Button", "wait 8");

        Assert.False(Active("ManOrderList"));
        Assert.Equal(coins + price, SaveLoadController.GetTotalCoins());
        Assert.Equal(1, SaveLoadController.GetPiesSoldCount());
        Assert.Contains("\"1  hearts\"", Screen("BakerySign"));
        // The paid order leaves no pie types under its key.
        Assert.Equal(0, OrdersManager.GetPieTypesCountInOrder(order));
    }

    [Fact]
    public void ASkippedOrderIsDroppedUnpaid()
    {
        StartStocked();
        var man = Customer();
        int coins = SaveLoadController.GetTotalCoins();
        Run("click " + man + "/OrderPopup/OrderPopupImage", "click ManOrderList/SkipButton", "wait 1");

        Assert.False(Active("ManOrderList"));
        // The customer's printed subtree no longer has the bubble, so he waits with no order.
        Assert.DoesNotContain("OrderPopup", Screen(man));
        Assert.Equal(0, OrdersManager.GetPieTypesCountInOrder("ManOrderType" + man.Substring(3)));
        Assert.Equal(coins, SaveLoadController.GetTotalCoins());
        Assert.Equal(0, SaveLoadController.GetPiesSoldCount());
    }

    [Fact]
    public void ATruckIsLoadedSentAndBackAfterItsTimeWithItsCoins()
    {
        StartStocked();
        var price = OrdersManager.GetOrderPrice("TruckOrderType1");
        int coins = SaveLoadController.GetTotalCoins();
        Run("click Truck1/VehicleButton");
        Assert.Contains("\"+" + price + "\"", Screen("DeliveryList1"));
        // The list offers a one-minute trip; after the four seconds of sending, the truck's
        // progress text reads between 00:00:50 and 00:00:59.
        Assert.Contains("\"00:01:00\"", Screen("DeliveryList1"));
        SendTruck1();
        Assert.Contains("ProgressText  \"00:00:5", Screen("Truck1"));

        // 4 + 50 = 54 seconds out is still under the minute, and 16 more make 70, past it, so the
        // truck is back.
        Run("wait 50");
        Assert.Equal(ObjectWithTimer.WorkingState, Truck1.State);
        Run("wait 16");
        Assert.Equal(ObjectWithTimer.TaskCompletedState, Truck1.State);
        Assert.Contains("CoinIcon", Screen("Truck1"));
        // The coins are collected by clicking the returned truck, not when it arrives.
        Run("click Truck1/VehicleButton", "wait 4");
        Assert.Equal(coins + price, SaveLoadController.GetTotalCoins());
        // After paying, the truck's order holds pie types again.
        Assert.True(OrdersManager.GetPieTypesCountInOrder("TruckOrderType1") > 0);
    }

    [Fact]
    public void WithoutBuxTheShopOpensAndTheTruckStaysOutWithOneItIsSpedUp()
    {
        // With no bux the one-bux speed-up can't be paid: the shop opens instead and the truck
        // stays out.
        Saved("TotalBux", 0);
        StartStocked();
        SendTruck1();
        Run("click Truck1/VehicleButton");
        Assert.Contains("Speed up for 1", Screen("FastenVehiclePopup"));
        Run("click FastenVehiclePopup/BuyButton", "wait 1");
        Assert.Contains("Buy10BuxButton", Screen("ShopPopup"));
        Assert.Equal(ObjectWithTimer.WorkingState, Truck1.State);

        Run("click ShopPopup/OkButton", "wait 1");
        // The bux are added straight to the save, leaving the shop closed and the popup reopened
        // by the next click.
        SaveLoadController.AddBux(1);
        Run("click Truck1/VehicleButton", "click FastenVehiclePopup/BuyButton", "wait 1");
        Assert.Equal(0, SaveLoadController.GetTotalBux());
        Assert.Equal(ObjectWithTimer.TaskCompletedState, Truck1.State);
        Assert.DoesNotContain("BuyButton", Screen("FastenVehiclePopup"));
        Assert.Contains("CoinIcon", Screen("Truck1"));
    }

    [Fact]
    public void ACustomersBuxOrderIsPaidInBux()
    {
        // Man1's order is defined by its keys: one pie type, entry 0 being one pie1, price 1,
        // currency bux; an entry key is the order name, the entry index, then the field, as
        // ManOrderType1 + 0 + PieTypeKey.
        Saved("ManOrderType1PieTypesCount", 1);
        Saved("ManOrderType10PieTypeKey", "pie1");
        Saved("ManOrderType10PieCountKey", 1);
        Saved("ManOrderType1OrderPriceKey", 1);
        Saved("ManOrderType1OrderCurrencyKey", "bux");
        StartStocked();
        int coins = SaveLoadController.GetTotalCoins(), bux = SaveLoadController.GetTotalBux();

        Run("click Man1/OrderPopup/OrderPopupImage", "click ManOrderList/PiesContainer/pie0/Button", "wait 8");
        Assert.Equal(bux + 1, SaveLoadController.GetTotalBux());
        Assert.Equal(coins, SaveLoadController.GetTotalCoins());
        Assert.Equal(1, SaveLoadController.GetPiesSoldCount());
    }

    [Fact]
    public void AnOrderSentForOneCustomerPaysAndSendsAwayOnlyHim()
    {
        // Man 1 pays 4 + 1 = 5 coins and man 2 pays 6, so the coin total shows which of them was
        // paid.
        foreach (var man in new[] { 1, 2 })
        {
            Saved("ManOrderType" + man + "PieTypesCount", 1);
            Saved("ManOrderType" + man + "0PieTypeKey", "pie1");
            Saved("ManOrderType" + man + "0PieCountKey", 1);
            Saved("ManOrderType" + man + "OrderPriceKey", 4 + man);
            Saved("ManOrderType" + man + "OrderCurrencyKey", "coin");
        }
        StartStocked();
        int coins = SaveLoadController.GetTotalCoins();

        // The send event is published directly for customer 1, without a click; only his 5 coins
        // arrive and Man2 still has his one pie type.
        EventsBus.Publish(new ManOrderSendEvent(1));
        Run("wait 4");
        Assert.Equal(coins + 5, SaveLoadController.GetTotalCoins());
        Assert.Equal(1, OrdersManager.GetPieTypesCountInOrder("ManOrderType2"));
    }

    [Fact]
    public void ACoinTappedTwiceOnItsWayToTheCounterIsCountedOnce()
    {
        StartStocked();
        // The coin is made in code with a sprite, a 2D collider so the click command can hit it,
        // and its script.
        var coin = new GameObject("DroppedCoin", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(CoinScript)).GetComponent<CoinScript>();
        coin.CoinValue = 3;
        int coins = SaveLoadController.GetTotalCoins();

        // Both clicks land before the coin reaches the counter, and its value of 3 is added only
        // once.
        Run("click DroppedCoin", "click DroppedCoin", "wait 2");
        Assert.Equal(coins + 3, SaveLoadController.GetTotalCoins());
    }

    [Fact]
    public void ATruckOrderOfTwoPiesIsSentOnlyWhenBothHaveArrived()
    {
        // A truck order of two pie types, pie1 and pie2 once each, worth 20 coins and 60 seconds.
        Saved("TruckOrderType1PieTypesCount", 2);
        Saved("TruckOrderType10PieTypeKey", "pie1");
        Saved("TruckOrderType10PieCountKey", 1);
        Saved("TruckOrderType11PieTypeKey", "pie2");
        Saved("TruckOrderType11PieCountKey", 1);
        Saved("TruckOrderType1OrderPriceKey", 20);
        Saved("TruckOrderType1OrderTimeKey", 60);
        StartStocked();

        Run("click Truck1/VehicleButton", "click DeliveryList1/PiesContainer/pie0/Button", "wait 4");
        // With one of two pies loaded, the truck is not sent: it stays empty and shows the
        // half-ready image.
        Assert.Equal(ObjectWithTimer.EmptyState, Truck1.State);
        Assert.Contains("OrderPopupImage  image:TruckScript/OrderHalfReadyImage", Screen("Truck1"));

        Run("click Truck1/VehicleButton");
        // Reopened, the list marks the first pie as ready, so only the second is still to load.
        Assert.Contains("ReadyText  \"Ready!\"", Screen("DeliveryList1/PiesContainer/pie0"));
        Run("click DeliveryList1/PiesContainer/pie1/Button", "wait 4");
        Assert.Equal(ObjectWithTimer.WorkingState, Truck1.State);
        // Both pies count as sold, one of each type, once the truck is sent, and the sign shows 2
        // hearts.
        Assert.Equal(2, SaveLoadController.GetPiesSoldCount());
        Assert.Equal(1, SaveLoadController.GetPiesSoldOfType("pie1"));
        Assert.Equal(1, SaveLoadController.GetPiesSoldOfType("pie2"));
        Assert.Contains("\"2  hearts\"", Screen("BakerySign"));
    }

    [Fact]
    public void ATruckWhoseTimeRanOutWhileTheGameWasClosedIsBackWithItsCoins()
    {
        StartStocked();
        var price = OrdersManager.GetOrderPrice("TruckOrderType1");
        SendTruck1();
        int coins = SaveLoadController.GetTotalCoins();
        // The game is quit first so that the save can be changed as if time had passed while it
        // was closed.
        Run("quit");
        // A negative time left for truck 1 means its trip ran out while the game was closed.
        SaveLoadController.SaveTruckSecondsLeft(1, -1);
        // The save must be written because Start reloads PlayerPrefs from the file.
        PlayerPrefs.Save();

        Start();
        Run("wait 1");
        Assert.Equal(ObjectWithTimer.TaskCompletedState, Truck1.State);
        Run("click Truck1/VehicleButton", "wait 4");
        Assert.Equal(coins + price, SaveLoadController.GetTotalCoins());
    }

    [Fact]
    public void ATruckWithoutAGoOutAnimationIsSavedOnItsWayWhenTheGamePauses()
    {
        StartStocked();
        // With no go-out animation set, pausing must still save the truck as working.
        Truck1.GoOutAnimation = null;
        SendTruck1();
        Run("pause");
        Assert.Equal(ObjectWithTimer.WorkingState, SaveLoadController.GetState(1, SaveLoadController.TruckType));
    }

    [Fact]
    public void ANewTruckIsBoughtWithBuxAndWithoutThemTheShopOpensInstead()
    {
        Saved("TutorialStep", 15);
        // 60 bux pay for one truck at 50, which leaves 10, too few for a second one.
        Saved("TotalBux", 60);
        Start();
        Run("wait 1", "click TruckAddButton");
        Assert.False(Active("Truck2"));
        Assert.Contains("\"Buy 50\"", Screen("BuyNewVehiclePopup"));
        Run("click BuyNewVehiclePopup/OkButton", "wait 1");
        Assert.True(Active("Truck2"));
        Assert.Equal(10, SaveLoadController.GetTotalBux());
        Assert.Equal(2, PlayerPrefs.GetInt("TrucksCount"));

        // The second purchase fails for want of bux: the shop opens, and the bux and the number of
        // opened trucks stay as they were.
        Run("click TruckAddButton", "click BuyNewVehiclePopup/OkButton", "wait 1");
        Assert.Contains("Buy10BuxButton", Screen("ShopPopup"));
        Assert.False(Active("Truck3"));
        Assert.Equal(10, SaveLoadController.GetTotalBux());
        Assert.Equal(2, SaveLoadController.GetOpenedTrucksCount());
    }
}
