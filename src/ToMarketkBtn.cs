using UnityEngine;

/// <summary>
/// Shows while the map is scrolled away from the market (Scroller's ToMarketBtnVisibilityEvent); a
/// click scrolls the camera back down to the market.
/// </summary>
public class ToMarketkBtn : MonoBehaviour
{
    private const float MarketPosition = -9.08f;

    /// <summary>
    /// Runs on every PrepareScene, so the listener is removed before it is added.
    /// </summary>
    public void Init()
    {
        EventsBus.RemoveEventListener(OnVisibilityChanged);
        EventsBus.AddEventListener(typeof(ToMarketBtnVisibilityEvent), OnVisibilityChanged);
        gameObject.SetActive(false);
    }

    void OnVisibilityChanged(IEvent e)
    {
        gameObject.SetActive(((ToMarketBtnVisibilityEvent)e).IsVisible);
    }

    public void OnClicked()
    {
        EventsBus.Publish(new ScrollToPointEvent { ToPoint = MarketPosition });
    }
}
