/*
 * Bakes a pie on request and hands it to a customer. A StartBakeEvent stores the pie id, the
 * customer and a save key, then shows a working animation. After 1.5 seconds a cloud effect and
 * the pie image appear, and after 0.4 seconds more a DropResource object is spawned for the
 * customer and the saved pie count under the key is raised by one. Starting a new bake or closing
 * while a bake is running cancels the pending timed calls and gives the current pie at once. The
 * stove also shows or hides a rating tutorial arrow on bus events.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class StoveScript : MonoBehaviour
{
	private int _pieToBakeId;
	public int PieToBakeId
	{
		get { return _pieToBakeId; }
	}

	private int _stoveId;
	public Image _pieImage;
	public GameObject DropResource;
    public Image StoveImage;
    public GameObject AnimationGameObject;
	private GameObject _customerGameObject;

	string _pieKey;
	private bool _isWorking;
	int bakingTimer;
    public GameObject TutorialArrow;
    public GameObject collectedPieGameObject;

    public bool isCanceled = false;
    private bool isPieGiven;
    
    private void Awake()
    {
        EventsBus.AddEventListener(typeof(StartBakeEvent), OnStartBakeEvent);
        EventsBus.AddEventListener(typeof(ShowRatingTutorialArrow), OnShowRatingTutorialArrow);
        EventsBus.AddEventListener(typeof(HideRatingTutorialArrow), OnHideRatingTutorialArrow);
        AnimationGameObject.SetActive(false);
    }

    public void Activate()
    {
        // The stove id is the integer after the first five characters of the object name; it is
        // used to reload a saved pie id when none is set.
        _stoveId = Convert.ToInt32(transform.name.Substring(5)); 
        _pieImage.gameObject.SetActive(false);
	}

	void OnStartBakeEvent(IEvent e)
	{
		// The running bake must be finished before the fields below are overwritten; otherwise the
		// old pie would go to the new customer.
		if (_isWorking)
		{
            CancelBakeAndGivePie();
		}
		
		StartBakeEvent startBakeEvent = (StartBakeEvent) e;
		_pieToBakeId = startBakeEvent.PieToBakeId;
		_customerGameObject = startBakeEvent.Customer;
		
		// Stays -1 if the customer has neither script; if it has both, the OrderingManScript id
		// wins because it is checked last.
		var customerId = -1;
        if(_customerGameObject.GetComponent<TruckScript>()) customerId = _customerGameObject.GetComponent<TruckScript>().TruckId;
		if(_customerGameObject.GetComponent<OrderingManScript>()) customerId = _customerGameObject.GetComponent<OrderingManScript>().Id;

		// Plain string concatenation: pie id 3 and customer id 2 give CustomerType + "pie32".
		_pieKey = startBakeEvent.CustomerType + "pie" + _pieToBakeId + customerId;
		
        Bake();
	}

	
	void Bake()
	{
        AnimationGameObject.gameObject.SetActive(true);
		_isWorking = true;
		// Invoke calls by method name, so renaming OnPieBacked silently breaks the bake.
		Invoke("OnPieBacked", 1.5f);
    }
	
	
	private void OnPieBacked()
	{
        // A cancelled bake has already handed its pie over, so the delayed callback must not spawn
        // a second effect.
        if(isCanceled)
        {
            return;
        }

               
        GameObject cloudEffectPrefab = (GameObject)Resources.Load("CloudEffectPie");
        GameObject cloudEffect = Instantiate(cloudEffectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        cloudEffect.transform.parent = _pieImage.transform.parent;
        cloudEffect.transform.localPosition = new Vector3(_pieImage.transform.localPosition.x, _pieImage.transform.localPosition.y, _pieImage.transform.localPosition.z - 1f);

        setPieImageVisible(true);
    }

	private void setPieImageVisible(bool fromBaked)
	{
        if(fromBaked && isCanceled)
        {
            return;
        }
       
        _pieToBakeId = _pieToBakeId == 0 ? SaveLoadController.GetPieId(_stoveId, SaveLoadController.StoveType) : _pieToBakeId; // if stove open again and saveLoad non-init
        Sprite pieSprite = HomeSceneController.Instance().PieSpritesDictionary["pie" + _pieToBakeId];
        _pieImage.gameObject.SetActive(true);
        _pieImage.sprite = pieSprite;
        // On cancel the pie is handed over at once, without the 0.4 second delay.
        if(isCanceled)
        {
            GivePieToCustomerAnimate();
        }
        else Invoke("GivePieToCustomerAnimate", 0.4f);
    }

    void GivePieToCustomerAnimate()
	{
        AnimationGameObject.gameObject.SetActive(false);
        _pieImage.gameObject.SetActive(false);
        
        // The collect delay is zeroed on the prefab itself before cloning, so the spawned pie can
        // be collected at once.
        DropResource.GetComponent<DropResource>().ColletctDelay = 0;
        GameObject pie = Instantiate(DropResource, new Vector3(_pieImage.transform.position.x, _pieImage.transform.position.y, DropResource.transform.position.z), Quaternion.identity);

		pie.GetComponent<DropResource> ().Customer = _customerGameObject;
		pie.GetComponent<DropResource> ().PieKey = _pieToBakeId;
		pie.GetComponent<DropResource> ().NeedMoveToGuiLayer = false;
        pie.transform.localScale = new Vector2(0.7f , 0.7f);
		
		Sprite pieSprite = HomeSceneController.Instance().PieSpritesDictionary["pie" + _pieToBakeId];
		pie.GetComponent<SpriteRenderer> ().sprite = pieSprite;

        // Both flags are reset here, which ends the bake and re-arms OnPieBacked for the next
        // bake.
        _isWorking = false;
        isCanceled = false;

        SaveLoadController.IncreasePie(_pieKey, 1);
    }

    private void CancelBakeAndGivePie()
    {
        // CancelInvoke with no arguments drops every pending Invoke on this behaviour, both
        // OnPieBacked and GivePieToCustomerAnimate.
        CancelInvoke();
        isCanceled = true;
        setPieImageVisible(false);
    }

    public void OnClosing()
	{
        if (_isWorking)
		{
			CancelBakeAndGivePie();
		}
        
        if (collectedPieGameObject != null) Destroy(collectedPieGameObject);
    }

    public void OnShowRatingTutorialArrow(IEvent e)
    {
        TutorialArrow.SetActive(true);
		
		if (HomeSceneController.IsUserLoggedIn) {
			// Reports full progress (100) through Unity's Social API only when logged in; the
			// result callback ignores success.
			Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, success => {});
		}
    }

    public void OnHideRatingTutorialArrow(IEvent e)
    {
        if(TutorialArrow.activeSelf == true)
        {
            TutorialArrow.SetActive(false);
        }
    }
}
