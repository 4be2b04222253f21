/*
 * Groups the scene's "man"-tagged objects by the number in their names and drives their default
 * and fair orders. UpdateMenList rebuilds the full list and four index-range groups, and the
 * order, fair and sorting methods all read those lists. Default orders come from a countdown
 * coroutine. A PiesUpdateEvent restarts it whenever fewer default orders are active than
 * MAX_DEFAULT_ORDERS, and SaveStateOnClose and PrepareAfterRestoration carry its remaining seconds
 * across sessions. Fair start and stop clear and refill orders on the fair groups, and every frame
 * the men are re-layered by height.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MenControllerScript : MonoBehaviour 
{
	/// <summary>
	/// Name-index bounds used by UpdateMenList: up to 5 is default, 6–10 fair1, 11–15 fair2, 16–20
	/// fair3. For example, index 12 lands in fair2 because 12 &gt; 10 and 12 &lt;= 15.
	/// </summary>
	public static int DefaultOrdersMaxIndex = 5;
	public static int FairOrdersMaxIndex = 15;
	
	private const int _fair1OrdersMaxIndex = 10;
	private const int _fair3OrdersMaxIndex = 20;

	/// <summary>
	/// Full length in seconds of a default-order countdown; also the divisor when the coroutine
	/// derives its starting progress.
	/// </summary>
	private readonly int _defaultOrderDelay = 15;

	/// <summary>
	/// Seconds left on the current countdown; the coroutine decrements it and SaveStateOnClose
	/// persists it.
	/// </summary>
	private float _defaultOrderSecondsLeft;
	
	/// <summary>
	/// Cap on simultaneously active default orders. CreateNewDefaultOrders rewrites it to 1 before
	/// tutorial step 8 and to 2 otherwise.
	/// </summary>
	public static int MAX_DEFAULT_ORDERS = 2;
	
	private static MenControllerScript _instance;

	private List<GameObject> _menList;
	private readonly List<GameObject> _defaultOrderingMenList = new List<GameObject>();
	private readonly List<GameObject> _fair1OrderingMenList = new List<GameObject>();
	private readonly List<GameObject> _fair2OrderingMenList = new List<GameObject>();
	private readonly List<GameObject> _fair3OrderingMenList = new List<GameObject>();
	
	private int _ordersCount;

	public GameObject fairPeople1;
	public GameObject fairPeople2;

	/// <summary>
	/// The lookup runs on first use or after the cached component is destroyed, since Unity objects
	/// test false once destroyed.
	/// </summary>
	public static MenControllerScript Instance()
	{
		if (!_instance)
		{
			_instance = FindObjectOfType(typeof(MenControllerScript)) as MenControllerScript;
		}
		return _instance;
	}

	private void Awake()
	{
		SetMarketWallsAndAwayAreas();
		EventsBus.AddEventListener(typeof(PiesUpdateEvent), OnOrderEvent);
	}

	public GameObject LeftWall;
	public GameObject RightWall;
	public GameObject LeftAwayArea;
	public GameObject RightAwayArea;

	/// <summary>
	/// Walls sit 1.5 world units inside the visible screen edges and away areas 3 units beyond
	/// them, each keeping its own y.
	/// </summary>
	void SetMarketWallsAndAwayAreas()
	{
		var topRightCorner = LevelCamera.Instance().ScreenToWorldPoint(new Vector3(Screen.width,Screen.height));
		var bottomLeftCorner = LevelCamera.Instance().ScreenToWorldPoint(Vector3.zero);

		LeftWall.transform.position = new Vector3(bottomLeftCorner.x + 1.5f, LeftWall.transform.position.y);
		RightWall.transform.position = new Vector3(topRightCorner.x - 1.5f, RightWall.transform.position.y);

		LeftAwayArea.transform.position = new Vector3(bottomLeftCorner.x -3, LeftAwayArea.transform.position.y);
		RightAwayArea.transform.position = new Vector3(topRightCorner.x + 3, RightAwayArea.transform.position.y);

	}

	/// <summary>
	/// The lists are rebuilt first because CreateNewDefaultOrders and UpdateOnStart iterate them. A
	/// saved positive remainder resumes the countdown; otherwise new orders are made at once.
	/// </summary>
	public void PrepareAfterRestoration()
	{	
		UpdateMenList();
		_defaultOrderSecondsLeft = SaveLoadController.GetDefaultOrderSecondsLeft();

		if (_defaultOrderSecondsLeft > 0)
		{
			StartDefaultOrderTimer(_defaultOrderSecondsLeft);
		}
		else
		{
			CreateNewDefaultOrders();
		}

		UpdateOnStart();
	}

	public void SaveStateOnClose()
	{
		SaveLoadController.SaveDefaultOrderSecondsLeft(_defaultOrderSecondsLeft);
	}

	/// <summary>
	/// StopAllCoroutines keeps a single countdown running, but it stops every coroutine on this
	/// component.
	/// </summary>
	protected virtual void StartDefaultOrderTimer(float seconds)
	{
		StopAllCoroutines();
		_defaultOrderSecondsLeft = seconds;
		StartCoroutine(DefaultOrderTimerCoroutine(_defaultOrderSecondsLeft));
	}
	
	/// <summary>
	/// percentCompleted is computed once and not changed inside the loop, so the countdown ends
	/// through StopAllCoroutines when the remainder reaches 0.1 s or less. Starting with 15 s gives
	/// 0 progress and the loop runs; starting at 0 or below skips it.
	/// </summary>
	protected IEnumerator DefaultOrderTimerCoroutine(float secondsLeft)
	{
		var percentCompleted = 1.0f - secondsLeft/_defaultOrderDelay;
		
		while (percentCompleted < 1.0f)
		{
			_defaultOrderSecondsLeft -= Time.deltaTime;
			
			if (_defaultOrderSecondsLeft <= 0.1f)
			{
				StopAllCoroutines();
				// Making orders can itself start a new full countdown when the tutorial step is
				// past 8.
				CreateNewDefaultOrders();
			}
			
			yield return 0;
		}
	}
	
	public void OnFairStart(string fairType)
	{
		UpdateMenList();
		CreateNewFairOrders(fairType);
	}
	
	public void OnFairRestored(string fairType)
	{
		UpdateMenList();
		HideFairMenWithNoOreders();
	}

	/// <summary>
	/// Orders are cleared on the fair groups as they were last built, before the lists are rebuilt
	/// and men without orders are sent away.
	/// </summary>
	public void OnFairStop()
	{
		ClearAllFairOrders();
		UpdateMenList();
		HideFairMenWithNoOreders();
	}


	/// <summary>
	/// Medium fair activates both crowd objects and no fair deactivates them; other types only
	/// rebuild the lists, which is needed because tag lookup finds active objects only.
	/// </summary>
	private void UpdatePeopleCount(string fairType)
	{
		switch (fairType)
		{
			case SaveLoadController.MediumFairType:
				if (!fairPeople1.activeSelf)
				{
					fairPeople1.SetActiveRecursively(true);
				}
				if (!fairPeople2.activeSelf)
				{
					fairPeople2.SetActiveRecursively(true);
				}

				break;

			case SaveLoadController.NoFairType:
				if (fairPeople1.activeSelf)
				{
					fairPeople1.SetActiveRecursively(false);
				}
				if (fairPeople2.activeSelf)
				{
					fairPeople2.SetActiveRecursively(false);
				}
				
				break;
		}
		
		UpdateMenList();
	}

	/// <summary>
	/// Default-group men are kept even when their order is empty. The others lose their
	/// BaseMoveBehaviour before MoveAway is called.
	/// </summary>
	private void HideFairMenWithNoOreders()
	{
		foreach (var man in _menList)
		{
			if (man.GetComponent<OrderingManScript>())
			{	
				// The index is the name from its fourth character onward, so a name such as "Man7"
				// gives 7; a non-numeric tail makes Convert throw.
				var index = System.Convert.ToInt32(man.transform.name.Substring(3));

				if (OrdersManager.GetPieTypesCountInOrder(OrdersManager.ManOrderType + index) <= 0 && !_defaultOrderingMenList.Contains(man))
				{
					var moveBehaviour = man.GetComponent<BaseMoveBehaviour>();

					if (moveBehaviour != null)
						Destroy(moveBehaviour);

					man.GetComponent<OrderingManScript>().MoveAway();
				}
			}
		}
	}

	private void ClearAllFairOrders()
	{
		ClearFairOrders(_fair1OrderingMenList);
		ClearFairOrders(_fair2OrderingMenList);
		ClearFairOrders(_fair3OrderingMenList);
	}

	private void ClearFairOrders(List<GameObject> menList)
	{
		foreach (var man in menList)
		{
			man.GetComponent<OrderingManScript>().ClearOrder();
		}
	}

	/// <summary>
	/// Only the medium fair type fills orders, on the fair1 and fair2 groups; any other type leaves
	/// all fair orders cleared.
	/// </summary>
	private void CreateNewFairOrders(string fairType)
	{
		ClearAllFairOrders();
		
		switch (fairType)
		{
			case SaveLoadController.MediumFairType:
				MakeFairOrders(_fair1OrderingMenList);
				MakeFairOrders(_fair2OrderingMenList);
				break;
		}
	}

	private static void MakeFairOrders(List<GameObject> menList)
	{
		foreach (var man in menList)
		{
			man.GetComponent<OrderingManScript>().MakeNewOrder(true);
		}
	}

	/// <summary>
	/// Men without OrderingManScript stay in _menList for sorting but join no group. An index of 0
	/// or below joins the default group, and one above 20 joins none.
	/// </summary>
	private void UpdateMenList()
	{
		_menList = new List<GameObject>(GameObject.FindGameObjectsWithTag("man"));

		_defaultOrderingMenList.Clear();
		_fair1OrderingMenList.Clear();
		_fair2OrderingMenList.Clear();
		_fair3OrderingMenList.Clear();

		foreach (var man in _menList)
		{
			if (man.GetComponent<OrderingManScript>())
			{
				var index = System.Convert.ToInt32(man.transform.name.Substring(3));

				if (index <= DefaultOrdersMaxIndex)
				{
					_defaultOrderingMenList.Add(man);				
				}

				if (index > DefaultOrdersMaxIndex && index <= _fair1OrdersMaxIndex)
				{
					_fair1OrderingMenList.Add(man);
				}
				
				if (index > _fair1OrdersMaxIndex && index <= FairOrdersMaxIndex)
				{
					_fair2OrderingMenList.Add(man);
				}
				
				if (index > FairOrdersMaxIndex && index <= _fair3OrdersMaxIndex)
				{
					_fair3OrderingMenList.Add(man);
				}
			}
		}
	}

	private bool HasFairOrders()
	{
		if (_fair1OrderingMenList.Any(man => man.GetComponent<OrderingManScript>().HasOrder ))
		{
			return true;
		}
		
		if (_fair2OrderingMenList.Any(man => man.GetComponent<OrderingManScript>().HasOrder))
		{
			return true;
		}
		
		if (_fair3OrderingMenList.Any(man => man.GetComponent<OrderingManScript>().HasOrder))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// With a cap of 2 and one active order, a fresh 15 s countdown starts and replaces any partly
	/// elapsed one.
	/// </summary>
	private void OnOrderEvent(IEvent e = null)
	{
		var count = GetActiveOrdersCount();

		if (count < MAX_DEFAULT_ORDERS)
		{
			StartDefaultOrderTimer(_defaultOrderDelay);
		}
	}

	public void CheckFairEnded()
	{

	}
	
	/// <summary>
	/// Every default man is activated, and one with an empty order is chosen at random for a new
	/// order. Past step 8 the countdown restarts; at exactly 8 neither the restart nor the tutorial
	/// branch runs.
	/// </summary>
	private void CreateNewDefaultOrders()
	{
		var count = GetActiveOrdersCount();

		if (TutorialController.GetTutorialStep() < 8)
		{
			MAX_DEFAULT_ORDERS = 1;
		}
		else
		{
			MAX_DEFAULT_ORDERS = 2;
		}

		if (count < MAX_DEFAULT_ORDERS)
		{	
			var possibleMen = new List<GameObject>();
			var oldPieType = new List<string>();

			foreach (var man in _defaultOrderingMenList)
			{
				man.SetActive(true);
				var index = System.Convert.ToInt32(man.transform.name.Substring(3));
				var pieCount = OrdersManager.GetPieTypesCountInOrder(OrdersManager.ManOrderType + index);
				if (pieCount == 0)
				{
					possibleMen.Add(man);
				}
				else
				{
					var manOrder = OrdersManager.ManOrderType + index;
					var oldtype = OrdersManager.GetPieTypeInOrder(manOrder + 0.ToString());
					oldPieType.Add(oldtype);
				}
			}

			possibleMen.Shuffle();

			if (possibleMen.Count > 0)
			{
				possibleMen[0].GetComponent<OrderingManScript>().MakeNewOrder();
			}

			if (TutorialController.GetTutorialStep() > 8)
				StartDefaultOrderTimer(_defaultOrderDelay);

			if ( TutorialController.GetTutorialStep() < 8)
			{
				// Before step 8 only the chosen man stays visible, since the other candidates
				// still have no order; he is flagged as the tutorial customer.
				possibleMen.ForEach( man => { if (!man.GetComponent<OrderingManScript>().HasOrder) man.SetActive(false);});
				if (possibleMen.Count > 0)
				{
					possibleMen[0].GetComponent<OrderingManScript>().SetTutorial(true);
				}
			}
			
		}
		
	}

	/// <summary>
	/// Counts default-group men whose order holds at least one pie type, regardless of the fair
	/// groups.
	/// </summary>
	private int GetActiveOrdersCount()
	{
		var count = 0;

		foreach (var man in _defaultOrderingMenList)
		{
			var index = System.Convert.ToInt32(man.transform.name.Substring(3));
			var pieCount = OrdersManager.GetPieTypesCountInOrder(OrdersManager.ManOrderType + index);
			
			if (pieCount > 0)
			{
				count++;
			}
		}

		return count;
	}
	
	void Update()
	{
		SortMenByZ_Order();
	}
	
	void SortMenByZ_Order()
	{
		// The highest man gets -100 and each lower one gets one more, so lower men draw in front.
		// For example, men at y 2, 1 and 0 get -100, -99 and -98, and their child canvases match.
		var menByHeight = _menList.OrderByDescending(o => o.transform.position.y).ToList();
	
		for (var i = 0 ; i < menByHeight.Count; i++)
		{
			menByHeight[i].GetComponent<ManScript>().SetSortingOrder(-100 + i);
			var canvases = menByHeight[i].GetComponentsInChildren<Canvas>();
			foreach (var canvas in canvases)
			{
				canvas.sortingOrder = -100 + i;
			}
		}
	}

	public void UpdateOnStart()
	{
		foreach (var man in _menList)
		{
			if (man.GetComponent<OrderingManScript>())
			{
				man.GetComponent<OrderingManScript>().UpdateOnStart();
			}
		}
	}
}
