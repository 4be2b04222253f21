/*
 * Holds fixed bux prices: flat constants for single purchases, plus small tables keyed by a count
 * from 1 to 5.
 */
using System.Collections.Generic;

public class BuxPricesData
{
	public const int FairBuxPrice = 10;
	public const int DoubleResourcesBuxPrice = 1;
	public const int DoubleLemonadesBuxPrice = 2;
	public const int BuyResourceBuxPrice = 1;
    public const int BuyResourceSlicePrice = 2;
    public const int BuySunBuxPrice = 5;
	/// <summary>
	/// The first step costs 400 and each of keys 2 to 5 costs 50; a key outside 1 to 5 has no
	/// entry.
	/// </summary>
	public static Dictionary<int, int> AddTruckPriceDyctionary = new Dictionary<int, int> {
		{ 1, 400 },
		{ 2, 50 },
		{ 3, 50 },
		{ 4, 50 },
		{ 5, 50 }
	};

	public static Dictionary<int, int> AddBuildingPriceDyctionary = new Dictionary<int, int> {
		{ 1, 400 },
		{ 2, 50 },
		{ 3, 50 },
		{ 4, 50 },
		{ 5, 50 }
	};
    /// <summary>
    /// The price equals the key, so key 3 costs 3.
    /// </summary>
    public static Dictionary<int, int> FastenVehicleBuxPriceDictionary = new Dictionary<int, int> {
        { 1, 1 },
        { 2, 2 },
        { 3, 3 },
        { 4, 4 },
        { 5, 5 }
    };
}
