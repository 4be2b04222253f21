/*
 * Shows the stored count of one slice type and tints its image. Availability, and with it both the
 * count and the tint, depends on whether field 5 has been built.
 */
using UnityEngine;
using UnityEngine.UI;


public class SliceInStock : MonoBehaviour
{
    public enum SliceKey
    {
        slice0,
        slice1,
        slice2
    }

    public SliceKey Key;
    public Image SliceImage;
    public Text SliceCount;

    int _lastTimeOpenedResCount = -1;

    void Awake()
    {
    }

    public void UpdateCount()
    {
        UpdateSprite();

        // An unavailable slice always shows "0" instead of the stored count.
        if (!isSliceAvailable())
        {
            SliceCount.text = "0";
        }
        else
        {
            SliceCount.text = SaveLoadController.GetSlicesCount(Key.ToString()).ToString();
        }
    }

    public void UpdateSprite()
    {
        if (!isSliceAvailable())
        {
            // Unavailable slices are drawn black at alpha 130; available ones are drawn white and
            // opaque, which leaves the sprite untinted.
            SliceImage.color = new Color32(0, 0, 0, 130);
        }
        else
        {
            SliceImage.color = new Color32(255, 255, 255, 255);
        }
    }

    bool isSliceAvailable()
    {
        // Each key checks whether field 5 is built; a value outside the enum returns false.
        if (Key == SliceKey.slice0)
        {
            return SaveLoadController.IsFieldBuilt(5);
        }
        if (Key == SliceKey.slice1)
        {
            return SaveLoadController.IsFieldBuilt(5);
        }
        if (Key == SliceKey.slice2)
        {
            return SaveLoadController.IsFieldBuilt(5);
        }
        return false;
    }
}
