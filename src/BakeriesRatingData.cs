/*
 * Static tables that drive the bakery league: five grades of nine rival bakeries, the pies-sold
 * counts at which each rating number is reached, and what each rating unlocks or pays out.
 * BakeryRatingController reads PiesSoldRatingDictionary for each pie count to set the rating, then
 * looks the new rating up in the reward, truck and building tables. The grade lists feed both
 * grade promotion and the ranked display. The tables are mutable static fields, so any code that
 * changes them changes them for every reader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BakeriesRatingData
{

    /// <summary>
    /// One row of a league table. isUser is false for every rival here and is set true only on the
    /// player's own row, which the ranking code uses to break ties in the player's favour.
    /// </summary>
    public struct BakeryData
    {
        public String Title;
        public int Rating;
        public Boolean isUser;
    }

    /// <summary>
    /// Keys of the inner maps in RatingRewardDictionary. GiveNewRatingReward switches on these
    /// exact strings, so a key spelled differently matches no case and grants nothing. PIE_ID is
    /// read from the same inner map as a PIES_REWARD entry.
    /// </summary>
    public const String COIN_REWARD = "coinReward";
    public const String BUX_REWARD = "buxReward";
    public const String RESOURCE_REWARD = "resourceReward";
    public const String PIES_REWARD = "piesReward";
    public const String CUSTOMER_SKIN_REWARD = "customerSkinReward";
    public const String PIE_ID = "pieId";
    public const String TRUCK_REWARD = "truckReward";
    public const String FAIR_REWARD = "fairReward";

    /// <summary>
    /// Each grade list holds nine rivals from highest to lowest rating. The first entry's rating is
    /// the pies-sold count that promotes the player to the next grade, because promotion compares
    /// the count with the highest rival rating: 60 pies moves grade 1 to grade 2. Each grade's top
    /// value (60, 500, 1000, 2000, 5000) is also a key in PiesSoldRatingDictionary, for ratings 10,
    /// 20, 30, 40 and 50.
    /// </summary>
    public static List<BakeryData> Bakeries1Grade = new List<BakeryData>()
    {
        new BakeryData() { Title = "The CinnaMan", Rating = 60 },
        new BakeryData() { Title = "The Bread Box", Rating = 40 },
        new BakeryData() { Title = "Flour Shower", Rating = 35 },
        new BakeryData() { Title = "Skippity Scones", Rating = 30 },
        new BakeryData() { Title = "Creamy Creations", Rating = 25 },
        new BakeryData() { Title = "Sweetie Pies", Rating = 20 },
        new BakeryData() { Title = "Grandma’s Kitchen", Rating = 15 },
        new BakeryData() { Title = "Muffin Top", Rating = 10 },
        new BakeryData() { Title = "Just Cakes", Rating = 5 }
    };
    public static List<BakeryData> Bakeries2Grade = new List<BakeryData>()
    {
        new BakeryData() { Title = "Cherry on Top", Rating = 500 },
        new BakeryData() { Title = "Pretty Baked", Rating = 350 },
        new BakeryData() { Title = "Breaking Bread", Rating = 250 },
        new BakeryData() { Title = "Cake Lake", Rating = 200 },
        new BakeryData() { Title = "Cookie Crumble", Rating = 170 },
        new BakeryData() { Title = "The Flour Tower", Rating = 150 },
        new BakeryData() { Title = "Sweet Sensations", Rating = 120 },
        new BakeryData() { Title = "Sunrise Pies", Rating = 90 },
        new BakeryData() { Title = "The Cake Fairy", Rating = 65 }
    };
    public static List<BakeryData> Bakeries3Grade = new List<BakeryData>()
    {
        new BakeryData() { Title = "Love + Flour", Rating = 1000 },
        new BakeryData() { Title = "The Cake Room", Rating = 900},
        new BakeryData() { Title = "Patty Cakes", Rating = 800 },
        new BakeryData() { Title = "The Baker’s Table", Rating = 700 },
        new BakeryData() { Title = "Pie in the Sky", Rating = 650 },
        new BakeryData() { Title = "The Muffin Man", Rating = 600  },
        new BakeryData() { Title = "Sugar Street Sweets", Rating = 550 },
        new BakeryData() { Title = "The Sweet Spot", Rating = 500  },
        new BakeryData() { Title = "The Cakesmith", Rating = 450  }
    };
    public static List<BakeryData> Bakeries4Grade = new List<BakeryData>()
    {
        new BakeryData() { Title = "Sugar Momma", Rating = 2000  },
        new BakeryData() { Title = "Coffee Break Cakes", Rating = 1800  },
        new BakeryData() { Title = "Anytime Cakes", Rating = 1650  },
        new BakeryData() { Title = "Chester’s Cheesecakes", Rating = 1500  },
        new BakeryData() { Title = "Sugar Booger", Rating = 1400  },
        new BakeryData() { Title = "Angel Cakes", Rating = 1300 },
        new BakeryData() { Title = "Red Velvet Bakery", Rating = 1150  },
        new BakeryData() { Title = "The Cake Corner", Rating = 1100 },
        new BakeryData() { Title = "The Bread Basket", Rating = 1050  }
    };
    public static List<BakeryData> Bakeries5Grade = new List<BakeryData>()
    {
        new BakeryData() { Title = "Bake it!", Rating = 5000  },
        new BakeryData() { Title = "Queen of Tarts", Rating = 3000 },
        new BakeryData() { Title = "Cake O’Clock", Rating = 2800 },
        new BakeryData() { Title = "Bake Away", Rating = 2600 },
        new BakeryData() { Title = "Cupcake Nation", Rating = 2400},
        new BakeryData() { Title = "Dream Puffs", Rating = 2300 },
        new BakeryData() { Title = "Crusty Croissant", Rating = 2200 },
        new BakeryData() { Title = "Take the Cake", Rating = 2100 },
        new BakeryData() { Title = "Wake & Bake", Rating = 2050 }
    };

    /// <summary>
    /// Maps a rating number to a truck id. Reaching rating 10 adds truck 2 unless at least two
    /// trucks are already open. In that case 10 bux are paid instead.
    /// </summary>
    public static Dictionary<int, int> RatingTruckDictionary = new Dictionary<int, int>()
    {
        {10, 2}, //2nd truck
        {20, 3}, //3rd truck
        {30, 4}, //4th truck
        {40, 5}  //5th truck
    };

    /// <summary>
    /// Maps a rating number to a building id and is used when a rating is reached.
    /// BuildingOpenRatingList holds the same thresholds in order, for recomputing the building
    /// count from a saved rating, so the two must be changed together.
    /// </summary>
    public static Dictionary<int, int> RatingBuildingDictionary = new Dictionary<int, int>()
    {
        {7, 1}, //1st building
        {18, 2}, //2nd building
        {27, 3}, //3rd building
        {37, 4}  //4th building
    };

    /// <summary>
    /// Index i holds the rating that opens building i + 1. GetMaxOpenedBuildingId counts how many
    /// entries the rating meets: rating 20 meets 7 and 18, giving building 2.
    /// </summary>
    public static List<int> BuildingOpenRatingList = new List<int>()
    {
        7, //1st building
        18, //2nd building
        27, //3rd building
        37  //4th building
    };

    /// <summary>
    /// Maps a rating number to the rewards paid on reaching it, and every pair of the inner map is
    /// applied. Customer skin values are only passed on to the new rating popup. The fair reward's
    /// 0 is never read, only its key. A rating with no entry here and no truck gets no popup, just
    /// the league place on the sign board.
    /// </summary>
    public static Dictionary<int, Dictionary<string, int>> RatingRewardDictionary = new Dictionary<int, Dictionary<string, int>>()
    {
        {4 , new Dictionary<string, int>(){ {CUSTOMER_SKIN_REWARD, 6} } },

        {6 , new Dictionary<string, int>(){ {BUX_REWARD, 5}} },
        {8 , new Dictionary<string, int>(){ {FAIR_REWARD, 0}} },

        {14 , new Dictionary<string, int>(){ {CUSTOMER_SKIN_REWARD, 7}} },
        {16 , new Dictionary<string, int>(){ {RESOURCE_REWARD, 30} } },
        {18 , new Dictionary<string, int>(){ {BUX_REWARD, 5} } },

        {24 , new Dictionary<string, int>(){ {CUSTOMER_SKIN_REWARD, 8} } },
        {26 , new Dictionary<string, int>(){ {RESOURCE_REWARD, 50} } },

        {28 , new Dictionary<string, int>(){ {CUSTOMER_SKIN_REWARD, 9} } },
        {34 , new Dictionary<string, int>(){ {BUX_REWARD, 5} } },

        {36 , new Dictionary<string, int>(){ {CUSTOMER_SKIN_REWARD, 10} } },
        {38 , new Dictionary<string, int>(){ {RESOURCE_REWARD, 100} } },

        {44 , new Dictionary<string, int>(){ {CUSTOMER_SKIN_REWARD, 11} } },
        {46 , new Dictionary<string, int>(){ {BUX_REWARD, 5} } },

        {48 , new Dictionary<string, int>(){ {FAIR_REWARD, 0} } },
        {50 , new Dictionary<string, int>(){ {CUSTOMER_SKIN_REWARD, 12} } }
    };

    /// <summary>
    /// Maps a pies-sold count to a rating number. Only an exact key changes the rating, which is
    /// why the controller walks every count one by one. Rating numbers must stay unique and
    /// consecutive, because the hearts-left hint finds the next threshold by searching for rating +
    /// 1. At rating 9 (40 pies) with 45 sold, rating 10's key of 60 gives 15 hearts left.
    /// </summary>
    public static Dictionary<int, int> PiesSoldRatingDictionary = new Dictionary<int, int>()
    {
        {0, 1 }, //First Rating

        {5, 2 }, //Second Rating
        {10, 3}, //Third Rating
        {15, 4}, //Fourth Rating
        {20, 5}, //5th Rating
        {25, 6}, //6th Rating
        {30, 7}, //7th Rating
        {35, 8}, //8th Rating
        {40, 9}, //9th Rating

        {60, 10}, //10th Rating
        {64, 11}, //11 Rating
        {65, 12}, //12 Rating

        {90, 13}, //13th Rating
        {120, 14}, //14th Rating
        {150, 15}, //15th Rating
        {170, 16}, //16th Rating
        {200, 17}, //17th Rating
        {250, 18}, //18th Rating
        {350, 19}, //19th Rating
        {500, 20}, //20th Rating
        {549, 21}, //21 Rating
        {550, 22}, //22nd Rating

        {600, 23}, //23th Rating
        {650, 24}, //24th Rating
        {700, 25}, //25th Rating
        {750, 26}, //26th Rating
        {800, 27}, //27th Rating
        {850, 28}, //28th Rating
        {900, 29}, //29th Rating
        {1000, 30}, //30th Rating
        {1049, 31},//31 Rating
        {1050, 32}, //32nd Rating

        {1100, 33}, //33th Rating
        {1150, 34}, //34th Rating
        {1300, 35}, //35th Rating
        {1400, 36}, //36th Rating
        {1500, 37}, //37th Rating
        {1650, 38}, //38th Rating
        {1800, 39}, //39th Rating
        {2000, 40}, //40th Rating
        {2049, 41}, //41 Rating
        {2050, 42}, //42nd Rating
        {2100, 43}, //43th Rating
        {2200, 44}, //44th Rating
        {2300, 45}, //45th Rating
        {2400, 46}, //46th Rating
        {2600, 47}, //47th Rating
        {2800, 48}, //48th Rating
        {3000, 49}, //49th Rating
        {5000, 50}, //50th rating
    };
}
