using UnityEngine;

/// <summary>
/// A field was clicked ("clickType"), built ("buildType"), upgraded ("upgradeType") or played
/// ("updateType", after its level). Id 0 is the mill.
/// </summary>
public class FieldEvent : IEvent
{
    public int Id;
    public string Type;

    public FieldEvent(int id, string type)
    {
        Id = id;
        Type = type;
    }
}

public class SceneLockedEvent : IEvent
{
    public bool IsLocked;

    public SceneLockedEvent(bool isLocked)
    {
        IsLocked = isLocked;
    }
}

public class TutorialStepUpdated : IEvent
{
    public int StepID;
}

public class PiesUpdateEvent : IEvent { }
public class PiesSoldCountUpdated : IEvent { }
public class CoinsCountUpdatedEvent : IEvent { }
public class BuxesCountUpdatedEvent : IEvent { }
public class ResourcesUpdateEvent : IEvent { }
public class LemonadesUpdateEvent : IEvent { }
public class SlicesUpdateEvent : IEvent { }
public class NotEnoughResExplained : IEvent { }
public class HideRatingTutorialArrow : IEvent { }
public class BombBlownEvent : IEvent { }
public class SkipTruckEvent : IEvent { }
public class SaveCounterCoinsEvent : IEvent { }

/// <summary>
/// The fair started ("fairStartType") or stopped ("fairStopedType").
/// </summary>
public class FairEvent : IEvent
{
    public string FairType;
}

/// <summary>
/// Asks the stove to bake pie PieToBakeId for Customer, an ordering man ("CustomerManType") or a
/// truck ("CustomerTransportType").
/// </summary>
public class StartBakeEvent : IEvent
{
    public int PieToBakeId;
    public GameObject Customer;
    public string CustomerType;

    public StartBakeEvent(int pieId, GameObject customer)
    {
        PieToBakeId = pieId;
        Customer = customer;
        CustomerType = customer.GetComponent<OrderingManScript>() ? "CustomerManType" : "CustomerTransportType";
    }
}

/// <summary>
/// Asks the home camera to scroll to the world y ToPoint.
/// </summary>
public class ScrollToPointEvent : IEvent
{
    public float ToPoint;
}

public class ToMarketBtnVisibilityEvent : IEvent
{
    public bool IsVisible;

    public ToMarketBtnVisibilityEvent(bool isVisible)
    {
        IsVisible = isVisible;
    }
}

/// <summary>
/// Pie PieKey reached customer CustomerId of CustomerType ("CustomerManType" or
/// "CustomerTransportType").
/// </summary>
public class PieDeliveredToCustomerEvent : IEvent
{
    public string CustomerType;
    public int CustomerId;
    public int PieKey;
}

/// <summary>
/// Truck TruckId leaves for Time seconds with PiesDelivered pies.
/// </summary>
public class SendTruckEvent : IEvent
{
    public int TruckId;
    public float Time;
    public int PiesDelivered;
}

/// <summary>
/// The order list of truck Id was closed.
/// </summary>
public class TransportOrderListClosedEvent : IEvent
{
    public int Id;
}
