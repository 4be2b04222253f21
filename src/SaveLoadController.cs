/*
 * Keeps the game's persistent progress in Unity PlayerPrefs behind static getters and setters:
 * currencies, crop resources, stocked and sold pies, lemonades and slices, field, truck and mill
 * state, timers, statistics, and tutorial or hint flags. Timers are stored as absolute deadlines,
 * written as DateTime.ToBinary text, and read back as seconds remaining, so time keeps passing
 * while the game is closed. Only crop resources are cached, in the static ResourcesDictionary;
 * LoadResources fills it from storage, and every change writes the whole cache back. Most getters
 * return or store a default when their key is missing. Changes to coins, bux, pies, lemonades,
 * slices and resources are announced through EventsBus.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Every member is static, so the methods are called as SaveLoadController.X, and the shown code
/// uses no instance state.
/// </summary>
public class SaveLoadController : MonoBehaviour
{
		/// <summary>
		/// Static and not persisted, so it holds its value only for the current run and starts at
		/// 0.
		/// </summary>
		public static int LastPlayedFieldId = 0;

		/// <summary>
		/// These strings are PlayerPrefs keys, and several are joined with a type prefix and an id:
		/// TruckType + TimeLeft + 2 gives "TruckTypeTimeLeft2". If any of them changes, values
		/// already saved under the old text are no longer read.
		/// </summary>
		public const string TimeLeft = "TimeLeft";
		public const string LifesLeft = "LifesLeft";
		public const string SecondsLeft = "SecondsLeft";
		public const string TimeTotal = "TimeTotal";
		private const string ResetTimer = "NeedToResetTimer";
		private const string PieId = "PieToBakeId";
		public const string State = "State";

		/// <summary>
		/// IsSmallRecource checks SmallRadiusResources, which starts empty, so it returns false
		/// until something is added to that list.
		/// </summary>
		public static List<string> BigRadiusResources = new List<string>(){ "PumpkinResource", "PlumResource" };
		public static List<string> SmallRadiusResources = new List<string> (){};
		public static List<string> ResourcesToDrop = new List<string>();
		private const string TrucksCount = "TrucksCount";
		private const string BuildingsCount = "BuildingsCount";
		private const string FieldBuilt = "FieldBuilt";
		/// <summary>
		/// The stored key text differs from the constant's name. Keep it exactly as written,
		/// because field levels already saved are read back under this string.
		/// </summary>
		private const string FieldProgressLevel = "FileldProgressLevel";
		private const string MillLevel = "MillLevel";
		private const string PiesEarnedFromFieldCoins = "PiesEarnedFromFieldCoins";
		public const string PiesSoldKey = "PIES_SOLD_KEY";
		public const string LemonadesSoldKey = "Lemonades_SOLD_KEY";
		public const string SlicesSoldKey = "Slices_SOLD_KEY";
		private const string PiesSoldOnLevelKey = "PIES_SOLD_ON_LEVEL_KEY";
		private const string BakeryRatingKey = "BAKERY_RATING_KEY";
		private const string BakeryNameKey = "BAKERY_NAME_KEY";
		private const string IS_NOT_ENOUGH_EXPLAINED = "IS_NOT_ENOUGH_EXPLAINED_KEY"; // if player explained about backing additional resources
		private const string IS_LEMONADE_LEVEL_EXPLAINED = "IS_LEMONADE_LEVEL_EXPLAINED";
		private const string IS_SLICES_LEVEL_EXPLAINED = "IS_SLICES_LEVEL_EXPLAINED";
		private const string IS_LEMONADE_TIED_EXPLAINED = "IS_LEMONADE_TIED_EXPLAINED";
		private const string IS_BOMB_EXPLAINED = "IS_BOMB_EXPLAINED";

		private const string OpenedTabId = "OpenedTabId";

		public const string PopupShowAmountEarnedDuringFair = "PopupShowAmountEarnedDuringFair";
		public const string APPLE_LEMONADE_ID = "lem0";
		public const string BANANA_LEMONADE_ID = "lem1";
		public const string STRAWBERRY_LEMONADE_ID = "lem2";
		public const string PLUM_SLICE_ID = "slice0";
		public const string CRANBERRY_SLICE_ID = "slice1";
		public const string CARROT_SLICE_ID = "slice2";
		public const string StoveType = "StoveType";
		public const string TruckType = "TruckType";
		public const string FieldType = "FieldType";
		private const string LastCameraPosition = "LastCameraPosition";
		private const string TimeClosed = "TimeClosed";
		private const string TotalCoins = "TotalCoins";
		private const string BuildingCoins = "BuildingCoins";
		private const string FairCoins = "FairCoins";
		private const string TotalBux = "TotalBux";
		private const string TutorialStep = "TutorialStep";
		public const string FairStateType = "FairStateType";
		public const string FairSecondsLeft = "FairSecondsLeft";
		public const string DefaultOrderSecondsLeftTimeStamp = "DefaultOrderSecondsLeftTimeStamp";
		/// <summary>
		/// Starting amounts for coins, bux and wheat that have never been saved. GetTotalCoins and
		/// GetTotalBux return theirs without writing them.
		/// </summary>
		private const int InitCoinsAmount = 10;
		private const int InitBuxAmount = 5;
		private const int InitWheatAmount = 10;
		public const string NoFairType = "noFairType";
		public const string MediumFairType = "mediumFairType";
		private const string FairType = "fairType";
		private const string NextResourceReward = "NextResourceReward";
		public const string CUSTOMER_MAN_TYPE = "CustomerManType";
		public const string CUSTOMER_TRANSPORT_TYPE = "CustomerTransportType";
		/// <summary>
		/// Upper bound for field ids. GetOpenedREsourcesCount scans 1 through 10 inclusive, while
		/// MaxFieldOpened scans 1 through 9.
		/// </summary>
		public const int MaxFields = 10;
		private const string TotalCoinsStatsKey = "TotalCoinsStatsKey";
		private const string TotalFlourStatsKey = "TotalFlourStatsKey";
		private const string GardensPlayCountStats = "GardensPlayCountStats";
		private const string FairsCountStats = "FairsCountStats";
		private const string ResourcesCountStats = "ResourcesCountStats";
		private const string BakeryGradeKey = "BakeryGradeKey";
		private const string SaleStartedKey = "SaleStartedKey";
		private const string FlawlessInARowKey = "FlawlessInARowKey";
		private const string FlawlessTotalKey = "FlawlessTotalKey";
		private const string MaxFlawlessInARowKey = "MaxFlawlessInARowKey";

		private static bool isFairActive;
		public static string FieldDoubleType = "FieldDoubleType";

		//Currencies
		public static string EnergyType = "EnergyType";
		public const string WeedResource = "WeedResource";
		public const string CoinResource = "CoinResource";
		public const string BuxResource = "BuxResource";
		public const string TimelapseBonusResource = "TimelapseBonusResource";
		public const string FreezeBonusResource = "FreezeBonusResource";
		public const string IncreaseBonusResource = "IncreaseBonusResource";
		public const string WheatResource = "WheatResource";
		public const string AppleResource = "AppleResource";
		public const string BananaResource = "BananaResource";
		public const string StrawberryResource = "StrawberryResource";
		public const string OnionResource = "OnionResource";
		public const string PumpkinResource = "PumpkinResource";
		public const string PeasResource = "PeasResource";
		public const string RaspberryResource = "RaspberryResource";
		public const string ChampignonResource = "ChampignonResource";
		public const string CarrotResource = "CarrotResource";
		public const string PlumResource = "PlumResource";
		public const string BroccoliResource = "BroccoliResource";
		public const string CranberryResource = "CranberryResource";
		public const string BeansResource = "BeansResource";
		public const string GrapefruitResource = "GrapefruitResource";
		public const string CornResource = "CornResource";
		public const string LeekResource = "LeekResource";
		public const string EggplantResource = "EggplantResource";
		public const string PineappleResource = "PineappleResource";
		public const string KiwiResource = "KiwiResource";
		public const string FigsResource = "FigsResource";
		public const string PepperResource = "PepperResource";
		public const string AsparagusResource = "AsparagusResource";
		public const string GarnetResource = "GarnetResource";
		public const string AvocadoResource = "AvocadoResource";
		public const string PhysalisResource = "PhysalisResource";
		public const string CoconutResource = "CoconutResource";
		public const string DragonResource = "DragonResource";
		public const string ArtichokeResource = "ArtichokeResource";
		public const string PassionFruitResource = "PassionFruitResource";
		public const string GuavaResource = "GuavaResource";

		/// <summary>
		/// In-memory cache of crop counts, keyed by the resource key, which is also the PlayerPrefs
		/// key. Only wheat starts above zero. LoadResources must run before IncreaseResource or
		/// DecreaseRsource: SaveAllResources writes every entry, so otherwise it would replace the
		/// stored counts with these initial values.
		/// </summary>
		public static Dictionary<string, int> ResourcesDictionary = new Dictionary<string, int>{
		{ WheatResource, InitWheatAmount },
		{ AppleResource, 0 },
		{ BananaResource, 0 },
		{ StrawberryResource, 0 },
		{ OnionResource, 0 },
		{ PumpkinResource, 0 },
		{ PeasResource, 0 },
		{ RaspberryResource, 0 },
		{ ChampignonResource, 0 },
		{ CarrotResource, 0 },
		{ PlumResource, 0 },
		{ BroccoliResource, 0 },
		{ CranberryResource, 0 },
		{ BeansResource, 0 },
		{ GrapefruitResource, 0 },
		{ CornResource, 0 },
		{ LeekResource, 0 },
		{ EggplantResource, 0 },
		{ PineappleResource, 0 },
		{ KiwiResource, 0 },
		{ FigsResource, 0 },
		{ PepperResource, 0 },
		{ AsparagusResource, 0 },
		{ GarnetResource, 0 },
		{ AvocadoResource, 0 },
		{ PhysalisResource, 0 },
		{ CoconutResource, 0 },
		{ DragonResource, 0 },
		{ ArtichokeResource, 0 },
		{ PassionFruitResource, 0 },
		{ GuavaResource, 0 }
		};

		/// <summary>
		/// Times are in seconds: EnergyRestoreTime is 60 * 3 = 180 and FairRestoreTime is 60 * 60 *
		/// 24 = 86400. These fields are static rather than const, so other code can change them at
		/// run time.
		/// </summary>
		public static int EnergyMaxCount = 10;
		public static int InitialLifesCount = 10;
		public static int EnergyRestoreTime = 60 * 3;
		public static int FairRestoreTime = 60 * 60 * 24;
		public static string FairTimerType = "FairTimerType";
		public static string StartingPackageTimerType = "StartingPackageTimerType";

		/// <summary>
		/// Holds the same keys in the same order as the ResourcesDictionary initializer, and as a
		/// list it gives a fixed index order.
		/// </summary>
		public static List<string> ResourcesList = new List<string>{
		WheatResource
		,AppleResource
		,BananaResource
		,StrawberryResource
		,OnionResource
		,PumpkinResource
		,PeasResource
		,RaspberryResource
		,ChampignonResource
		,CarrotResource
		,PlumResource
		,BroccoliResource
		,CranberryResource
		,BeansResource
		,GrapefruitResource
		,CornResource
		,LeekResource
		,EggplantResource
		,PineappleResource
		,KiwiResource
		,FigsResource
		,PepperResource
		,AsparagusResource
		,GarnetResource
		,AvocadoResource
		,PhysalisResource
		,CoconutResource
		,DragonResource
		,ArtichokeResource
		,PassionFruitResource
		,GuavaResource
		};

		private static readonly string[] OpenedResources = {
		WheatResource
		,AppleResource
		,BananaResource
		,StrawberryResource
		,OnionResource
		,PumpkinResource
		,PeasResource
		};

    /// <summary>
    /// Keys pie1 to pie40, all with zero counts. The pie methods below read counts from PlayerPrefs
    /// by key and do not touch this dictionary.
    /// </summary>
    public static Dictionary<string, int> PiesDictionary = new Dictionary<string, int>()
    {
        {"pie1",0},
        {"pie2",0},
        {"pie3",0},
        {"pie4",0},
        {"pie5",0},
        {"pie6",0},
        {"pie7",0},
        {"pie8",0},
        {"pie9",0},
        {"pie10",0},
        {"pie11",0},
        {"pie12",0},
        {"pie13",0},
        {"pie14",0},
        {"pie15",0},
        {"pie16",0},
        {"pie17",0},
        {"pie18",0},
        {"pie19",0},
        {"pie20",0},
        {"pie21",0},
        {"pie22",0},
        {"pie23",0},
        {"pie24",0},
        {"pie25",0},
        {"pie26",0},
        {"pie27",0},
        {"pie28",0},
        {"pie29",0},
        {"pie30",0},
        {"pie31",0},
        {"pie32",0},
        {"pie33",0},
        {"pie34",0},
        {"pie35",0},
        {"pie36",0},
        {"pie37",0},
        {"pie38",0},
        {"pie39",0},
        {"pie40",0}
    };

		/// <summary>
		/// These are flag keys held in static fields; each field's string value is the stored key.
		/// </summary>
		private static string isLikeButtonClickedKey = "isLikeButtonClicked";
		private static string IsBugExplainedKey = "Is_Bugs_Explained";
		private static string Is_Login_Denied = "Is_Login_Denied";
		private static string IsNETExplainedKey = "Is_NET_Explained";

    /// <summary>
    /// Stores the deadline rather than the duration. Called with 90 at 12:00:00, it saves 12:01:30,
    /// so the countdown keeps running while the app is closed. Save runs at once.
    /// </summary>
    public static void SaveDefaultOrderSecondsLeft(float defaultOrderSecondsLeft)
    {
        PlayerPrefs.SetString(DefaultOrderSecondsLeftTimeStamp, System.DateTime.Now.AddSeconds(defaultOrderSecondsLeft).ToBinary().ToString());
				PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the seconds from now to the saved deadline, clamped at 0. A missing key is first set
    /// to the current time, so the first call returns about 0. For a 12:01:30 deadline, reading at
    /// 12:01:00 gives 30; reading at 12:02:00 gives -30, which is returned as 0.
    /// </summary>
    public static float GetDefaultOrderSecondsLeft()
    {
        if (!PlayerPrefs.HasKey(DefaultOrderSecondsLeftTimeStamp))
        {
            PlayerPrefs.SetString(DefaultOrderSecondsLeftTimeStamp, System.DateTime.Now.ToBinary().ToString());
        }

        System.DateTime now = System.DateTime.Now;
        long binaryTime = Convert.ToInt64(PlayerPrefs.GetString(DefaultOrderSecondsLeftTimeStamp));
        System.DateTime deadline = System.DateTime.FromBinary(binaryTime);
        TimeSpan differenceBetweenDates = deadline.Subtract(now);
        float difference = GeneralUtils.DoubleToFloat(differenceBetweenDates.TotalSeconds);
        return difference < 0 ? 0 : difference;
    }

    public static void SetFairType(string type)
    {
        PlayerPrefs.SetString(FairType, type);
				PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing fair type is saved as NoFairType through SetFairType, so the first read returns
    /// that string and persists it.
    /// </summary>
    public static string GetFairType()
    {
        if (!PlayerPrefs.HasKey(FairType))
        {
            SetFairType(NoFairType);
        }

        return PlayerPrefs.GetString(FairType);
    }

		/// <summary>
		/// Stored as an int 0 or 1. The first read writes 0 and returns false; after that, any
		/// non-zero stored value reads as true through Convert.ToBoolean.
		/// </summary>
		public static bool isLikeButtonClicked() {
				if(!PlayerPrefs.HasKey(isLikeButtonClickedKey)) {
						PlayerPrefs.SetInt(isLikeButtonClickedKey, 0);
						return false;
				} else {
						return Convert.ToBoolean(PlayerPrefs.GetInt(isLikeButtonClickedKey));
				}
		}

		/// <summary>
		/// Sets the flag to 1 without calling Save, so it reaches disk on the next
		/// PlayerPrefs.Save.
		/// </summary>
		public static void OnLikeButtonClicked() {
				PlayerPrefs.SetInt(isLikeButtonClickedKey, 1);
		}
    #region Next resource Rewards
    public static void SetNextResourceRewards(string resourceName)
    {
        PlayerPrefs.SetString(NextResourceReward, resourceName);
				PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing value is saved as the NoFairType string and then returned.
    /// </summary>
    public static string GetNextResourceReward()
    {
        if (!PlayerPrefs.HasKey(NextResourceReward))
        {
            SetNextResourceRewards(NoFairType);
        }
        return PlayerPrefs.GetString(NextResourceReward);
    }
    #endregion

    #region Fair Mechanics methods
    /// <summary>
    /// Stores the flag as 1 or 0. IsFairActve reads it back, and AddCoins uses it to decide whether
    /// coins also count toward FairCoins.
    /// </summary>
    public static void SaveFairState(bool isActive)
		{
				PlayerPrefs.SetInt (FairStateType, Convert.ToInt32 (isActive));
				PlayerPrefs.Save ();
		}
		/// <summary>
		/// Per-field flag under FieldDoubleType + fieldId, for example "FieldDoubleType3".
		/// isFieldDoubleResourse reads it and writes 0 (false) the first time.
		/// </summary>
		public static void SetFieldDoubleResourse(int fieldId, bool isDouble)
		{
				string key = FieldDoubleType + fieldId;
				PlayerPrefs.SetInt(key, Convert.ToInt32(isDouble));
				PlayerPrefs.Save();
		}

		public static bool isFieldDoubleResourse(int fieldId)
		{
				string key = FieldDoubleType + fieldId;
				if (!PlayerPrefs.HasKey (key)) {
						PlayerPrefs.SetInt(key, 0);
				}
				return Convert.ToBoolean(PlayerPrefs.GetInt(key));
		}

		/// <summary>
		/// The first read stores 0, so a fresh install reports no active fair.
		/// </summary>
		public static bool IsFairActve(){
				if (!PlayerPrefs.HasKey(FairStateType))
				{
						PlayerPrefs.SetInt(FairStateType, 0);
				}
				return Convert.ToBoolean(PlayerPrefs.GetInt(FairStateType));
		}
		#endregion Fair Mechanics

		/// <summary>
		/// A missing step is not written: TutorialController.INIT_TUTORIAL_STEP is returned until
		/// SetTutorialStep stores a step.
		/// </summary>
		public static int GetTutorialStep() {
				if(!PlayerPrefs.HasKey(TutorialStep)) {
						return TutorialController.INIT_TUTORIAL_STEP;
				}
				return PlayerPrefs.GetInt(TutorialStep);
		}

		/// <summary>
		/// The tutorial counts as ended once the stored step reaches or passes MAX_TUTORIAL_STEP,
		/// so steps beyond the maximum also count as ended.
		/// </summary>
		public static bool IsTutorialEnded() {
				return GetTutorialStep() >= TutorialController.MAX_TUTORIAL_STEP;
		}

		/// <summary>
		/// Hint flags are stored as bool.ToString() text, and only "True" reads as true. A missing
		/// key gives an empty string, which falls to default and reads false. The four similar
		/// readers below follow the same rule.
		/// </summary>
		public static bool IsNotEnoughResourcesExplained() {
				switch (PlayerPrefs.GetString (IS_NOT_ENOUGH_EXPLAINED)) {
				case "True":
						return true;
				case "False":
						return false;
				default:
						return false;
				}		
		}

		/// <summary>
		/// Besides storing the flag, this publishes NotEnoughResExplained so listeners can react at
		/// once. The other hint setters publish nothing, and none of them call Save.
		/// </summary>
		public static void SetNotEnoughResourcesExplained(bool isExplained) {
				PlayerPrefs.SetString (IS_NOT_ENOUGH_EXPLAINED, isExplained.ToString());
				EventsBus.Publish(new NotEnoughResExplained());
		}

		public static bool IsLemonadesLevelExplained() {
			switch (PlayerPrefs.GetString (IS_LEMONADE_LEVEL_EXPLAINED)) {
			case "True":
				return true;
			case "False":
				return false;
			default:
				return false;
			}		
		}

		public static void SetLemonadesLevelExplained(bool isExplained) {
			PlayerPrefs.SetString (IS_LEMONADE_LEVEL_EXPLAINED, isExplained.ToString());
		}

		public static bool IsSlicesLevelExplained() {
			switch (PlayerPrefs.GetString (IS_SLICES_LEVEL_EXPLAINED)) {
			case "True":
				return true;
			case "False":
				return false;
			default:
				return false;
			}		
		}

		public static void SetSlicesLevelExplained(bool isExplained) {
			PlayerPrefs.SetString (IS_SLICES_LEVEL_EXPLAINED, isExplained.ToString());
		}

		public static bool IsLemonadesTiedExplained() {
			switch (PlayerPrefs.GetString (IS_LEMONADE_TIED_EXPLAINED)) {
			case "True":
				return true;
			case "False":
				return false;
			default:
				return false;
			}		
		}

		public static void SetLemonadesTiedExplained(bool isExplained) {
			PlayerPrefs.SetString (IS_LEMONADE_TIED_EXPLAINED, isExplained.ToString());
		}

		public static bool IsBombExplained() {
			switch (PlayerPrefs.GetString (IS_BOMB_EXPLAINED)) {
			case "True":
				return true;
			case "False":
				return false;
			default:
				return false;
			}		
		}

		public static void SetBombExplained(bool isExplained) {
			PlayerPrefs.SetString (IS_BOMB_EXPLAINED, isExplained.ToString());
		}

		/// <summary>
		/// Writes without Save. AddCoins advances the tutorial through
		/// TutorialController.SetTutorialStep, not through this method.
		/// </summary>
		public static void SetTutorialStep(int stepId) {
				PlayerPrefs.SetInt(TutorialStep, stepId);
		}

		public static bool IsSmallRecource(string res) {
				return SmallRadiusResources.Contains(res);
		}

		/// <summary>
		/// Returns InitBuxAmount (5) while the key is missing, without storing it.
		/// </summary>
		public static int GetTotalBux() {
				if (!PlayerPrefs.HasKey(TotalBux))
				{
						return InitBuxAmount;
				}
				return PlayerPrefs.GetInt(TotalBux);
		}

		/// <summary>
		/// Writes and publishes BuxesCountUpdatedEvent only when the value changes. On a fresh
		/// install, saving 5 writes nothing, because the unsaved default already reads 5. No Save
		/// call follows.
		/// </summary>
		public static void SaveTotalBux(int buxes) {
				int currBuxes = GetTotalBux();
				if (currBuxes != buxes)
				{
						PlayerPrefs.SetInt(TotalBux, buxes);
						EventsBus.Publish(new BuxesCountUpdatedEvent());
				}
		}

		/// <summary>
		/// Read-modify-write through SaveTotalBux, so adding zero causes no write and no event.
		/// SpendBux works the same way with subtraction.
		/// </summary>
		public static void AddBux(int buxes) {
				var total = GetTotalBux();
				total += buxes;
				SaveTotalBux(total);
		}

		public static void SpendBux(int buxes) {
				var total = GetTotalBux();
				total -= buxes;
				SaveTotalBux(total);
		}

		/// <summary>
		/// Returns InitCoinsAmount (10) while the key is missing, without storing it.
		/// </summary>
		public static int GetTotalCoins()
		{
				if (!PlayerPrefs.HasKey(TotalCoins))
				{
						return InitCoinsAmount;
				}
				return PlayerPrefs.GetInt(TotalCoins);
		}

		/// <summary>
		/// Publishes CoinsCountUpdatedEvent only on a real change; passing the current total writes
		/// nothing.
		/// </summary>
		public static void SaveTotalCoins(int coins)
		{
				int curr = GetTotalCoins();
				if (curr != coins) {
						PlayerPrefs.SetInt(TotalCoins, coins);
						EventsBus.Publish(new CoinsCountUpdatedEvent());
				}
		}

		/// <summary>
		/// The statistics keys hold running totals. Each getter stores 0 on its first read, and
		/// each Save...Stats method adds its argument to the stored value instead of replacing it:
		/// SaveTotalCoinsStats(5) on a stored 20 stores 25.
		/// </summary>
		public static int GetTotalCoinsStats() {
				if (!PlayerPrefs.HasKey(TotalCoinsStatsKey))
				{
						PlayerPrefs.SetInt(TotalCoinsStatsKey, 0);
						return 0;
				}
				return PlayerPrefs.GetInt(TotalCoinsStatsKey);
		}

		public static void SaveTotalCoinsStats(int coins) {
				int curr = GetTotalCoinsStats ();
				PlayerPrefs.SetInt (TotalCoinsStatsKey, curr + coins);
		}

		public static int GetTotalFlourStats() {
				if (!PlayerPrefs.HasKey(TotalFlourStatsKey))
				{
						PlayerPrefs.SetInt(TotalFlourStatsKey, 0);
						return 0;
				}
				return PlayerPrefs.GetInt(TotalFlourStatsKey);
		}

		/// <summary>
		/// Accumulates the flour statistic. IncreaseResource calls it with the added amount
		/// whenever wheat is added.
		/// </summary>
		public static void SaveTotalFourStats(int count) {
				int curr = GetTotalFlourStats ();
				PlayerPrefs.SetInt (TotalFlourStatsKey, curr + count);
		}

		public static int GetGardensPlayCountStats() {
				if (!PlayerPrefs.HasKey(GardensPlayCountStats))
				{
						PlayerPrefs.SetInt(GardensPlayCountStats, 0);
						return 0;
				}
				return PlayerPrefs.GetInt(GardensPlayCountStats);
		}

		public static void SaveGardensPlayCountStats(int count) {
				int curr = GetGardensPlayCountStats ();
				PlayerPrefs.SetInt (GardensPlayCountStats, curr + count);
		}

		public static int GetFairsCountStats() {
				if (!PlayerPrefs.HasKey(FairsCountStats))
				{
						PlayerPrefs.SetInt(FairsCountStats, 0);
						return 0;
				}
				return PlayerPrefs.GetInt(FairsCountStats);
		}

		public static void SaveFairsCountStats(int count) {
				int curr = GetFairsCountStats ();
				PlayerPrefs.SetInt (FairsCountStats, curr + count);
		}

		public static int GeResourcesCountStats() {
				if (!PlayerPrefs.HasKey(ResourcesCountStats))
				{
						PlayerPrefs.SetInt(ResourcesCountStats, 0);
						return 0;
				}
				return PlayerPrefs.GetInt(ResourcesCountStats);
		}

		public static void SaveResourcesCountStats(int count) {
				int curr = GeResourcesCountStats ();
				PlayerPrefs.SetInt (ResourcesCountStats, curr + count);
		}



		/// <summary>
		/// Besides updating the balance, this adds the same amount to the lifetime coin statistic
		/// and, while a fair is active, to the fair's coin tally. Example: a total of 45 plus 10
		/// gives 55, and if the tutorial is at step 11, 55 &gt; 50 advances it to step 12. The
		/// check uses the new total, so a gain that leaves the total at 50 or below does not
		/// advance the tutorial.
		/// </summary>
		public static void AddCoins(int coins)
		{
				int total = GetTotalCoins();
				total += coins;
				SaveTotalCoins(total);
				SaveTotalCoinsStats (coins);

				if (IsFairActve ()) {
						SaveFairCoins (coins);
				}

				if (TutorialController.GetTutorialStep() == 11 && total > 50) {
					TutorialController.SetTutorialStep(12);
				}
		}

		/// <summary>
		/// A running total kept apart from the coin balance. It is not published, and no Save
		/// follows.
		/// </summary>
		public static void AddBuildingCoins(int coins)
		{
			int buildingCoins = GetBuildingCoins();
			buildingCoins += coins;
			PlayerPrefs.SetInt (BuildingCoins, buildingCoins);
		}

		public static int GetBuildingCoins()
		{
			if (!PlayerPrefs.HasKey(BuildingCoins))
			{
				return 0;
			}
			return PlayerPrefs.GetInt(BuildingCoins);
		}

		/// <summary>
		/// Private because fair coins grow only through AddCoins while IsFairActve is true;
		/// ClearFairCoins resets them to 0.
		/// </summary>
		private static void SaveFairCoins(int coins) {
				int curr = GetFairCoins ();
				PlayerPrefs.SetInt (FairCoins, curr + coins);
		}

		/// <summary>
		/// A missing key is written as 0 through ClearFairCoins before 0 is returned.
		/// </summary>
		public static int GetFairCoins() {
				if (!PlayerPrefs.HasKey(FairCoins))
				{
						ClearFairCoins();
						return 0;
				}
				return PlayerPrefs.GetInt(FairCoins);
		}

		public static void ClearFairCoins() {
				PlayerPrefs.SetInt(FairCoins, 0);
		}

		/// <summary>
		/// Goes through SaveTotalCoins, so the change event fires, but statistics and fair coins
		/// stay as they are.
		/// </summary>
		public static void SpendCoins(int amount)
		{
				int total = GetTotalCoins();
				total -= amount;
				SaveTotalCoins(total);
		}

		/// <summary>
		/// Accumulates per field under PiesEarnedFromFieldCoins + fieldId; a field never saved
		/// reads 0.
		/// </summary>
		public static void SavePiesEarned(int fieldId, int coins)
		{
				string key = PiesEarnedFromFieldCoins + fieldId;
				int current = GetPiesEarned(fieldId);
				PlayerPrefs.SetInt(key, current + coins);
		}

		public static int GetPiesEarned(int fieldId)
		{
				string key = PiesEarnedFromFieldCoins + fieldId;
				if (!PlayerPrefs.HasKey(key))
				{
						return 0;
				}
				return PlayerPrefs.GetInt(key);

		}

		public static void SaveBakeryName(string name)
		{
				PlayerPrefs.SetString(BakeryNameKey, name);
				PlayerPrefs.Save();
		}

		/// <summary>
		/// A missing name returns string.Empty without being stored.
		/// </summary>
		public static string GetBakeryName()
		{
				if (!PlayerPrefs.HasKey(BakeryNameKey))
				{
						return string.Empty;
				}
				return PlayerPrefs.GetString(BakeryNameKey);

		}

		/// <summary>
		/// Per-pie sold count under PiesSoldOnLevelKey + pieId. It is reached only from
		/// SavePiesSoldCount, and only when pieId is not null.
		/// </summary>
		private static void SavePiesSoldOfType(string pieId, int count) {
				PlayerPrefs.SetInt (PiesSoldOnLevelKey + pieId, GetPiesSoldOfType (pieId) + count);
		}

		/// <summary>
		/// PlayerPrefs.GetInt returns 0 for a missing key, so pie types never sold read 0.
		/// </summary>
		public static int GetPiesSoldOfType(string pieId) {
				return PlayerPrefs.GetInt (PiesSoldOnLevelKey + pieId);
		}

		public static int GetPiesSoldCount()
		{
				if (!PlayerPrefs.HasKey(PiesSoldKey))
				{
						return 0;
				}
						return PlayerPrefs.GetInt(PiesSoldKey);
		}

		/// <summary>
		/// Adds to the overall sold total. When the user is logged in and the new total is a
		/// multiple of 10, it reports that total as a score through Unity's Social API, and the
		/// callback refreshes the leaderboard icon whether or not the report succeeded. Example: 8
		/// sold plus 2 gives 10, which is reported; 8 plus 3 gives 11, which is not. A jump from 8
		/// to 12 sends no report, because only the exact new total is tested.
		/// </summary>
		public static void SavePiesSoldCount(string pieId, int count)
		{
				int total = GetPiesSoldCount() + count;
				PlayerPrefs.SetInt(PiesSoldKey, total);

				if (HomeSceneController.IsUserLoggedIn && total % 10 == 0)
				{
					Social.ReportScore(total,
						"YOUR_LEADERBOARD_ID",
						(bool success) =>
             {
                 HomeSceneController.Instance().LeaderBoardButton.GetComponent<LeaderBoardsIcon>().UpdateUserScore();
             }
					);
				}
			
				// A null pieId updates only the overall total and leaves the per-type counts as
				// they are.
				if (pieId != null) {
						SavePiesSoldOfType (pieId, count);
				}

				// Save and both events come last, so listeners see totals that are already
				// written.
				PlayerPrefs.Save();
				EventsBus.Publish(new PiesUpdateEvent());
				EventsBus.Publish (new PiesSoldCountUpdated ());
		}

		/// <summary>
		/// Adds to the running lemonade sale total and saves at once. Unlike the pie version, it
		/// publishes no event.
		/// </summary>
		public static void LemonadesSoldCount(int count)
		{
			PlayerPrefs.SetInt(LemonadesSoldKey, GetLemonadesSoldCount() + count);
			PlayerPrefs.Save();
		}

		public static int GetLemonadesSoldCount()
		{
			if (!PlayerPrefs.HasKey(LemonadesSoldKey))
			{
				return 0;
			}
			return PlayerPrefs.GetInt(LemonadesSoldKey);
		}


		/// <summary>
		/// Same pattern as the lemonade sale total: it accumulates, saves at once and publishes no
		/// event.
		/// </summary>
		public static void SlicesSoldCount(int count)
		{
			PlayerPrefs.SetInt(SlicesSoldKey, GetSlicesSoldCount() + count);
			PlayerPrefs.Save();
		}

		public static int GetSlicesSoldCount()
		{
			if (!PlayerPrefs.HasKey(SlicesSoldKey))
			{
				return 0;
			}
			return PlayerPrefs.GetInt(SlicesSoldKey);
		}


		/// <summary>
		/// Writes every cached resource, not only the one that changed, then saves and publishes
		/// ResourcesUpdateEvent. Because of this, the cache must be loaded before any change.
		/// </summary>
		public static void SaveAllResources()
		{
				foreach (KeyValuePair<string, int> resource in ResourcesDictionary)
				{
						PlayerPrefs.SetInt(resource.Key, resource.Value);
				}
				PlayerPrefs.Save();
				EventsBus.Publish(new ResourcesUpdateEvent());
		}

		/// <summary>
		/// The type must be a key of ResourcesDictionary, or the indexer throws
		/// KeyNotFoundException. After the save, wheat gains also feed the flour statistic, and
		/// every gain feeds the resource count statistic. Example: adding 4 wheat to a stored 10
		/// stores 14 and adds 4 to both statistics.
		/// </summary>
		public static void IncreaseResource(string type, int value)
		{
				ResourcesDictionary[type] += value;
				SaveAllResources();
			if (type == WheatResource) {
				SaveTotalFourStats (value);
			}
				SaveResourcesCountStats(value);
		}

		/// <summary>
		/// Updates and saves the cache like IncreaseResource, but leaves the statistics as they
		/// are.
		/// </summary>
		public static void DecreaseRsource(string type, int value)
		{
				ResourcesDictionary[type] -= value;
				SaveAllResources();
		}

		/// <summary>
		/// The keys are copied into a list first, so no enumerator over the dictionary's own key
		/// collection is open while its values are written.
		/// </summary>
		public static void LoadResources()
		{
				var resourceKeys = new List<string>(ResourcesDictionary.Keys);
				foreach (var key in resourceKeys)
				{
						// A missing key loads as the starting amount: InitWheatAmount for wheat, 0
						// for the rest.
						ResourcesDictionary[key] = PlayerPrefs.GetInt(key, key == WheatResource ? InitWheatAmount : 0);
				}
		}

		/// <summary>
		/// Pie counts exist only in PlayerPrefs, under the key the caller passes, and a missing key
		/// starts from 0. No Save follows here.
		/// </summary>
		public static void IncreasePie(string pieKey, int value)
		{
				int pieCount = PlayerPrefs.GetInt(pieKey);
				PlayerPrefs.SetInt(pieKey, pieCount + value);
				EventsBus.Publish(new PiesUpdateEvent());
		}

		/// <summary>
		/// Removing pies counts as a sale: the same value goes to SavePiesSoldCount with pieId,
		/// which also saves and publishes PiesUpdateEvent.
		/// </summary>
		public static void DecreasePie(string pieKey, int value, string pieId)
		{
				int pieCount = PlayerPrefs.GetInt(pieKey);
				PlayerPrefs.SetInt(pieKey, pieCount - value);
				SavePiesSoldCount(pieId, value);
		}

		public static int GetPiesCount(string pieKey)
		{
				return PlayerPrefs.GetInt(pieKey);
		}

		/// <summary>
		/// Lemonade and slice methods follow the pie pattern, but they save at once and publish
		/// their own update events. Their decreases are not counted as sales here.
		/// </summary>
		public static void IncreaseLemonade(string lemonadeKey, int value)
		{
				int count = PlayerPrefs.GetInt(lemonadeKey);
				PlayerPrefs.SetInt(lemonadeKey, count + value);
				PlayerPrefs.Save();
				EventsBus.Publish(new LemonadesUpdateEvent());
		}

		public static void DecreaseLemonade(string lemonadeKey, int value)
		{
				int count = PlayerPrefs.GetInt(lemonadeKey);
				PlayerPrefs.SetInt(lemonadeKey, count - value);
				PlayerPrefs.Save();
				EventsBus.Publish(new LemonadesUpdateEvent());
		}

		public static int GetLemonadesCount(string lemKey)
		{
				return PlayerPrefs.GetInt(lemKey);
		}

		public static void IncreaseSlices(string sliceKey, int value)
		{
				int count = PlayerPrefs.GetInt(sliceKey);
				PlayerPrefs.SetInt(sliceKey, count + value);
				PlayerPrefs.Save();
				EventsBus.Publish(new SlicesUpdateEvent());
		}

		public static void DecreaseSlices(string sliceKey, int value)
		{
				int count = PlayerPrefs.GetInt(sliceKey);
				PlayerPrefs.SetInt(sliceKey, count - value);
				PlayerPrefs.Save();
				EventsBus.Publish(new SlicesUpdateEvent());
		}

		public static int GetSlicesCount(string sliceKey)
		{
				return PlayerPrefs.GetInt(sliceKey);
		}

		/// <summary>
		/// Searches FieldsData.FiledsRecourcesDictionary, whose outer keys are field ids as strings
		/// and whose inner int keys are compared with that field's progress level. The first match
		/// decides: the resource is available only if that field is built and the inner key is at
		/// or below its level. Example: an inner key of 2 on a built field at level 1 gives false,
		/// and at level 2 gives true. If nothing matches, the result is false.
		/// </summary>
		public static bool IsResourceAvailable(string resourceName) {
				foreach (KeyValuePair<string, Dictionary<int, string>> fieldItem in FieldsData.FiledsRecourcesDictionary) {
						foreach (KeyValuePair<int, string> resItem in fieldItem.Value) {
								if (resItem.Value == resourceName) {
										int fieldId = Convert.ToInt32 (fieldItem.Key);
										int fieldLevel = GetFieldProgressLevel (fieldId);
										if (IsFieldBuilt (fieldId)) {
												return resItem.Key <= fieldLevel;
										} else {
												return false;
										}
								}
						}
				}
				return false;
		}

		/// <summary>
		/// Scans fields 1 through MaxFields and keeps the result for the highest built one,
		/// counting three for each earlier field plus that field's level. Example: fields 1 to 3
		/// built, with field 3 at level 2, gives (3 - 1) * 3 + 2 = 8. Field 0 is not scanned, and
		/// if none of 1 to 10 is built the result is 0.
		/// </summary>
		public static int GetOpenedREsourcesCount() {
				var result = 0;
				for (int i = 1; i <= MaxFields; i++) {
						if (IsFieldBuilt (i)) {
								var currFieldLevel = GetFieldProgressLevel (i);
								result = (i - 1) * 3 + currFieldLevel;
						}
				}
				return result;
		}

		/// <summary>
		/// Returns true for every name and does not read its argument.
		/// </summary>
		public static bool IsPieAvailable(string pieName)
		{
				return true;
		}

    /// <summary>
    /// Reads IsBuilt and CurrentLevel from the object's FieldScript. IsBuilt is stored as "True" or
    /// "False" text, which IsFieldBuilt parses.
    /// </summary>
    public static void SaveFieldState(GameObject field, int id)
    {
        FieldScript fieldScript = field.GetComponent<FieldScript>();
        PlayerPrefs.SetString(FieldBuilt + id, fieldScript.IsBuilt.ToString());
        PlayerPrefs.SetInt(FieldProgressLevel + id, fieldScript.CurrentLevel);
				PlayerPrefs.Save();
    }

		/// <summary>
		/// Pushes the field's deadline further out by its restore time from
		/// FieldsData.FieldOneCountPlayRestoreTime, indexed by id. Example: with 30 seconds still
		/// pending and a restore time of 600, the new deadline is 630 seconds from now; with an
		/// expired timer, it is 600.
		/// </summary>
		public static void SpenFieldLife(int id) {
				var dateNow = System.DateTime.Now;
				// GetTimeLeft goes negative once a previous timer has expired; clamped to 0, the
				// added restore time then counts from now.
				var saveTime = Mathf.Max(0, GetTimeLeft(id, FieldType));
				saveTime += FieldsData.FieldOneCountPlayRestoreTime[id];
				dateNow = dateNow.AddSeconds(saveTime);
				PlayerPrefs.SetString(FieldType + TimeLeft + id, dateNow.ToBinary().ToString());	
				PlayerPrefs.Save();
		}

    /// <summary>
    /// Stores a single mill level under MillLevel; GetMillLevel returns 1 until one is saved.
    /// </summary>
    public static void SaveMillState(GameObject mill)
    {
        MillScript millScript = mill.GetComponent<MillScript>();
        PlayerPrefs.SetInt(MillLevel, millScript.CurrentLevel);
				PlayerPrefs.Save();
    }


		/// <summary>
		/// Writes the same key that SaveFieldState uses, without touching the built flag or calling
		/// Save.
		/// </summary>
		public static void SaveFieldLevel(int fieldId, int fieldLevel) {
				PlayerPrefs.SetInt(FieldProgressLevel + fieldId, fieldLevel);
		}

		/// <summary>
		/// Every value is keyed TruckType + name + id, so the generic readers take TruckType as
		/// their type: GetTimeLeft, GetTimeTotal, NeedToResetTimer, GetPieId and GetState. Seconds
		/// left become a deadline, while the total is stored as a plain float.
		/// </summary>
		public static void SaveTruckState(GameObject truck, int id)
    {
        TruckScript truckScript = truck.GetComponent<TruckScript>();
        float seconds = truckScript.SecondsLeft;
        float total = truckScript.SecondsTotal;
        SaveTruckSecondsLeft(id, seconds);
        SaveTruckSecondsTotal(id, total);
        PlayerPrefs.SetString(TruckType + ResetTimer + id, truckScript.NeedToResetTimer.ToString());
        PlayerPrefs.SetInt(TruckType + PieId + id, truckScript.SellingPieId);
        PlayerPrefs.SetString(TruckType + State + id, truckScript.State);
				PlayerPrefs.Save();
    }

		public static void SaveTruckSecondsTotal(int id, float secondsTotal)
		{
				PlayerPrefs.SetFloat(TruckType + TimeTotal + id, secondsTotal);
		}

		public static float GetTimeTotal(int id, string type)
		{
				return PlayerPrefs.GetFloat(type + TimeTotal + id);
		}

    /// <summary>
    /// Turns the remaining seconds into an absolute deadline. GetTimeLeft(id, TruckType) turns it
    /// back, reduced by the time elapsed since. No Save runs here; SaveTruckState saves afterwards.
    /// </summary>
    public static void SaveTruckSecondsLeft(int id, float secondsLeft)
    {
        System.DateTime dateNow = System.DateTime.Now;
        dateNow = dateNow.AddSeconds(secondsLeft);
        PlayerPrefs.SetString(TruckType + TimeLeft + id, dateNow.ToBinary().ToString());
    }

		/// <summary>
		/// The deadline is stored per id, but the lives go to one shared key with no id, which
		/// GetLifesCount reads. No Save follows.
		/// </summary>
		public static void SaveEnergyState(int id, float secondsLeft, int lifes)
		{
				System.DateTime dateNow = System.DateTime.Now;
				dateNow = dateNow.AddSeconds(secondsLeft);
				PlayerPrefs.SetString(EnergyType + TimeLeft + id, dateNow.ToBinary().ToString());
				PlayerPrefs.SetInt(EnergyType + LifesLeft, lifes);
		}
		private static string FAIR_BUILDING_KEY = "FairBuildingKey";
		private static string SECONDS_PROGRESS = "SecondsProgress";
		private static string FAIR_SECONDS_PROGRESS = "FAIR_SECONDS_PROGRESS";
		private static string COINS_EARNED = "COINS_EARNED";
		private static string COINS_COLLECTED = "COINS_COLLECTED";

		/// <summary>
		/// Global fair progress is stored under FAIR_SECONDS_PROGRESS alone. The per-building
		/// values below add the FAIR_BUILDING_KEY prefix and append the id to the same word, so the
		/// keys do not collide.
		/// </summary>
		public static void SaveFairSecondsProgress(float seconds)
		{
			PlayerPrefs.SetFloat(FAIR_SECONDS_PROGRESS, seconds);
		}

		/// <summary>
		/// Stores 0 on the first read.
		/// </summary>
		public static float GetFairSecondsProgressOnClose()
		{
			if (!PlayerPrefs.HasKey(FAIR_SECONDS_PROGRESS))
			{
				PlayerPrefs.SetFloat(FAIR_SECONDS_PROGRESS, 0);
			}
			return PlayerPrefs.GetFloat(FAIR_SECONDS_PROGRESS);
		}

		/// <summary>
		/// Deadline under FairTimerType + TimeLeft + id, which GetTimeLeft(id, FairTimerType) reads
		/// back.
		/// </summary>
		public static void SaveFairTimer(int id, float secondsLeft)
		{
				System.DateTime dateNow = System.DateTime.Now;
				dateNow = dateNow.AddSeconds(secondsLeft);
				PlayerPrefs.SetString(FairTimerType + TimeLeft + id, dateNow.ToBinary().ToString());
		}

		public static void SaveBuildingSecondsWorkig(int id, float seconds)
		{
			PlayerPrefs.SetFloat(FAIR_BUILDING_KEY + SECONDS_PROGRESS + id, seconds);
		}

		/// <summary>
		/// Each per-building getter stores 0 when its key is missing, so the 0 default passed to
		/// GetFloat afterwards is never the value returned.
		/// </summary>
		public static float GetBuildingSecondsWorking(int id)
		{
			if (!PlayerPrefs.HasKey(FAIR_BUILDING_KEY + SECONDS_PROGRESS + id)) {
				PlayerPrefs.SetFloat(FAIR_BUILDING_KEY + SECONDS_PROGRESS + id, 0);
			}
			return PlayerPrefs.GetFloat(FAIR_BUILDING_KEY + SECONDS_PROGRESS  + id, 0);
		}

		public static void SaveBuildingSecondsFairWorking(int id, float seconds)
		{
			PlayerPrefs.SetFloat(FAIR_BUILDING_KEY + FAIR_SECONDS_PROGRESS + id, seconds);
		}

		/// <summary>
		/// Overwrites the stored amount rather than adding to it, unlike AddBuildingCoins. The key
		/// has no FAIR_BUILDING_KEY prefix.
		/// </summary>
		public static void SaveCoinsCollectedFromBuilding(int id, int amount)
		{
			PlayerPrefs.SetInt(COINS_COLLECTED + id, amount);
		}

		public static int GetCoinsCollectedFromBuilding(int id)
		{
			return PlayerPrefs.GetInt(COINS_COLLECTED + id, 0);
		}

		public static float GetBuildingFairSecondsFairWorking(int id)
		{
			if (!PlayerPrefs.HasKey(FAIR_BUILDING_KEY + FAIR_SECONDS_PROGRESS + id)) {
				PlayerPrefs.SetFloat(FAIR_BUILDING_KEY + FAIR_SECONDS_PROGRESS + id, 0);
			}
			return PlayerPrefs.GetFloat(FAIR_BUILDING_KEY + FAIR_SECONDS_PROGRESS  + id, 0);
		}

		public static void SaveFairBuildingCoinsEarned(int id, float coins)
		{
			PlayerPrefs.SetFloat(FAIR_BUILDING_KEY + COINS_EARNED + id, coins);
		}

		public static float GetFairBuildingCoinsEarned(int id)
		{
			if (!PlayerPrefs.HasKey(FAIR_BUILDING_KEY + COINS_EARNED + id)) {
				PlayerPrefs.SetFloat(FAIR_BUILDING_KEY + COINS_EARNED + id, 0);
			}
			return PlayerPrefs.GetFloat(FAIR_BUILDING_KEY + COINS_EARNED + id, 0);
		}

		private static string GAIM_CLOSE_TIME = "GameCloseTime";

		/// <summary>
		/// Records the current time without calling Save; GetGameWasClosedInSeconds measures from
		/// this value.
		/// </summary>
		public static void SaveGameCloseTime()
		{
				PlayerPrefs.SetString(GAIM_CLOSE_TIME, System.DateTime.Now.ToBinary().ToString());
		}

		/// <summary>
		/// Returns the seconds elapsed since the saved close time, without clamping. A missing key
		/// is first set to now, so the first call returns about 0. Example: closed at 10:00:00 and
		/// read at 10:05:00 gives 300.
		/// </summary>
		public static float GetGameWasClosedInSeconds()
		{
				if (!PlayerPrefs.HasKey(GAIM_CLOSE_TIME))
				{
						PlayerPrefs.SetString(GAIM_CLOSE_TIME, System.DateTime.Now.ToBinary().ToString());
				}

				System.DateTime now = System.DateTime.Now;
				long binaryTime = Convert.ToInt64(PlayerPrefs.GetString(GAIM_CLOSE_TIME));
				System.DateTime closeTime = System.DateTime.FromBinary(binaryTime);
				TimeSpan differenceBetweenDates = now.Subtract(closeTime);
				return GeneralUtils.DoubleToFloat(differenceBetweenDates.TotalSeconds);
		}

		/// <summary>
		/// Deadline under StartingPackageTimerType + TimeLeft + id, which GetTimeLeft reads back.
		/// </summary>
		public static void SaveStartingPAckageTimer(int id, float secondsLeft)
		{
		  System.DateTime dateNow = System.DateTime.Now;
			dateNow = dateNow.AddSeconds(secondsLeft);
			PlayerPrefs.SetString(StartingPackageTimerType + TimeLeft + id, dateNow.ToBinary().ToString());
		}

		/// <summary>
		/// An int flag that stores 0 on its first read.
		/// </summary>
		public static int isSaleStarted()
		{
				if (!PlayerPrefs.HasKey(SaleStartedKey))
				{
						SaveSaleState(0);
				}
				return PlayerPrefs.GetInt(SaleStartedKey);
		}
		public static void SaveSaleState(int value)
		{
				PlayerPrefs.SetInt(SaleStartedKey, value);
		}

		/// <summary>
		/// Returns InitialLifesCount (10 unless changed at run time) while nothing is saved,
		/// without storing it.
		/// </summary>
		public static int GetLifesCount() {
				if (!PlayerPrefs.HasKey(EnergyType + LifesLeft))
				{
						return InitialLifesCount;
				}
				return PlayerPrefs.GetInt(EnergyType + LifesLeft);
		}

		/// <summary>
		/// Generic readers for the values SaveTruckState writes. A missing key gives 0 here and an
		/// empty string in GetState.
		/// </summary>
		public static int GetPieId(int id, string type) {
				return PlayerPrefs.GetInt (type + PieId + id);
		}

		public static string GetState(int id, string type) {
				return PlayerPrefs.GetString(type + State + id);
		}

    /// <summary>
    /// A missing value is saved as -9.8f and then read back, so this default persists after the
    /// first call.
    /// </summary>
    public static float GetLastCameraPosition()
    {
        if (!PlayerPrefs.HasKey(LastCameraPosition))
        {
            SaveCameraPosition(-9.8f);
        }

        return PlayerPrefs.GetFloat(LastCameraPosition);
    }

		/// <summary>
		/// Returns the seconds until the deadline saved under type + TimeLeft + id. The result goes
		/// negative once the deadline has passed and is not clamped, which SpenFieldLife relies on.
		/// A missing key is set to now and reads about 0. Example: a deadline saved 120 seconds
		/// ahead and read 50 seconds later gives 70; read 200 seconds later, it gives -80.
		/// </summary>
		public static float GetTimeLeft(int id, string type)
    {
				if (!PlayerPrefs.HasKey(type + TimeLeft + id))
        {
						PlayerPrefs.SetString(type + TimeLeft + id, System.DateTime.Now.ToBinary().ToString());
        }

        System.DateTime now = System.DateTime.Now;
				long binaryTime = Convert.ToInt64(PlayerPrefs.GetString(type + TimeLeft + id));
        System.DateTime deadline = System.DateTime.FromBinary(binaryTime);
        TimeSpan differenceBetweenDates = deadline.Subtract(now);
        return GeneralUtils.DoubleToFloat(differenceBetweenDates.TotalSeconds);
    }

    /// <summary>
    /// Field 0 counts as built without any stored flag; other ids are built only when "True" is
    /// stored for them.
    /// </summary>
    public static bool IsFieldBuilt(int id)
    {
        if (id == 0)
        {
            return true;
        }
        switch (PlayerPrefs.GetString(FieldBuilt + id))
        {
            case "True":
                return true;
            case "False":
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// A missing key, or any text other than "True", reads as false.
    /// </summary>
    public static bool NeedToResetTimer(int id, string type)
    {
        if (!PlayerPrefs.HasKey(type + ResetTimer + id))
        {
						return false;
        }
        switch (PlayerPrefs.GetString(type + ResetTimer + id))
        {
            case "True":
                return true;
            case "False":
                return false;
            default:
                return false;
        }
    }

		/// <summary>
		/// Fields with no saved level report level 1.
		/// </summary>
		public static int GetFieldProgressLevel(int id) {
		        if (!PlayerPrefs.HasKey(FieldProgressLevel + id))
		        {
		            return 1;
		        }

		        return PlayerPrefs.GetInt(FieldProgressLevel + id);
		}

    public static int GetMillLevel()
    {
        if (!PlayerPrefs.HasKey(MillLevel))
        {
            return 1;
        }

        return PlayerPrefs.GetInt(MillLevel);
    }

    public static void SaveCameraPosition(float y)
    {
        PlayerPrefs.SetFloat(LastCameraPosition, y);
    }

    public static void SaveOpenedBookTabId(int id)
    {
        PlayerPrefs.SetInt(OpenedTabId, id);
				PlayerPrefs.Save();
    }


    /// <summary>
    /// A missing tab id is saved as 1, with Save, and then returned.
    /// </summary>
    public static int GetOpenedBookTabId()
    {
        if (!PlayerPrefs.HasKey(OpenedTabId))
        {
            SaveOpenedBookTabId(1);
        }

        return PlayerPrefs.GetInt(OpenedTabId);
    }

    /// <summary>
    /// The defaults differ: trucks start with 1 opened and buildings with 0
    /// (GetOpenedBuildingsNumber below). Neither default is written.
    /// </summary>
    public static int GetOpenedTrucksCount()
    {
        if (!PlayerPrefs.HasKey(TrucksCount))
        {
            return 1;
        }
        return PlayerPrefs.GetInt(TrucksCount);
    }

    public static void SaveOpenedTrucksCount(int count)
    {
        PlayerPrefs.SetInt(TrucksCount, count);
				PlayerPrefs.Save();
    }


    public static int GetOpenedBuildingsNumber()
    {
        if (!PlayerPrefs.HasKey(BuildingsCount))
        {
            return 0;
        }
        return PlayerPrefs.GetInt(BuildingsCount);
    }

    public static void SaveOpenedBuildingsNumber(int count)
    {
        PlayerPrefs.SetInt(BuildingsCount, count);
				PlayerPrefs.Save();
    }

    public static void SaveBakeryRating(int ratingLevel)
    {
        PlayerPrefs.SetInt(BakeryRatingKey, ratingLevel);
				PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 1 while nothing is saved, without storing it.
    /// </summary>
    public static int GetBakeryRating()
    {
        if (!PlayerPrefs.HasKey(BakeryRatingKey))
        {
            return 1;
        }
        return PlayerPrefs.GetInt(BakeryRatingKey);
    }

		public const int BANANA_LEM_AVAILABLE_FROM = 15;
		public const int STRAWBERRY_LEM_AVAILABLE_FROM = 30;


    public static void SaveBakeryGrade(int bakeryGrade)
    {
        PlayerPrefs.SetInt(BakeryGradeKey, bakeryGrade);
				PlayerPrefs.Save();
    }

    /// <summary>
    /// Unlike GetBakeryRating, a missing grade is written as 1 and saved before 1 is returned.
    /// </summary>
    public static int GetBakeryGrade()
    {
        if (!PlayerPrefs.HasKey(BakeryGradeKey))
        {
					SaveBakeryGrade(1);
            return 1;
        }
        return PlayerPrefs.GetInt(BakeryGradeKey);
    }

		/// <summary>
		/// Returns the highest built id among 1 through MaxFields - 1, or 1 if none of them is
		/// built. Example: fields 1, 2 and 5 built gives 5.
		/// </summary>
		public static int MaxFieldOpened() {
				var result = 1;
				for (int i = 1; i < MaxFields; i++) {
						if (IsFieldBuilt (i)) {
								result = i;
						}
				}
				return result;
		}

		/// <summary>
		/// Adds one to the current streak and to the total, saves, then raises the stored best
		/// streak if the new streak exceeds it. Example: streak 3 with best 3 becomes streak 4 with
		/// best 4; streak 1 with best 6 leaves the best at 6.
		/// </summary>
		public static void SaveFlawlessInARow() {
				PlayerPrefs.SetInt(FlawlessInARowKey, GetFlawlessInARow() + 1);
				PlayerPrefs.SetInt(FlawlessTotalKey, GetFlawlessTotal() + 1);
				PlayerPrefs.Save();
				if (GetMaxFlawlessInARow() < GetFlawlessInARow()) {
						PlayerPrefs.SetInt(MaxFlawlessInARowKey, GetFlawlessInARow());
						PlayerPrefs.Save();
				}
		}

		/// <summary>
		/// Clears only the current streak; the total and the best streak stay as they are.
		/// </summary>
		public static void ResetFlawlessInARow() {
				PlayerPrefs.SetInt(FlawlessInARowKey, 0);
		}

		public static int GetFlawlessInARow() {
				if(!PlayerPrefs.HasKey(FlawlessInARowKey)) {
						PlayerPrefs.SetInt(FlawlessInARowKey, 0);
				}
				return PlayerPrefs.GetInt(FlawlessInARowKey);
		}

		public static int GetFlawlessTotal() {
				if(!PlayerPrefs.HasKey(FlawlessTotalKey)) {
						PlayerPrefs.SetInt(FlawlessTotalKey, 0);
				}
				return PlayerPrefs.GetInt(FlawlessTotalKey);
		}

		public static int GetMaxFlawlessInARow() {
				if(!PlayerPrefs.HasKey(MaxFlawlessInARowKey)) {
						PlayerPrefs.SetInt(MaxFlawlessInARowKey, 0);
				}
				return PlayerPrefs.GetInt(MaxFlawlessInARowKey);
		}

		/// <summary>
		/// Uses the same text-flag rule as the hint flags. The setters below can only store "True",
		/// so through this class these flags never go back to false.
		/// </summary>
		public static bool IsBugsExplained() {
			if(!PlayerPrefs.HasKey(IsBugExplainedKey)) {
				return false;
			}
			switch (PlayerPrefs.GetString (IsBugExplainedKey)) {
			case "True":
				return true;
			case "False":
				return false;
			default:
				return false;
			}
		}

		public static bool IsLoginDenied() {
			if(!PlayerPrefs.HasKey(Is_Login_Denied)) {
				return false;
			}
			switch (PlayerPrefs.GetString (Is_Login_Denied)) {
			case "True":
					return true;
			case "False":
					return false;
			default:
					return false;
			}
		}

		public static void SetLoginDenied() {
			PlayerPrefs.SetString (Is_Login_Denied, "True");
		}

		public static void SetBugsExplained() {
			PlayerPrefs.SetString (IsBugExplainedKey, "True");
		}

		public static bool IsNetExplained() {
			if(!PlayerPrefs.HasKey(IsNETExplainedKey)) {
				return false;
			}
			switch (PlayerPrefs.GetString (IsNETExplainedKey)) {
			case "True":
				return true;
			case "False":
				return false;
			default:
				return false;
			}
		}

		public static void SetNetExplained() {
			PlayerPrefs.SetString (IsNETExplainedKey, "True");
		}

}
