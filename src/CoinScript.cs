/*
 * A coin that blinks between two tints and destroys itself after a fixed time unless it is
 * collected first. Collecting it adds its value to the saved coins, runs the base collect toward
 * the coin field, and spawns a floating "+value" label.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class CoinScript : CoinBase {
    private float _blinkingTime;
    private byte _colorG;
    /// <summary>
    /// Seconds before an uncollected coin removes itself.
    /// </summary>
    private float _destroyTime = 7;
    private float _blinkingInterval = 0.5f;


    private void OnEnable() {
        Init();
        collectPosition = CoinsFieldScript.Instance().gameObject.transform.position;
        Invoke("Remove", _destroyTime);
        InvokeRepeating("Blink", 0, _blinkingInterval);
    }

    private void Remove()
    {
        Destroy(gameObject);
    }

    private void Blink()
    {

        // Toggles the green channel between 216 and 255 on each interval; the first call, starting
        // from the default 0, sets 216.
        _colorG = (byte)(_colorG == 216 ? 255 : 216);
        _blinkingTime += _blinkingInterval;
        GetComponent<SpriteRenderer>().color = new Color32(255, _colorG, 255, 255);
    }

    protected override void CollectAndSaveAllCoins()
    {
        // Clicks that land on UI are ignored, so the coin is not collected through an open panel,
        // and so are clicks on a coin already flying to the counter.
        if (EventSystem.current.IsPointerOverGameObject() || _isCollected)
        {
            return;
        }

        // Stops both the removal timer and the blinking, so a collected coin is not destroyed
        // mid-flight or left tinted; the colour is then reset to white.
        CancelInvoke();
        GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
        SaveLoadController.AddCoins(CoinValue);
        Collect();
        var valuePrefab = Resources.Load<GameObject>("CollectedValue");
        // Keeps the prefab's own z, so the label keeps its depth while taking the coin's x and y.
        var valueGameObject = Instantiate(valuePrefab, new Vector3(transform.position.x, transform.position.y, valuePrefab.transform.position.z), Quaternion.identity);
        valueGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = "+" + CoinValue;        
    }
}
