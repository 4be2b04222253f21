/*
 * Static helpers for shuffling collections, clamping and rounding floats, setting sprite or button
 * transparency, and pulling digits out of strings. The methods share no state, and the shuffles
 * draw from either System.Random or Unity's global random generator.
 */
using UnityEngine.UI;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public static class GeneralUtils
{
    /// <summary>
    /// Swaps the key-value pairs inside an array, then builds a new dictionary from them and
    /// assigns it to the caller's reference, so other references still see the old instance.
    /// </summary>
    public static void ShuffleDictionary<TKey, TValue>(ref Dictionary<TKey, TValue> dictionary)
    {
        var array = dictionary.ToArray();
        var rnd = new System.Random();
        for (var i = array.Length - 1; i >= 0; --i)
        {
            var swapIndex = rnd.Next(0, i + 1);
            var temp = array[i];
            array[i] = array[swapIndex];
            array[swapIndex] = temp;
        }
        dictionary = array.ToDictionary(k => k.Key, k => k.Value);
    }

    /// <summary>
    /// Out-of-range doubles that become infinite are clamped to the largest finite float of the
    /// same sign; NaN passes through unchanged.
    /// </summary>
    public static float DoubleToFloat(double input)
    {
        var floatOut = (float) input;
        if (float.IsPositiveInfinity(floatOut)) return float.MaxValue;
        if (float.IsNegativeInfinity(floatOut)) return float.MinValue;
        return floatOut;
    }

    /// <summary>
    /// Rounds toward positive infinity at the given decimal place, e.g. 1.231 with 2 places gives
    /// ceil(123.1) = 124, then 1.24.
    /// </summary>
    public static float RoundUp(float input, int places)
    {
        double mult = Math.Pow(10.0, places);
        return DoubleToFloat(Math.Ceiling(input*mult)/mult);
    }

    public static float[] Shuffle(float[] a)
    {
        for (int i = a.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i);
            var tmp = a[i];
            a[i] = a[j];
            a[j] = tmp;
        }
        return a;
    }

    /// <summary>
    /// Shuffles in place from the end and returns the same list; lists of zero or one element are
    /// left as they are.
    /// </summary>
    public static IList<T> Shuffle<T>(this IList<T> list)
    {
        var count = list.Count;
        var random = new System.Random();
        while (count > 1)
        {
            var swapIndex = random.Next(0, count) % count;
            count--;
            var value = list[swapIndex];
            list[swapIndex] = list[count];
            list[count] = value;
        }
        return list;
    }

    /// <summary>
    /// True when the two sequences share at least one element, whatever the order or adjacency.
    /// </summary>
    public static bool ContainsSequence<T>(this IEnumerable<T> outer, IEnumerable<T> inner)
    {
        return outer.Intersect(inner).Any();
    }
    
    /// <summary>
    /// Replaces the whole colour with white, so any tint is lost and only alpha varies; the Button
    /// overload does the same to its Image.
    /// </summary>
    public static void setAlpha(this UnityEngine.GameObject gameObject, float alpha)
    {
        gameObject.GetComponent<UnityEngine.SpriteRenderer>().color = new UnityEngine.Color(1f, 1f, 1f, alpha);
    }

    public static void setAlpha(this Button button, float alpha)
    {
        button.GetComponent<UnityEngine.UI.Image>().color = new UnityEngine.Color(1f, 1f, 1f, alpha);
    }

    public static string ExtractIdFromLevelName(string loadedLevelName)
    {
        // Non-digit runs act as separators, so a leading one yields an empty first part; the loop
        // skips empties and returns the first digit run as text, e.g. "Level_12b3" gives "12", or
        // null when there are no digits.
        var levelNameParts = Regex.Split(loadedLevelName, @"\D+");
        foreach (var levelNamePart in levelNameParts)
            if (!string.IsNullOrEmpty(levelNamePart))
                return levelNamePart;
        return null;
    }
    
    public static int FractionalPart(float n)
    {
        // At most nine fractional digits, and no dot at all for whole numbers; the digits are
        // padded to nine so leading zeros count, e.g. 2.5 gives 500000000 and 2.05 gives 50000000.
        var asText = n.ToString("#.#########", CultureInfo.InvariantCulture);
        var dotIndex = asText.IndexOf(".");
        if (dotIndex < 0) return 0;
        return int.Parse(asText.Substring(dotIndex + 1).PadRight(9, '0'));
    }

    public static int RandomSign()
    {
        // Returns 1 or -1 with roughly even odds.
        return Random.value < 0.5 ? 1 : -1;
    }
}
