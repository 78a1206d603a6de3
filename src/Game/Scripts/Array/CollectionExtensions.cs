/*
 * Random picks from collections. Integer Random.Range leaves out its maximum, so the index runs
 * from 0 to length minus one. PopRandom also removes the item it picks.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CollectionExtensions
{
	public static T GetRandom<T>(this T[] array)
	{
		return array[Random.Range(0, array.Length)];
	}
	
	public static T PopRandom<T>(this List<T> list)
	{
		return list.Pop(Random.Range(0, list.Count));
	}
	
	public static T Pop<T>(this List<T> list, int index)
	{
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}
}
