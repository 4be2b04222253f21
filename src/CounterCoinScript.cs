/*
 * A coin whose collection also publishes a save-counter-coins event.
 */
using UnityEngine;

public class CounterCoinScript : CoinBase {

    public override void Collect()
    {
        base.Collect();
        
        EventsBus.Publish(new SaveCounterCoinsEvent());
    }
}
