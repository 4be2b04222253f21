/*
 * A coin or bux reward that credits the save data when clicked, or on its own three seconds after
 * it is enabled. Enabling it runs Init, aims it at the coins field and loads the floating
 * value-text prefab. Collecting shows a "+ value" text over the coin and adds the currency. For
 * ordinary coins it also spawns purely visual burst coins, then passes control to the base Collect
 * and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinReward : CoinBase
{

    private GameObject _collectedValueTextField;

    public GameObject FlickEffect;

    public SpriteRenderer Icon;

    public Sprite CoinIcon;

    public Sprite BuxIcon;

    public GameObject DummyBurstCoin;

    private bool _isBux;

    /// <summary>
    /// Setting true hides the flick effect and swaps in the bux sprite; setting false only stores
    /// the flag and leaves the sprite as it is.
    /// </summary>
    public bool isBux
    {
        get
        {
            return _isBux;
        }
        set
        {
            _isBux = value;

            if (value)
            {
                FlickEffect.SetActive(false);
                Icon.sprite = BuxIcon;
            }
        }
    }

    void OnEnable()
    {
        Init();

        collectPosition = CoinsFieldScript.Instance().gameObject.transform.position;
        _collectedValueTextField = Resources.Load<GameObject>("CollectedValue");

        // Collects the reward on its own three seconds after enabling if the player has not
        // clicked it.
        Invoke("Collect", 3f);
    }

    void OnMouseDown()
    {
        Collect();
        AddCloudEffect();
    }

    public override void Collect()
    {
        if(_isCollected)
        {
            return;
        }

        FlickEffect.SetActive(false);

        ShowAddCoinsTextEffect();

        if(isBux)
        {
            SaveLoadController.AddBux(CoinValue);
        }
        else
        {
            SaveLoadController.AddCoins(CoinValue);

            // Burst coin count is one fewer than the value and is capped at ten: a value of 5
            // spawns 4, 25 spawns 10, and 1 spawns none.
            if(CoinValue > 1 && CoinValue <= 10)
            {
                AddBurstCoins(CoinValue-1);
            }
            else if(CoinValue > 10)
            {
                AddBurstCoins(10);
            }
        }
        
        base.Collect();

        SoundManager.PlaySound("coin");
    }

    private void AddCloudEffect()
    {
        var cloudEffectPrefab = (GameObject)Resources.Load("CloudEffect"); 
        Instantiate(cloudEffectPrefab, transform.position, Quaternion.identity);
    }

    private void AddBurstCoins(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject dummyBurstCoin = Instantiate(DummyBurstCoin,
                new Vector3(transform.position.x + Random.Range(-1f, 1f), transform.position.y + Random.Range(-1f, 1f), DummyBurstCoin.transform.position.z), 
                Quaternion.identity);

            dummyBurstCoin.GetComponent<DroppableItem>().CollectPosition = CoinsFieldScript.Instance().gameObject.transform.position;
            dummyBurstCoin.GetComponent<DroppableItem>().Collect();
        }

    }

    private void ShowAddCoinsTextEffect()
    {
        // Maps the coin's world position to screen space with the scene camera, then into the GUI
        // camera's world space so the text appears over the coin.
        Vector3 screenPoint = HomeSceneController.Instance().Camera.ScreenCamera.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y));
        Vector3 guiPoint = HomeSceneController.Instance().GuiCamera.ScreenCamera.ScreenToWorldPoint(screenPoint);

        GameObject valueText = Instantiate(_collectedValueTextField, new Vector3(guiPoint.x, guiPoint.y), Quaternion.identity);
        valueText.GetComponentInChildren<Text>().text = "+ " + CoinValue;
    }


}
