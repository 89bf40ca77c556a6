/*
 * List extension helpers for removal that moves the last element into the gap instead of shifting,
 * and for an in-place random shuffle using Unity's random generator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class CollectionHelper
{
    //! Remove item from list by filling the empty slot with last item
    public static bool FastRemove<T>(this List<T> list, T item)
    {
        // Order is not kept: removing b from [a, b, c, d] gives [a, d, c]. Removing the last item
        // copies it onto itself and then drops it.
        int index = list.IndexOf(item);

        if(index == -1)
        {
            return false;
        }

        int lastIndex = list.Count - 1;

        list[index] = list[lastIndex];
        list.RemoveAt(lastIndex);
        return true;
    }

    public static bool FastRemove<T>(this List<T> list, int index)
    {
        int lastIndex = list.Count - 1;

        // On an empty list lastIndex is -1, so any index of zero or more returns false.
        if (index > lastIndex)
        {
            return false;
        }

        list[index] = list[lastIndex];
        list.RemoveAt(lastIndex);
        return true;
    }

	// Implementing Fisher-Yates shuffle
	public static void Shuffle<T>(this List<T> list)  
	{  
        int n = list.Count;  
        while (n > 1) 
		{
            n--;  
            // Integer Random.Range excludes its upper bound, so k runs from 0 to n and an element
            // may stay where it is.
            int k = UnityEngine.Random.Range(0, n + 1);
            T value = list[k];  
            list[k] = list[n];  
            list[n] = value;  
        }
	}
}
