/*
 * Shows a pies window that can be opened and closed, with entries built once in Awake from saved
 * pie names that match children of the container. After setup, the panel hides itself and
 * refreshes every entry whenever a PiesUpdateEvent arrives on the events bus. The open button
 * first asks the home scene controller to close all windows, then flips this panel's active state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PiesPanel : MonoBehaviour
{
    public Button OpenButton;
    public Button CloseButton;
    public GameObject PiesContainer;

    private Dictionary<string, PieInPanel> PiesDictionary = new Dictionary<string, PieInPanel>();

    private void Awake()
    {
        Vector3 topRightCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        Vector3 bottomLeftCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(0, 0));

        ParsePiesGameObjectsToDictionary();

        OpenButton.onClick.AddListener(OnOpenButtonClicked);
        CloseButton.onClick.AddListener(OnCloseButtonClicked);

        gameObject.SetActive(false);

        EventsBus.AddEventListener(typeof(PiesUpdateEvent), UpdatePies);

        // Centres the panel between the world positions of both screen corners and keeps z:
        // corners at x 8 and -2 give x 3.
        transform.position = new Vector3((topRightCorner.x + bottomLeftCorner.x) / 2, (topRightCorner.y + bottomLeftCorner.y) / 2, transform.position.z);
    }

    /// <summary>
    /// The event argument is ignored, so any event of the registered type refreshes all entries.
    /// </summary>
    private void UpdatePies(IEvent e)
    {
        foreach (PieInPanel pie in PiesDictionary.Values)
        {
            pie.Update();
        }
    }

    private void ParsePiesGameObjectsToDictionary()
    {
        // The keys come from another dictionary, so they are unique and Add cannot hit a
        // duplicate. A saved name with no matching child under PiesContainer is skipped instead of
        // failing.
        foreach (string pieName in SaveLoadController.PiesDictionary.Keys)
        {
            Transform pieTransform = PiesContainer.transform.Find(pieName);
            if (pieTransform)
            {
                PiesDictionary.Add(pieName, new PieInPanel(pieName, pieTransform.gameObject));
            }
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

    private void OnOpenButtonClicked()
    {
        HomeSceneController.Instance().CloseAllWindows();
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
