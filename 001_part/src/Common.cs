/*
 * Extension methods that return a random element of a list or array; each call seeds a new
 * System.Random, and an empty collection throws.
 */
using System.Collections.Generic;
using System.Linq;
using System;

public static class Common
{
    public static T RandomInList<T>(this List<T> lst)
    {
        System.Random _random = new System.Random();
        return lst[_random.Next(0, lst.Count)];
    }

    public static T RandomInArray<T>(this T[] arr)
    {
        System.Random _random = new System.Random();
        return arr[_random.Next(0, arr.Length)];
    }

}
