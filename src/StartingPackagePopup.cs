using UnityEngine;

/// <summary>
/// Offers the starting package during a sale. Its buy button goes to Purchaser.BuyStartingPackage,
/// which closes the popup once the purchase is paid.
/// </summary>
public class StartingPackagePopup : Popup
{
    private static StartingPackagePopup _instance;

    public static StartingPackagePopup Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType<StartingPackagePopup>();
        }
        return _instance;
    }

    void OnEnable()
    {
        transform.SetAsLastSibling();
    }

    public void Show()
    {
        if (HomeSceneController.Instance())
        {
            HomeSceneController.Instance().CloseAllWindows();
        }
        SetActive(true);
    }

    public override void Close()
    {
        SetActive(false);
    }
}
