/*
 * Static lookup tables that describe each pie by an integer id from 1 to 31: the level it belongs
 * to, its field, its price and the resources needed to make it. All tables are public static
 * fields, built once when the class is first used and shared by every reader, so code that changes
 * one changes it for all callers. GetPieOnLevel reads PieLevelDictionary in reverse, turning a
 * level back into a pie id.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiesData {
  /// <summary>
  /// A single constant, separate from the per-pie values in PiePriceDictionary below.
  /// </summary>
  public const int PiePrice = 1;

	/// <summary>
	/// Maps pie id to level, always id minus one, so levels run 0 to 30. Each level value appears
	/// once, which GetPieOnLevel relies on to give one answer.
	/// </summary>
	public static Dictionary<int, int> PieLevelDictionary = new Dictionary<int, int> () {
		{1, 0},
		{2, 1},
		{3, 2},
		{4, 3},
		{5, 4}, 
		{6, 5},
		{7, 6}, 
		{8, 7},
		{9, 8},
		{10, 9},
		{11, 10},
		{12, 11},
		{13, 12},
		{14, 13},
		{15, 14},
		{16, 15},
		{17, 16},
		{18, 17},
		{19, 18},
		{20, 19},
		{21, 20},
		{22, 21},
		{23, 22},
		{24, 23},
		{25, 24},
		{26, 25},
		{27, 26},
		{28, 27},
		{29, 28},
		{30, 29},
		{31, 30}
	};

	/// <summary>
	/// Maps pie id to field number. Field 1 holds four pies (ids 1 to 4), and every later field
	/// holds three, up to field 10 with ids 29 to 31. For example, pie 14 falls in field 5.
	/// </summary>
	public static Dictionary<int, int> PieFieldDictionary = new Dictionary<int, int> () {
		{1, 1},
		{2, 1},
		{3, 1},
		{4, 1},
		{5, 2}, 
		{6, 2},
		{7, 2}, 
		{8, 3},
		{9, 3},
		{10, 3},
		{11, 4},
		{12, 4},
		{13, 4},
		{14, 5},
		{15, 5},
		{16, 5},
		{17, 6},
		{18, 6},
		{19, 6},
		{20, 7},
		{21, 7},
		{22, 7},
		{23, 8},
		{24, 8},
		{25, 8},
		{26, 9},
		{27, 9},
		{28, 9},
		{29, 10},
		{30, 10},
		{31, 10}
	};

	/// <summary>
	/// Maps pie id to price. Field 1 runs 3, 5, 10, 15. Each later field then repeats 5, 10, 15 in
	/// id order, so the first pie of each field is the cheapest. For example, pie 8 costs 5 and pie
	/// 10 costs 15.
	/// </summary>
	public static Dictionary<int, int> PiePriceDictionary = new Dictionary<int, int>() {
    {1, 3},
    {2, 5},
    {3, 10},
    {4, 15},
    {5, 5},
    {6, 10},
    {7, 15},
    {8, 5},
    {9, 10},
    {10, 15},
    {11, 5},
    {12, 10},
    {13, 15},
    {14, 5},
    {15, 10},
    {16, 15},
    {17, 5},
    {18, 10},
    {19, 15},
    {20, 5},
    {21, 10},
    {22, 15},
    {23, 5},
    {24, 10},
    {25, 15},
    {26, 5},
    {27, 10},
    {28, 15},
    {29, 5},
    {30, 10},
    {31, 15}
  };

  /// <summary>
  /// Maps pie id to numbered ingredient slots, and each slot maps a resource name to an amount.
  /// Slot 0 is always one WheatResource. Pies 2 to 31 also have slot 1, which holds two of a
  /// resource that differs for each pie, while pie 1 has only slot 0. Resource names are plain
  /// strings, so a misspelled key compiles but no lookup will match it.
  /// </summary>
  public static Dictionary<int, Dictionary<int, Dictionary<string, int>>> ResourcesNeededDictionary = new Dictionary<int, Dictionary<int, Dictionary<string, int>>>() {
        {1, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}}
			}},
		{2, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"AppleResource", 2}}}
			}},
		{3, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"BananaResource", 2}}}
			}},
		{4, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"StrawberryResource", 2}}}
			}},
		{5, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"OnionResource", 2}}}
			}},
		{6, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"PumpkinResource", 2}}}
			}},
		{7, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"PeasResource", 2}}}
			}},
		{8, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"RaspberryResource", 2}}}
			}},
		{9, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"ChampignonResource", 2}}}
			}},
		{10, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"CarrotResource", 2}}}
			}},
		{11, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"PlumResource", 2}}}
			}},
		{12, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"BroccoliResource", 2}}}
			}},
		{13, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"CranberryResource", 2}}}
			}},
		{14, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"BeansResource", 2}}}
			}},
		{15, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"GrapefruitResource", 2}}}
			}},
		{16, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"CornResource", 2}}}
			}},
		{17, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"LeekResource", 2}}}
			}},
		{18, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"EggplantResource", 2}}}
			}},
		{19, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"PineappleResource", 2}}}
			}},
		{20, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"KiwiResource", 2}}}
			}},
		{21, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"FigsResource", 2}}}
			}},
		{22, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"PepperResource", 2}}}
			}},
		{23, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"GarnetResource", 2}}}
			}},
		{24, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"AsparagusResource", 2}}}
			}},
		{25, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"AvocadoResource", 2}}}
			}},
		{26, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"CoconutResource", 2}}}
			}},
		{27, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"PhysalisResource", 2}}}
			}},
		{28, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"DragonResource", 2}}}
			}},
		{29, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"ArtichokeResource", 2}}}
			}},
		{30, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"PassionFruitResource", 2}}}
			}},
		{31, new Dictionary<int, Dictionary<string, int>>() {
			{0, new Dictionary<string, int>(){{"WheatResource", 1}}},
			{1, new Dictionary<string, int>(){{"GuavaResource", 2}}}
			}}
		};

	/// <summary>
	/// Reverse lookup from level to pie id, done as a linear scan because the table is keyed by pie
	/// id, not level. For example, level 0 returns 1 and level 30 returns 31. A level outside 0 to
	/// 30 matches nothing and reaches the -1 sentinel, which callers must check before using the
	/// result as a key.
	/// </summary>
	public static int GetPieOnLevel(int levelId){
		foreach(KeyValuePair<int, int> pieLevel in PieLevelDictionary){
			if(pieLevel.Value == levelId){
				return pieLevel.Key;
			}
		}
		// Reached only when no entry has this level.
		return -1;
	}



}
