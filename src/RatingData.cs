/*
 * Static tables that tie a player's rating to trucks and rewards and tie the number of pies sold
 * to a rating. A check also gates each field on the field before it. The class derives from
 * MonoBehaviour, but every member shown is static or constant.
 */
using UnityEngine;
using System.Collections.Generic;

public class RatingData : MonoBehaviour {

  /// <summary>
  /// String keys that name reward types in the inner dictionaries of RatingRewardDictionary.
  /// </summary>
  public const string COIN_REWARD = "coinReward";
  public const string BUX_REWARD = "buxReward";
  public const string RESOURCE_REWARD = "resourceReward";
  public const string PIES_REWARD = "piesReward";
  public const string CUSTOMER_SKIN_REWARD = "customerSkinReward";
  public const string PIE_ID = "pieId";
  public const string TRUCK_REWARD = "truckReward";
  public const string FAIR_REWARD = "fairReward";

  /// <summary>
  /// Sparse table with entries only at ratings 3, 5, 10 and 15. A direct index at any other rating
  /// throws, so use ContainsKey or TryGetValue.
  /// </summary>
  public static Dictionary<int, int> RatingTruckDictionary = new Dictionary<int, int>() {
    {3, 2}, 
    {5, 3}, 
    {10, 4}, 
    {15, 5}
  };

  /// <summary>
  /// Each rating maps to one reward-type key and its amount. Ratings 1, 3, 5, 10 and 15 have no
  /// entry, and those last four are exactly the RatingTruckDictionary keys. The fair reward at
  /// rating 6 carries amount 0.
  /// </summary>
  public static Dictionary<int, Dictionary<string, int>> RatingRewardDictionary = new Dictionary<int, Dictionary<string, int>>() {
    {2, new Dictionary<string, int>(){{CUSTOMER_SKIN_REWARD, 6}}},
    {4, new Dictionary<string, int>(){{BUX_REWARD, 5}}},
    {6, new Dictionary<string, int>(){{FAIR_REWARD, 0}}},
    {7, new Dictionary<string, int>(){{CUSTOMER_SKIN_REWARD, 7}}},
    {8, new Dictionary<string, int>(){{RESOURCE_REWARD, 30}}},
    {9, new Dictionary<string, int>(){{BUX_REWARD, 5}}},
    {11, new Dictionary<string, int>(){{CUSTOMER_SKIN_REWARD, 8}}},
    {12, new Dictionary<string, int>(){{RESOURCE_REWARD, 30}}},
    {13, new Dictionary<string, int>(){{CUSTOMER_SKIN_REWARD, 9}}},
    {14, new Dictionary<string, int>(){{BUX_REWARD, 5}}},
    {16, new Dictionary<string, int>(){{CUSTOMER_SKIN_REWARD, 10}}},
    {17, new Dictionary<string, int>(){{RESOURCE_REWARD, 30}}},
    {18, new Dictionary<string, int>(){{CUSTOMER_SKIN_REWARD, 11}}},
    {19, new Dictionary<string, int>(){{BUX_REWARD, 5}}},
    {20, new Dictionary<string, int>(){{CUSTOMER_SKIN_REWARD, 12}}}
  };

  /// <summary>
  /// Keys are pie-sold counts in ascending order, and values are ratings 1 through 20. An exact
  /// lookup hits only at the listed counts, so a count such as 850 is not itself a key.
  /// </summary>
  public static Dictionary<int, int> PiesSoldRatingDictionary = new Dictionary<int, int>() {
    {0, 1}, 
    {25, 2}, 
    {80, 3}, 
    {200, 4}, 
    {400, 5}, 
    {550, 6},
    {700, 7},
    {800, 8},
    {900, 9},
    {1000, 10},
    {1200, 11},
    {1400, 12},
    {1600, 13},
    {1800, 14},
    {2000, 15}, 
    {2200, 16},
    {2400, 17},
    {2600, 18},
    {2800, 19},
    {3000, 20} 
  };

  /// <summary>
  /// Field 1 has no previous field, so it always passes.
  /// </summary>
  public static bool isPreviousFieldRatingDone(int currentFieldId){
    
    if (currentFieldId == 1) {
      return true;
    }

    // Needs exactly level 3 on the previous field, so field 4 checks field 3. There is no guard
    // for ids below 1, so an id of 0 queries field -1.
    return SaveLoadController.GetFieldProgressLevel (currentFieldId - 1) == 3;
  }

}
