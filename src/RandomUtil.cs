/*
 * Random helpers: a weighted coin flip, and picking a random element from a collection or array
 * while optionally skipping given indices. Every GetRandomItem overload uses one scheme: list all
 * indices, drop the excluded ones, then pick uniformly among the rest with UnityEngine.Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class RandomUtil
{
    //返回随机0-1
    public static bool GetBool(float value = 0.5f)
    {
        return GetBool(new System.Random(), value);
    }

    /// <summary>
    /// NextDouble is in [0,1), so value 0.25 gives true about a quarter of the time. Value 0 or
    /// below never returns true, and 1 or above always does.
    /// </summary>
    public static bool GetBool(this System.Random random, float value = 0.5f)
    {
        return random.NextDouble() < value;
    }

    public static T GetRandomItem<T>(this ICollection<T> source, params int[] excludes)
    {
        return source.GetRandomItem(out _, excludes);
    }

    public static T GetRandomItem<T>(this ICollection<T> source, out int index, params int[] excludes)
    {
        int count = source.Count;
        if (!CollectionHelper.IsNullOrEmpty(excludes))
        {
            // Returns default with index -1 when there are at least as many exclude entries as
            // items. Duplicate and out-of-range entries count too, so excludes {0,0} on two items
            // returns default. Below that count at least one index survives, so the pick list is
            // never empty.
            if (excludes.Length >= count)
            {
                index = -1;
                return default(T);
            }
            List<int> list = new List<int>(Enumerable.Range(0, count));
            list.RemoveAll(x => excludes.Contains(x));
            // Example: five items with excludes {1,3} leave {0,2,4}; Random.Range(0,3) picks a
            // position, so index is 0, 2 or 4.
            index = list[UnityEngine.Random.Range(0, list.Count)];
        }

        else
            index = UnityEngine.Random.Range(0, count);
        return source.ElementAt(index);

    }

    //excludes为null时，与上面的方法相同
    public static T GetRandomItem<T>(this ICollection<T> source, out int index, List<int> excludes = null)
    {
        int count = source.Count;
        if (!CollectionHelper.IsNullOrEmpty(excludes))
        {
            if (excludes.Count >= count)
            {
                index = -1;
                return default(T);
            }
            List<int> list = new List<int>(Enumerable.Range(0, count));
            list.RemoveAll(x => excludes.Contains(x));
            index = list[UnityEngine.Random.Range(0, list.Count)];
        }
        else
            index = UnityEngine.Random.Range(0, count);
        return source.ElementAt(index);

    }

    /// <summary>
    /// Same scheme as the ICollection overloads, for arrays.
    /// </summary>
    public static T GetRandomItem<T>(this T[] source, out int index, int[] excludes)
    {
        int count = source.Length;
        if (!CollectionHelper.IsNullOrEmpty(excludes))
        {
            if (excludes.Length >= count)
            {
                index = -1;
                return default(T);
            }

            var tempList = new List<int>(Enumerable.Range(0, count));
            tempList.RemoveAll(x => excludes.Contains(x));
            index = tempList[UnityEngine.Random.Range(0, tempList.Count)];
        }
        else
            index = UnityEngine.Random.Range(0, count);

        return source.ElementAt(index);
    }

    public static T GetRandomItem<T>(this T[] source, out int index, List<int> excludes = null)
    {
        int count = source.Length;
        if (!CollectionHelper.IsNullOrEmpty(excludes))
        {
            if (excludes.Count >= count)
            {
                index = -1;
                return default(T);
            }

            var tempList = new List<int>(Enumerable.Range(0, count));
            tempList.RemoveAll(x => excludes.Contains(x));
            index = tempList[UnityEngine.Random.Range(0, tempList.Count)];
        }
        else
            index = UnityEngine.Random.Range(0, count);

        return source.ElementAt(index);
    }

}
