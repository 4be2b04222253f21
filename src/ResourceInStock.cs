/*
 * Shows one stock resource in the UI: its stroked icon, its stored amount, and a dimmed tint while
 * the resource is not yet available.
 */
using UnityEngine;
using UnityEngine.UI;


public class ResourceInStock : MonoBehaviour {
    public enum ResourceKey
    {
        WheatResource,
        AppleResource,
        BananaResource,
        StrawberryResource,
        OnionResource,
        PumpkinResource,
        PeasResource,
        RaspberryResource,
        ChampignonResource,
        CarrotResource,
        PlumResource,
        BroccoliResource,
        CranberryResource,
        BeansResource,
        GrapefruitResource,
        CornResource,
        LeekResource,
        EggplantResource,
        PineappleResource,
        KiwiResource,
        FigsResource,
        PepperResource,
        AsparagusResource,
        GarnetResource,
        AvocadoResource,
        PhysalisResource, 
        CoconutResource,
        DragonResource,
        ArtichokeResource,
        PassionFruitResource,
        GuavaResource
    }

    public ResourceKey Key;
    public Image ResourceImage;
    public Text ResourceCount;

    int _lastTimeOpenedResCount = -1;
	
    void Awake () {
        // The path is built from the enum name, for example AppleResource loads
        // "ResourcesWithStroke/AppleResource".
        ResourceImage.sprite = Resources.Load<Sprite>("ResourcesWithStroke/" + Key);
	}

    public void UpdateCount()
    {
        // The tint is recomputed only when the opened-resource count has changed since the last
        // call; the initial -1 forces the first call to tint.
        if (_lastTimeOpenedResCount != SaveLoadController.GetOpenedREsourcesCount())
        {
            UpdateSprite();
            _lastTimeOpenedResCount = SaveLoadController.GetOpenedREsourcesCount();
        }

       // Looks up the dictionary by the enum name, so each ResourceKey name must exist as a key
       // there.
       ResourceCount.text = SaveLoadController.ResourcesDictionary[Key.ToString()].ToString();
    }

    public void UpdateSprite()
    {
        if (!SaveLoadController.IsResourceAvailable(Key.ToString()))
        {
            // Unavailable resources are drawn as a black silhouette at alpha 130 of 255.
            ResourceImage.color = new Color32(0, 0, 0, 130);
        }
        else
        {
            ResourceImage.color = new Color32(255, 255, 255, 255);
        }
    }
}
