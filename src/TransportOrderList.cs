using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A truck's order panel: lists the pies of the truck's order, bakes them for the truck, and sends
/// the truck once every pie of the order has arrived.
/// </summary>
public class TransportOrderList : OrderList
{
    public Text PriceTextField;
    public Text TimeTextField;
    private int _truckId;

    protected override void OnAwake()
    {
        EventsBus.AddEventListener(typeof(PieDeliveredToCustomerEvent), OnPieDelivered);
    }

    public void Open(GameObject truck)
    {
        HomeSceneController.Instance().CloseAllWindows();
        SetOrder(truck);
        SetPosition();
        gameObject.SetActive(true);

        // Rows are parsed again from the children, then filled from the order.
        PiesInDeliveryListDictionary.Clear();
        UpdateList();
        PriceTextField.text = "+" + OrdersManager.GetOrderPrice(_orderKey);
        // For example 300 seconds show as "00:05:00".
        TimeTextField.text = TimeSpan.FromSeconds(OrdersManager.GetOrderTime(_orderKey)).ToString(@"hh\:mm\:ss");

        isOpened = true;
        HomeSceneController.Instance().SetSceneLock(gameObject, true);

        // Opens from 0.6 scale with an overshoot ease, as the customer's list does.
        transform.localScale = new Vector3(0.6f, 0.6f, 1);
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    public override void Close()
    {
        base.Close();
        HomeSceneController.Instance().SetSceneLock(gameObject, false);
        EventsBus.Publish(new TransportOrderListClosedEvent { Id = _truckId });
    }

    /// <summary>
    /// Takes the order's pies out of the truck's stock, counting them as sold, and sends the truck
    /// away for the order's time. Sending the first truck moves the tutorial from step 3 to 4.
    /// </summary>
    public void Deliver(GameObject truck)
    {
        SetOrder(truck);
        var time = OrdersManager.GetOrderTime(_orderKey);
        OnDeliverButtonClicked();
        EventsBus.Publish(new SendTruckEvent { TruckId = _truckId, Time = time, PiesDelivered = PiesDelivered });

        if (TutorialController.GetTutorialStep() == 3)
        {
            TutorialController.SetTutorialStep(4);
        }
    }

    /// <summary>
    /// Skipping drops the order; the truck makes a new one when it hears of the skip.
    /// </summary>
    protected override void OnSkipButtonClicked()
    {
        OrdersManager.ClearOrder(_orderKey);
        EventsBus.Publish(new SkipTruckEvent());
        Close();
    }

    /// <summary>
    /// The last missing pie of this truck's order arriving sends the truck.
    /// </summary>
    void OnPieDelivered(IEvent e)
    {
        var delivered = (PieDeliveredToCustomerEvent)e;
        if (delivered.CustomerType != SaveLoadController.CUSTOMER_TRANSPORT_TYPE || delivered.CustomerId != _truckId)
        {
            return;
        }
        for (var i = 0; i < OrdersManager.GetPieTypesCountInOrder(_orderKey); i++)
        {
            var pieType = OrdersManager.GetPieTypeInOrder(_orderKey + i);
            if (SaveLoadController.GetPiesCount(SaveLoadController.CUSTOMER_TRANSPORT_TYPE + pieType + _truckId) < OrdersManager.GetPieCountInOrder(_orderKey + i))
            {
                return;
            }
        }
        Deliver(_customerGameObject);
    }

    void SetOrder(GameObject truck)
    {
        _customerGameObject = truck;
        _truckId = truck.GetComponent<TruckScript>().TruckId;
        _orderKey = OrdersManager.TruckOrderType + _truckId;
    }

    private void SetPosition()
    {
        // Centres the panel on the GUI camera's viewport and keeps its own z.
        var newPos = HomeSceneController.Instance().GuiCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
        transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
    }
}
