/*
 * Shows a resources window that can be opened and closed, set up in Awake like the pies panel:
 * entries are parsed into Resources, the buttons are wired, the panel hides itself and is centred
 * between the screen corners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ResourcesPanel : MonoBehaviour
{
    public Button OpenButton;
    public Button CloseButton;
    public GameObject ResourcesContainer;

    private Dictionary<string, ResourceInPanel> Resources = new Dictionary<string, ResourceInPanel>();

    private void Awake()
    {
        Vector3 topRightCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        Vector3 bottomLeftCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(0, 0));

        ParseResourceGameObjectsToDictionary();

        OpenButton.onClick.AddListener(OnOpenButtonClicked);
        CloseButton.onClick.AddListener(OnCloseButtonClicked);

        gameObject.SetActive(false);

        EventsBus.AddEventListener(typeof(ResourcesUpdateEvent), UpdateResources);
        // Both resource changes and field events run the same full refresh of every entry.
        EventsBus.AddEventListener(typeof(FieldEvent), UpdateResources);

        // This is the same placement as the pies panel: midway between both corners' world
        // positions, with z unchanged.
        transform.position = new Vector3((topRightCorner.x + bottomLeftCorner.x) / 2, (topRightCorner.y + bottomLeftCorner.y) / 2, transform.position.z);
    }

    private void UpdateResources(IEvent e)
    {
        foreach (ResourceInPanel resource in Resources.Values)
        {
            resource.Update();
        }
    }

    private void OnCloseButtonClicked()
    {
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The home scene controller closes the other windows before this panel's active state is
    /// flipped.
    /// </summary>
    private void OnOpenButtonClicked()
    {
        HomeSceneController.Instance().CloseAllWindows();
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
