/*
 * Generates customer orders and stores them in PlayerPrefs, keyed by an order key plus suffix
 * constants. Each order has numbered pie slots (order key + index), a slot count, a price, a
 * currency and, for trucks, a wait time. CreateNewOrder uses the opened-resources count as the
 * level, picks a pie count and the slot contents, then prices the order; slice and lemonade man
 * orders write a single slot directly. Readers such as ClearOrder walk slots 0 to count minus one,
 * so writers keep filled slots contiguous from zero. The static _id is set by CreateNewOrder and
 * read while choosing the pie count, so that call must come first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class OrdersManager : MonoBehaviour
{
	public const string TruckOrderType = "TruckOrderType";
	public const string ManOrderType = "ManOrderType";
	private const string PieCountKey = "PieCountKey";
	private const string PieTypeKey = "PieTypeKey";
	private const string PieTypesCountKey = "PieTypesCount";
	private const string OrderTimeKey = "OrderTimeKey";
	private const string OrderPriceKey = "OrderPriceKey";
	private const string OrderCurrencyKey = "OrderCurrencyKey";
	
	private const string LemonadeTypeKey = "LemonadeTypeKey";
	
	/// <summary>
	/// Holds the id of the order being generated; only CreateNewOrder sets it, and
	/// getPiesCountInNewOrder reads it.
	/// </summary>
	private static int _id;
	/// <summary>
	/// Truck wait time by truck id; an id outside 1 to 5 makes the lookup in setPiesForNewOrder
	/// throw.
	/// </summary>
	private static Dictionary<int, int> transportTime = new Dictionary<int, int>()
	{
		{1, 60},
		{2, 300},
		{3, 600},
		{4, 1800},
		{5, 3600},
	};
	
	public static void CreateNewOrder(string orderKey, int id, bool isFairOrder = false)
	{
		int openedResourcesCount = SaveLoadController.GetOpenedREsourcesCount();
        _id = id;
		bool forceNextLevel = false;
		// A next-level pie is forced only once the tutorial has reached step 12 and the player can
		// afford the next upgrade or build for the current opened-resources count.
		if (FieldsData.isEnoughMoneyForUpgradeOrBuild(openedResourcesCount) && TutorialController.GetTutorialStep() >= 12)
		{
			forceNextLevel = true;
		}
		
		setPiesForNewOrder(openedResourcesCount, orderKey, id, isFairOrder, forceNextLevel);
	}
	
	public static void ClearOrder(string orderKey)
	{
		// The slot count is read before it is zeroed below, because it bounds the loop over slots.
		int pieTypesCount = GetPieTypesCountInOrder(orderKey);
		
		for (int i = 0; i < pieTypesCount; i++)
		{
			string pieKey = orderKey + i;
			PlayerPrefs.SetString(pieKey + PieTypeKey, string.Empty);
			PlayerPrefs.SetInt(pieKey + PieCountKey, 0);
		}
		
		PlayerPrefs.SetInt(orderKey + PieTypesCountKey, 0);
		
		PlayerPrefs.SetInt(orderKey + OrderTimeKey, 0);
		PlayerPrefs.SetInt(orderKey + OrderPriceKey, 0);
		PlayerPrefs.SetString(orderKey + OrderCurrencyKey, string.Empty);
		
		PlayerPrefs.Save();
	}
	
	public static void ClearOrderTime(string orderKey)
	{
		// Unlike ClearOrder, this does not call PlayerPrefs.Save itself.
		PlayerPrefs.SetInt(orderKey + OrderTimeKey, 0);
	}
	
	public static int GetOrderPrice(string orderKey)
	{
		return PlayerPrefs.GetInt(orderKey + OrderPriceKey);
	}
	
	public static string GetOrderCurrnecy(string orderKey)
	{
		return PlayerPrefs.GetString(orderKey + OrderCurrencyKey);
	}
	
	
	public static int GetOrderTime(string orderKey)
	{
		return PlayerPrefs.GetInt(orderKey + OrderTimeKey);
	}
	
	public static int GetPieTypesCountInOrder(string orderKey)
	{
		return PlayerPrefs.GetInt(orderKey + PieTypesCountKey);
	}
	
	public static string GetPieTypeInOrder(string pieKey)
	{
		return PlayerPrefs.GetString(pieKey + PieTypeKey);
	}
	
	public static int GetPieCountInOrder(string pieKey)
	{
		return PlayerPrefs.GetInt(pieKey + PieCountKey);
	}
	
	private static int getPiesCountInNewOrder(int currentLevel, string orderKey)
	{
		// Level zero, and any key that is not a truck key, yields exactly one pie; trucks get a
		// range by truck id, clamped to the largest pie key on this level.
		if (currentLevel == 0)
		{
			return 1;
		}
		
		int minPiesCount = 1;
		int maxPiesCount = 1;
		
		int maxPiesAvailable = GetMaxPiesAvailable(currentLevel);
		
		if (orderKey.Contains(TruckOrderType))
		{
			switch (_id)
			{
				case 1:
					// Example for id 1 with maxPiesAvailable 2: min stays 1 and max becomes 2, so
					// the result is 1 or 2. With maxPiesAvailable 0, both are 0 and the truck gets
					// no pies.
					minPiesCount = maxPiesAvailable < 2 ? maxPiesAvailable : 1;
					maxPiesCount = maxPiesAvailable < 3 ? maxPiesAvailable : 2;
					break;
				
				case 2:
					minPiesCount = maxPiesAvailable < 3 ? maxPiesAvailable : 2;
					maxPiesCount = maxPiesAvailable < 4 ? maxPiesAvailable : 3;
					break;
				
				case 3:
					minPiesCount = maxPiesAvailable < 4 ? maxPiesAvailable : 3;
					maxPiesCount = maxPiesAvailable < 5 ? maxPiesAvailable : 4;
					break;
				
				case 4:
					
					minPiesCount = maxPiesAvailable < 5 ? maxPiesAvailable : 5;
					maxPiesCount = maxPiesAvailable < 5 ? maxPiesAvailable : 5;
					
					break;
				
				case 5:
					minPiesCount = maxPiesAvailable < 5 ? maxPiesAvailable : 5;
					maxPiesCount = maxPiesAvailable < 5 ? maxPiesAvailable : 5;
					break;
			}
		}
		// Random.Range with ints excludes its upper bound, hence the +1.
		return Random.Range(minPiesCount, maxPiesCount + 1);
	}
	
	/// <summary>
	/// Returns the highest pie key whose level equals the given level, or 0 when no pie is on that
	/// level.
	/// </summary>
	private static int GetMaxPiesAvailable(int level)
	{
		int max = 0;
		foreach (KeyValuePair<int, int> pie in PiesData.PieLevelDictionary)
		{
			if (pie.Value == level)
			{
				max = (pie.Key > max) ? pie.Key : max;
			}
		}
		return max;
	}
	
	
	
	public static void CreateNewSliceManOrder(string orderKey, int id, bool isFairOrder = false)
	{
		bool forceNextLevel = false;
		
		int price = 1;

		List<string> availableSlices = new List<string>{SaveLoadController.PLUM_SLICE_ID, SaveLoadController.CRANBERRY_SLICE_ID, SaveLoadController.CARROT_SLICE_ID};

		// Random.Range(0, Count) excludes its top value, so each slice is equally likely.
		string slice = availableSlices[Random.Range(0, availableSlices.Count)];

		string pieKey = orderKey + 0;

		// Regular orders pay 4 to 6; fair orders replace that with a rating tier below.
		price = Random.Range(4, 7);
		
		if (isFairOrder)
		{
			var rating = SaveLoadController.GetBakeryRating();
			
			price = 3;
			// The tiers overwrite each other in ascending order, so rating 25 ends at 10 and
			// rating 40 or more ends at 20.
			if (rating >= 10)
			{
				price = 6;
			}
			if (rating >= 20)
			{
				price = 10;
			}
			if (rating >= 30)
			{
				price = 15;
			}
			if (rating >= 40)
			{
				price = 20;
			}
		}
		
		if (forceNextLevel)
		{
			price = 1;
		}
		
		if (forceNextLevel)
		{
			PlayerPrefs.SetString(orderKey + OrderCurrencyKey, "bux");
		}
		else
		{
			PlayerPrefs.SetString(orderKey + OrderCurrencyKey, "coin");
		}
		
		PlayerPrefs.SetString(pieKey + PieTypeKey, slice);
		PlayerPrefs.SetInt(pieKey + PieCountKey, 1);
		PlayerPrefs.SetInt(orderKey + OrderPriceKey, price);
		
		PlayerPrefs.SetInt(orderKey + PieTypesCountKey, 1);
		
		PlayerPrefs.Save();
	}
	
	public static void CreateNewLemonadeManOrder(string orderKey, int id, bool isFairOrder = false)
	{
		bool forceNextLevel = false;
		
		int price = 1;

		List<string> availableLemonades = new List<string>{SaveLoadController.APPLE_LEMONADE_ID};
		
        // The lemonade pool grows with the lifetime count of lemonades sold: apple always, and
        // banana and strawberry once their sold-count thresholds are reached.
        if (SaveLoadController.GetLemonadesSoldCount() >= SaveLoadController.BANANA_LEM_AVAILABLE_FROM)
        {
			availableLemonades.Add(SaveLoadController.BANANA_LEMONADE_ID);
        }
		if (SaveLoadController.GetLemonadesSoldCount() >= SaveLoadController.STRAWBERRY_LEM_AVAILABLE_FROM)
		{
			availableLemonades.Add(SaveLoadController.STRAWBERRY_LEMONADE_ID);
		}

		string lemonade = availableLemonades[Random.Range(0, availableLemonades.Count)];

		string pieKey = orderKey + 0;

		price = Random.Range(4, 7);
		
		if (isFairOrder)
		{
			var rating = SaveLoadController.GetBakeryRating();
			
			price = 3;
			if (rating >= 10)
			{
				price = 6;
			}
			if (rating >= 20)
			{
				price = 10;
			}
			if (rating >= 30)
			{
				price = 15;
			}
			if (rating >= 40)
			{
				price = 20;
			}
		}
		
		if (forceNextLevel)
		{
			price = 1;
		}
		
		if (forceNextLevel)
		{
			PlayerPrefs.SetString(orderKey + OrderCurrencyKey, "bux");
		}
		else
		{
			PlayerPrefs.SetString(orderKey + OrderCurrencyKey, "coin");
		}
		
		PlayerPrefs.SetString(pieKey + PieTypeKey, lemonade);
		PlayerPrefs.SetInt(pieKey + PieCountKey, 1);
		PlayerPrefs.SetInt(orderKey + OrderPriceKey, price);
		
		PlayerPrefs.SetInt(orderKey + PieTypesCountKey, 1);
		
		PlayerPrefs.Save();
	}
	
	private static void setPiesForNewOrder(int currentLevel, string orderKey, int id, bool isFairOrder, bool forceNextLevel = false)
	{
		// Must run before any slot is written, since it reads the static _id set by
		// CreateNewOrder.
		int maxPiesInOrder = getPiesCountInNewOrder( currentLevel, orderKey );
		
		bool truckOrder = orderKey.Contains(TruckOrderType);
		
		bool manOrder = orderKey.Contains(ManOrderType);
		
		bool buxPrice = false;
		
		int pieTypesOfTruck = 1;
		
		// Set pie types
		if(manOrder)
		{
			setPieForManOrder(currentLevel, orderKey, isFairOrder, forceNextLevel);
		}
		if(truckOrder)
		{
			pieTypesOfTruck = setPiesForTransportOrder(currentLevel, maxPiesInOrder, orderKey, forceNextLevel);
		}
		
		// Set order price
		int truckPriceFactor = 1;
		int price = 1;
		if (truckOrder)
		{
			truckPriceFactor *= 5;
			// Truck price is slot count times 5 times (id + 1), with extra multipliers for ids 4
			// and 5; e.g. 3 slots on truck 4 give 3 × 5 × 5 = 75, tripled to 225.
			price = pieTypesOfTruck * truckPriceFactor * (id + 1);
			if (id == 4)
			{
				price *= 3;
			}
			if (id == 5)
			{
				price *= 6;
			}
		}
		
		if (manOrder)
		{
			// Random.Range(1, 15) returns 1 to 14, so only 14 passes: a fair man order pays in bux
			// about one time in fourteen, and its price is then forced to 1.
			if (isFairOrder && Random.Range(1, 15) > 13)
			{
				buxPrice = true;
			}
			
			price = Random.Range(5, 8);
			
			if (isFairOrder)
			{
				var rating = SaveLoadController.GetBakeryRating();
				
				// The same cumulative tiers as other fair orders: rating 25 gives 12, and rating
				// 40 or more gives 30.
				price = 7;
				if (rating >= 10)
				{
					price = 9;
				}
				if (rating >= 20)
				{
					price = 12;
				}
				if (rating >= 30)
				{
					price = 20;
				}
				if (rating >= 40)
				{
					price = 30;
				}
			}
		}
		
		if (truckOrder)
		{
			PlayerPrefs.SetInt(orderKey + OrderTimeKey, transportTime[id]);
		}
		
		if (manOrder && buxPrice)
		{
			price = 1;
		}
		
		PlayerPrefs.SetInt(orderKey + OrderPriceKey, price);
		
		if (manOrder)
		{
			if (buxPrice)
			{
				PlayerPrefs.SetString(orderKey + OrderCurrencyKey, "bux");
			}
			else
			{
				PlayerPrefs.SetString(orderKey + OrderCurrencyKey, "coin");
			}
		}
		
		// Man orders leave pieTypesOfTruck at 1, which matches their single slot.
		PlayerPrefs.SetInt(orderKey + PieTypesCountKey, pieTypesOfTruck);
		
		PlayerPrefs.Save();
	}
	
	private static void setPieForManOrder(int currentLevel, string orderKey, bool isFairOrder, bool forceNextLevel = false)
	{
		// Fair orders never get the forced next-level pie.
		if (forceNextLevel && !isFairOrder)
		{
			setManNextLevelPieOrder( currentLevel, orderKey );
			return;
		}
		
		List<string> currentLevelPies = new List<string>();
		List<string> lowLevelPies = new List<string>();
		List<string> todaysPies = new List<string>();
		
		string pieKey = orderKey + 0;
		
		// True when no pie of the current level's type has been sold yet, which steers the pick
		// toward that pie.
		bool orderNewPie = SaveLoadController.GetPiesSoldOfType("pie" + PiesData.GetPieOnLevel(currentLevel)) <= 0;
		
		// Add pie ids
		foreach (KeyValuePair<int, int> pair in PiesData.PieLevelDictionary)
		{
			var level = pair.Value;
			
			// Pies up to two levels below the current one count as current; older pies go to the
			// fallback list.
			if ( level >= (currentLevel - 2) && level <= (currentLevel) )
			{
				currentLevelPies.Add("pie" + pair.Key);
			}
			else if ( level < (currentLevel - 2) )
			{
				lowLevelPies.Add("pie" + pair.Key);
			}
        }
		
		int maxIndex = ( isFairOrder ? MenControllerScript.FairOrdersMaxIndex : MenControllerScript.DefaultOrdersMaxIndex);
		
		// Collects slot 0 of every man order key, ManOrderType plus 1 to maxIndex, so the new
		// order can avoid pies that are already ordered.
		for (int i = 1; i <= maxIndex; i++)
		{
			todaysPies.Add(GetPieTypeInOrder(OrdersManager.ManOrderType + i + "0"));
		}
		
		string pieId = null;
		
		var newPie = "pie";
		
		// During the early tutorial, fair orders ask for pie2 until more than four of today's
		// orders already do, then switch to pie1.
		if (TutorialController.GetTutorialStep() <= 11 && isFairOrder)
		{
			int count = 0;
			foreach (var tempPie in todaysPies)
			{
				if (tempPie == "pie2")
				{
					count++;
				}
			}
			if (count <= 4)
			{
				pieId = "pie2";
			}
			else
			{
				pieId = "pie1";
			}
		}
		else
		{
			// Prefers recent pies not already ordered today, then any recent pie, then an older
			// one.
			List<string> filtredPies = currentLevelPies.Except(todaysPies).ToList();
			if (filtredPies.Count > 0)
			{
				if (orderNewPie)
				{
					foreach (KeyValuePair<int, int> pair in PiesData.PieLevelDictionary)
					{
						if (pair.Value == currentLevel)
						{
							// Appends to "pie" the key of each pie on the current level.
							newPie += pair.Key;
						}
					}
				}
				if (orderNewPie && filtredPies.Contains(newPie))
				{
					pieId = newPie;
				}
				else
				{
					int randomIndex = Random.Range(0, filtredPies.Count);
					pieId = filtredPies[randomIndex];
					filtredPies.RemoveAt(randomIndex);
				}
			}
			else if (currentLevelPies.Count > 0)
			{
				int randomIndex = Random.Range(0, currentLevelPies.Count);
				pieId = currentLevelPies[randomIndex];
				currentLevelPies.RemoveAt(randomIndex);
			}
			else if (lowLevelPies.Count > 0)
			{
				int randomIndex = Random.Range(0, lowLevelPies.Count);
				pieId = lowLevelPies[randomIndex];
				lowLevelPies.RemoveAt(randomIndex);
			}
		}
		
		
        // When nothing could be chosen, the slot keeps its previous values.
        if (pieId != null)
        {
	        PlayerPrefs.SetString(pieKey + PieTypeKey, pieId);
	        PlayerPrefs.SetInt(pieKey + PieCountKey, 1);
        }
    }
	
	private static void setManNextLevelPieOrder(int currentLevel, string orderKey)
	{
        string pieId = GetForcedPieId(currentLevel);
        
        string pieKey = orderKey + 0;
		
        PlayerPrefs.SetString(pieKey + PieTypeKey, pieId);
		PlayerPrefs.SetInt(pieKey + PieCountKey, 1);
	}
	
	private static string GetForcedPieId(int currentLevel)
	{
        // Picks the pie one level above the current one; if there is none, FirstOrDefault yields a
        // default pair whose key is 0.
        var pieNumber = PiesData.PieLevelDictionary.FirstOrDefault(x => x.Value == (currentLevel + 1)).Key;
			
		return "pie" + pieNumber;
	}
	
	private static int setPiesForTransportOrder(int currentLevel, int maxPiesInOrder, string orderKey, bool forceNextLevel = false)
	{
		List<int> currentLevelPies = new List<int>();
		List<int> lowLevelPies = new List<int>();
		
		// Add pie ids
		foreach (KeyValuePair<int, int> pair in PiesData.PieLevelDictionary)
		{
			var level = pair.Value;
			
			// Trucks look back three levels, where man orders look back two.
			if ( level >= (currentLevel - 3) && level <= (currentLevel) )
			{
				currentLevelPies.Add(pair.Key);
			}
			else if ( level < (currentLevel - 3) )
			{
				lowLevelPies.Add(pair.Key);
			}
        }
		
		int pieTypes = 0;
		
		// Set order
		for (int i = 0; i < maxPiesInOrder; i++)
		{
			string pieId = null;
			
			string pieKey = orderKey + i;
			
			// Only the first slot can be forced; the flag is cleared after use.
			if (forceNextLevel)
			{
				pieTypes++;
				forceNextLevel = false;
				
				PlayerPrefs.SetString(pieKey + PieTypeKey, GetForcedPieId(currentLevel));
				PlayerPrefs.SetInt(pieKey + PieCountKey, 1);
				continue;
			}
			
			// Older pies are drawn first, and after each one a coin flip may clear the rest so
			// that later slots use recent pies. Removing each pick keeps pie types distinct within
			// one order.
			if (lowLevelPies.Count > 0)
			{
				int randomIndex = Random.Range(0, lowLevelPies.Count);
				pieId = "pie" + lowLevelPies[randomIndex];
				lowLevelPies.RemoveAt(randomIndex);
				
				if (lowLevelPies.Count > 0)
				{
					if (Random.Range(0, 2) == 0)
					{
						lowLevelPies.Clear();
					}
				}
			}
			else if (currentLevelPies.Count > 0)
			{
				int randomIndex = Random.Range(0, currentLevelPies.Count);
				pieId = "pie" + currentLevelPies[randomIndex];
				currentLevelPies.RemoveAt(randomIndex);
			}
			
			// Once both lists are empty, every later slot is skipped too, so the filled slots stay
			// contiguous and pieTypes equals their count.
			if (pieId != null)
			{
				pieTypes++;
				PlayerPrefs.SetString(pieKey + PieTypeKey, pieId);
				PlayerPrefs.SetInt(pieKey + PieCountKey, 1);
			}
		}
		return pieTypes;
	}
}
