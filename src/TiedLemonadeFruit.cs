/*
 * A fruit held in a net needs three slices. The first changes the net sprite, the second hides the
 * net, and the third makes the fruit sliceable and slices it. Ripening alone never makes it
 * sliceable, and it falls with lower gravity.
 */
using UnityEngine;

public class TiedLemonadeFruit : LemonadeFruit
{
    public SpriteRenderer NetSpriteRenderer;
    public Sprite NetSprite1;
    public Sprite NetSprite2;

    private int _sliceCount = 0;
    private bool sliceCoolDown = false;
    private bool _isTied = true;

    private readonly int MAX_SLICE_COUNT = 3;
    private Vector3 _netInitScale = new Vector3(3, 3, 0);

    protected override float getGravityScale()
    {
        return Random.Range(0.2f, 0.4f);
    }

    protected override void SetCanBeSliced()
    {
        // Ripening also calls this, but it does nothing until three slices have landed.
        if (_sliceCount >= MAX_SLICE_COUNT)
        {
            CanBeSliced = true;
        }
    }

    public override void Slice(Vector3 direction, float distance)
    {
        // check if net cooldown is up         
        if(sliceCoolDown)
        {
            return;
        }
        // Slices count even before the fruit ripens, so the net can be cut early.
        _sliceCount += 1;
        if (_sliceCount == 1)
        {
            NetSpriteRenderer.sprite = NetSprite2;
        }
        if (_sliceCount == 2)
        {
            NetSpriteRenderer.enabled = false;
        }
        if (_sliceCount >= MAX_SLICE_COUNT)
        {
            SetCanBeSliced();
            if (isSliced)
            {
                return;
            }
            isSliced = true;
            onSliced(direction);

        }
        
        // Each counted hit springs the net from base scale 3 with force 1.
        MakeSpringEffect(NetSpriteRenderer.gameObject, _netInitScale, 1f);
        
        sliceCoolDown = true;
        // Hits within 0.15 s of a counted slice are dropped.
        Invoke("coolDownEnded", 0.15f);
    }

    void coolDownEnded()
    {
        sliceCoolDown = false;
    }

    public override void OnBombEvent()
    {
        base.OnBombEvent();
        if(NetSpriteRenderer)
        {
            NetSpriteRenderer.gameObject.SetActive(false);
        }
    }

}
