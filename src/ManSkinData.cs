/*
 * Static skin data: a table from skin numbers 1 to 12 to a bool, and GetMaxSkinIndex, which turns
 * the saved bakery rating into how many skins may be drawn. The limit starts at 5 and rises by one
 * at each threshold the rating reaches, so a rating of 30 passes 4, 14, 24 and 28 and gives 9.
 */
using System.Collections.Generic;

public class ManSkinData {
    public static Dictionary<int, bool> SkinMaleGenderDictionary;

        static ManSkinData() {
            SkinMaleGenderDictionary =
                new Dictionary<int, bool>
                    {
                        {1, false},
                        {2, true},
                        {3, false},
                        {4, true},
                        {5, false},
                        {6, false},
                        {7, true},
                        {8, false},
                        {9, true},
                        {10, true},
                        {11, true},
                        {12, true},
                    };
        }


    public static int GetMaxSkinIndex() {
        int level = SaveLoadController.GetBakeryRating();
        int maxIndex = 5;
        if (level >= 4) {
            maxIndex = 6;
        }

        if (level >= 14) {
            maxIndex = 7;
        }

        if (level >= 24) {
            maxIndex = 8;
        }

        if (level >= 28) {
            maxIndex = 9;
        }

        if (level >= 36) {
            maxIndex = 10;
        }

        if (level >= 44) {
            maxIndex = 11;
        }

        if (level >= 50) {
            maxIndex = 12;
        }

        return maxIndex;
    }
}
