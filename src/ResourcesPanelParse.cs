using UnityEngine;

public partial class ResourcesPanel
{
    private void ParseResourceGameObjectsToDictionary()
    {
        // Only resources with a direct child of the same name are listed, as in PiesPanel.
        foreach (string resourceName in SaveLoadController.ResourcesDictionary.Keys)
        {
            Transform tr = ResourcesContainer.transform.Find(resourceName);
            if (tr)
            {
                Resources.Add(resourceName, new ResourceInPanel(resourceName, tr.gameObject));
            }
        }
    }
}
