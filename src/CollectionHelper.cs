/*
 * Extension methods for lists, arrays and dictionaries: in-place shuffles, random picks,
 * null-or-empty checks, predicate searches that throw ArgumentNullException on a null predicate,
 * and linear max/min by a comparer. Array searches return the first match in index order, and
 * dictionary searches follow the dictionary's enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class CollectionHelper
{
    public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
    {
        return null == collection || collection.Count == 0;
    }

    public static void Shuffle<T>(this IList<T> list, int? seed = null)
    {
        list.Shuffle(0, seed);
    }

    /// <summary>
    /// Fisher–Yates shuffle of only the items from start on; earlier ones stay put. For 5 items and
    /// start 2, i goes 4, 3, 2 and j is drawn from 2..i each time. A seed gives the same order on
    /// every run; with start at or past Count nothing moves.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list, int start, int? seed = null)
    {
        Random random = !seed.HasValue ? new Random() : new Random(seed.Value);
        int i = list.Count;
        while (i > start)
        {
            i--;
            int j = start + random.Next(i + 1 - start);
            T temp = list[j];
            list[j] = list[i];
            list[i] = temp;
        }
    }

    public static T GetRandomItem<T>(this IList<T> list, int? seed = null)
    {
        System.Random random = !seed.HasValue ? new Random() : new Random(seed.Value);
        // On an empty list Next(0) returns 0, so the indexer throws.
        int index = random.Next(list.Count);
        return list[index];
    }

    /// <summary>
    /// Picks among the dictionary's values, not its keys, by copying them into a list.
    /// </summary>
    public static T GetRandomValue<K, T>(this IDictionary<K, T> dict, int? seed = null)
    {
        List<T> list = new List<T>();
        list.AddRange(dict.Values);
        return list.GetRandomItem(seed);
    }

    public static bool Exists<T>(this T[] array, Predicate<T> match)
    {
        return array.FindIndex(match) != -1;
    }

    public static T Find<T>(this T[] array, Predicate<T> match)
    {
        if(null == match)
        {
            throw new ArgumentNullException("match");
        }
        for (int i = 0, size = array.Length; i < size; i++)
        {
            if (match(array[i]))
            {
                return array[i];
            }
        }
        // Returns default(T) (null or zero) when nothing matches, which can't be told apart from a
        // matching default item.
        return default(T);
    }

    public static List<T> FindAll<T>(this T[] array, Predicate<T> match)
    {
        if (null == match)
        {
            throw new ArgumentNullException("match");
        }
        List<T> list = new List<T>();
        for (int i = 0, size = array.Length; i < size; i++)
        {
            if (match(array[i]))
            {
                list.Add(array[i]);
            }
        }
        return list;
    }

    public static int FindIndex<T>(this T[] array, Predicate<T> match)
    {
        return array.FindIndex(0, array.Length, match);
    }

    public static int FindIndex<T>(this T[] array, int startIndex, int count, Predicate<T> match)
    {
        int length = array.Length;
        if (startIndex > length)
        {
            throw new ArgumentOutOfRangeException();
        }
        // Rejects ranges running past the end: for length 5, start 3 and count 3, 3 > 5 - 3
        // throws.
        if (count < 0 || startIndex > length - count)
        {
            throw new ArgumentOutOfRangeException();
        }
        if(null == match)
        {
            throw new ArgumentNullException("match");
        }
        for(int end = startIndex + count, i = startIndex; i<end; i++)
        {
            if (match(array[i]))
            {
                return i;
            }
        }
        return -1;
    }

    public static Dictionary<KType, EType> FindAll<KType, EType>(this IDictionary<KType, EType> dictionary, Predicate<EType> match)
    {
        if(null == match)
        {
            throw new ArgumentNullException("match");
        }
        Dictionary<KType, EType> outDict = new Dictionary<KType, EType>();
        foreach(KeyValuePair<KType, EType> pair in dictionary)
        {
            if(match(pair.Value))
            {
                outDict.Add(pair.Key, pair.Value);
            }
        }
        return outDict;
    }

    public static KeyValuePair<KType, EType>? Find<KType, EType>(this IDictionary<KType, EType> dictionary, Predicate<EType> match)
    {
        if (null == match)
        {
            throw new ArgumentNullException("match");
        }
        foreach (KeyValuePair<KType, EType> pair in dictionary)
        {
            if (match(pair.Value))
            {
                return pair;
            }
        }
        // Null means no value matched; otherwise the result is the first matching pair.
        return null;
    }

    public static T MaxElement<T>(this ICollection<T> source, Func<T, T, int> comparer)
    {
        // Throws on an empty collection. Ties keep the earlier item because only a strictly
        // greater one replaces result. ElementAt is linear per call unless the collection is an
        // IList.
        T result = source.ElementAt(0);
        for(int i = 0, size = source.Count; i<size; i++)
        {
            if (comparer(result, source.ElementAt(i)) < 0)
            {
                result = source.ElementAt(i);
            }
        }
        return result;
    }
    public static T MinElement<T>(this ICollection<T> source, Func<T, T, int> comparer)
    {
        // Same as MaxElement but keeps the earlier of tied smallest items.
        T result = source.ElementAt(0);
        for (int i = 0, size = source.Count; i < size; i++)
        {
            if (comparer(result, source.ElementAt(i)) > 0)
            {
                result = source.ElementAt(i);
            }
        }
        return result;
    }
}
