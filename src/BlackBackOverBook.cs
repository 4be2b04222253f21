/*
 * Backdrop variant whose Show only toggles visibility, with no owner tracking.
 */
using UnityEngine;

public class BlackBackOverBook : BlackBack
{

    public void Show(bool active, GameObject ownerPopup)
    {
        gameObject.SetActive(active);
    }

}
