using UnityEngine;

/// <summary>
/// A pie, lemonade or slice made for a customer flies to that customer after ColletctDelay seconds
/// and tells of its arrival; a resource won in a level, with no customer, flies to the resources
/// button.
/// </summary>
public class DropResource : DroppableItem
{
    /// <summary>
    /// Spawners write it to the prefab before cloning, so each clone starts with the last value.
    /// </summary>
    public float ColletctDelay;
    /// <summary>
    /// Set: the item is first moved from the home camera to the same screen point in the GUI
    /// camera.
    /// </summary>
    public bool NeedMoveToGuiLayer;
    public GameObject Customer;
    public int PieKey;

    /// <summary>
    /// Runs after the spawner has set Customer and PieKey on the clone.
    /// </summary>
    void Start()
    {
        if (NeedMoveToGuiLayer)
        {
            var screenPoint = HomeSceneController.Instance().Camera.ScreenCamera.WorldToScreenPoint(transform.position);
            transform.position = HomeSceneController.Instance().GuiCamera.ScreenCamera.ScreenToWorldPoint(screenPoint);
        }
        Init();
        collectPosition = Customer ? Customer.transform.position : ResourcesPanelButton.Instance().transform.position;
        Invoke("Collect", ColletctDelay);
    }

    /// <summary>
    /// A customer's item publishes its delivery on arrival; a man's id wins over a truck's.
    /// </summary>
    public void OnTweenComplete()
    {
        if (Customer)
        {
            var man = Customer.GetComponent<OrderingManScript>();
            EventsBus.Publish(new PieDeliveredToCustomerEvent
            {
                CustomerType = man ? SaveLoadController.CUSTOMER_MAN_TYPE : SaveLoadController.CUSTOMER_TRANSPORT_TYPE,
                CustomerId = man ? man.Id : Customer.GetComponent<TruckScript>().TruckId,
                PieKey = PieKey
            });
        }
        base.OnTweenComplete();
    }
}
