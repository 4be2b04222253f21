/*
 * Static tables for fields: which resources each field yields, what building and upgrading each
 * field costs, and per-key mill prices and restore values. GetFiedlKeyByResourceKey maps a
 * resource name back to its field key. isEnoughMoneyForUpgradeOrBuild reads SaveLoadController
 * state to find the next field to build or upgrade, then checks the coin total against these
 * tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldsData : MonoBehaviour
{
	public const int MaxFieldsCount = 10;
	/// <summary>
	/// Keys are the strings "0" to "10". Each inner table maps a slot from 1 to 3 to a resource
	/// name, except "0", which holds only WheatResource. No name appears under two fields, so a
	/// name identifies one field.
	/// </summary>
	public static Dictionary<string, Dictionary<int, string>> FiledsRecourcesDictionary = new Dictionary<string, Dictionary<int, string>>{
		{ "0", new Dictionary<int, string> {
				{ 1, "WheatResource" }
			}
		},
		{ "1", new Dictionary<int, string> {
				{ 1, "AppleResource" },
				{ 2, "BananaResource" },
				{ 3, "StrawberryResource" },
			}
		},
		{ "2", new Dictionary<int, string> {
				{ 1, "OnionResource" },
				{ 2, "PumpkinResource" },
				{ 3, "PeasResource" },
			}
		},
		{ "3", new Dictionary<int, string> {
				{ 1, "RaspberryResource" },
				{ 2, "ChampignonResource" },
				{ 3, "CarrotResource" },
			}
		},
		{ "4", new Dictionary<int, string> {
				{ 1, "PlumResource" },
				{ 2, "BroccoliResource" },
				{ 3, "CranberryResource" },
			}
		},
		{ "5", new Dictionary<int, string> {
				{ 1, "BeansResource" },
				{ 2, "GrapefruitResource" },
				{ 3, "CornResource" },
			}
		},
		{ "6", new Dictionary<int, string> {
				{ 1, "LeekResource" },
				{ 2, "EggplantResource" },
				{ 3, "PineappleResource" },
			}
		},
		{ "7", new Dictionary<int, string> {
				{ 1, "KiwiResource" },
				{ 2, "FigsResource" },
				{ 3, "PepperResource" },
			}
		},
		{ "8", new Dictionary<int, string> {
				{ 1, "GarnetResource" },
				{ 2, "AsparagusResource" },
				{ 3, "AvocadoResource" },
			}
		},
		{ "9", new Dictionary<int, string> {
				{ 1, "CoconutResource" },
				{ 2, "PhysalisResource" },
				{ 3, "DragonResource" },
			}
		},
		{ "10", new Dictionary<int, string> {
				{ 1, "ArtichokeResource" },
				{ 2, "PassionFruitResource" },
				{ 3, "GuavaResource" },
			}
		}
	};
	/// <summary>
	/// Cost to build field n, for n from 1 to 10.
	/// </summary>
	public static Dictionary<int, int> FieldBuildPrice = new Dictionary<int, int> {
		{ 1, 10 },
		{ 2, 160 },
		{ 3, 350 },
		{ 4, 380 },
		{ 5, 800 },

		{ 6, 1000 },
		{ 7, 1500 },
		{ 8, 2500 },
		{ 9, 6000 },
		{ 10, 20000 }
	};
	/// <summary>
	/// The outer key is the field number 1 to 10 and the inner key is the field's current progress
	/// level 1 to 3. The level 3 entry is 0 for fields 1 to 6 and 30 for fields 7 to 10.
	/// </summary>
	public static Dictionary<int, Dictionary<int, int>> UpgradePriceDictionary = new Dictionary<int, Dictionary<int, int>> {
		{ 1, new Dictionary<int, int> {
				{ 1, 50 },
				{ 2, 80 },
				{ 3, 0 },
			}
		},
		{ 2, new Dictionary<int, int> {
				{ 1, 200 },
				{ 2, 270 },
				{ 3, 0 },
			}
		},
		{ 3, new Dictionary<int, int> {
				{ 1, 360 },
				{ 2, 370 },
				{ 3, 0 },
			}
		},
		{ 4, new Dictionary<int, int> {
				{ 1, 390 },
				{ 2, 400 },
				{ 3, 0 },
			}
		},
		{ 5, new Dictionary<int, int> {
				{ 1, 850 },
				{ 2, 900 },
				{ 3, 0 },
			}
		},
		{ 6, new Dictionary<int, int> {
				{ 1, 1050 },
				{ 2, 1100 },
				{ 3, 0 },
			}
		},
		{ 7, new Dictionary<int, int> {
				{ 1, 2000 },
				{ 2, 2300 },
				{ 3, 30 },
			}
		},
		{ 8, new Dictionary<int, int> {
				{ 1, 5000 },
				{ 2, 5500 },
				{ 3, 30 },
			}
		},
		{ 9, new Dictionary<int, int> {
				{ 1, 10000 },
				{ 2, 12000 },
				{ 3, 30 },
			}
		},
		{ 10, new Dictionary<int, int> {
				{ 1, 25000 },
				{ 2, 50000 },
				{ 3, 30 },
			}
		}
	};

	/// <summary>
	/// Keys run 0 to 2.
	/// </summary>
	public static Dictionary<int, int> MillUpgradePriceDyctionary = new Dictionary<int, int> {
		{ 0, 1000 },
		{ 1, 1000 },
		{ 2, 1500 }
	};

    /// <summary>
    /// Holds values for keys 0 to 10; only keys 0, 1 and 2 differ from 60.
    /// </summary>
    public static Dictionary<int, int> FieldOneCountPlayRestoreTime = new Dictionary<int, int> {
        { 0, 30 },
        { 1, 60 },
        { 2, 90 },
        { 3, 60 },
        { 4, 60 },
        { 5, 60 },
        { 6, 60 },
        { 7, 60 },
        { 8, 60 },
        { 9, 60 },
        { 10, 60 }
    };

	/// <summary>
	/// Scans every field and returns the key of the one whose resource list holds resourceKey. An
	/// unknown name falls through to "0", the same key WheatResource maps to, so the result cannot
	/// tell the two apart.
	/// </summary>
	public static string GetFiedlKeyByResourceKey (string resourceKey)
	{
		string fieldId = "0";
		foreach (var fieldItem in FiledsRecourcesDictionary) {
			if (fieldItem.Value.ContainsValue (resourceKey)) {
				fieldId = fieldItem.Key;
			}
		}

		return fieldId;
	}

	/// <summary>
	/// Walks fields 1 to 10 in order and answers only for the first field that still needs work. A
	/// built field below progress level 3 is checked against its upgrade price, and an unbuilt
	/// field against its build price. Built fields at level 3 or above are skipped, and false comes
	/// back when all ten are. Example: with field 1 built at level 3 and field 2 built at level 1,
	/// 250 coins gives 250 &gt;= 200, which is true.
	/// </summary>
	public static bool isEnoughMoneyForUpgradeOrBuild (int currentLevel)
	{
		for (int n=1; n<=MaxFieldsCount; n++) {
			if (SaveLoadController.IsFieldBuilt (n)) {
				if (SaveLoadController.GetFieldProgressLevel (n) < 3) {
					return SaveLoadController.GetTotalCoins () >= UpgradePriceDictionary [n] [SaveLoadController.GetFieldProgressLevel (n)];
				}
			} else {
				// Fields after the first unbuilt one are never examined.
				return SaveLoadController.GetTotalCoins () >= FieldBuildPrice [n];
			}
		}

		return false;

	}
}
