/*
 * Keeps reusable PoolItem components in a list. GetItem and GetRandomItem remove an item and hand
 * it out, PeekItem only looks at one, and PlaceItem takes an item back, resets it and parents it
 * under the anchor. Init must run first so that each item knows its pool and the anchor falls back
 * to this object's transform.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Pool : MonoBehaviour
{
	protected Transform anchor;
	public List<PoolItem> poolItems;
	
	public int Size
	{
		get
		{
			return poolItems.Count;
		}
	}
	
	public virtual void Init()
	{
		if (anchor == null)
			anchor = transform;
		
		InitItems();
	}
	
	public virtual void Init(int size)
	{
		poolItems.Capacity = size;
		Init();
	}
	
	public void InitItems()
	{
		foreach (PoolItem o in poolItems)
			o.Init(this);
	}
	
	public virtual T GetRandomItem<T>() where T : PoolItem
	{
		return poolItems.PopRandom() as T;
	}
	
	public virtual T GetItem<T>(int slot = 0) where T : PoolItem
	{
		if (poolItems.Count <= slot)
			return null;
		return poolItems.Pop(slot) as T;
	}
	
	public virtual T PeekItem<T>(int slot = 0) where T : PoolItem
	{
		if (poolItems.Count <= slot)
			return null;
		return poolItems[slot] as T;
	}
	
	public void PlaceItem(PoolItem poolItem)
	{
		poolItems.Add(poolItem);
		poolItem.ResetItem();
		poolItem.transform.parent = anchor;
	}
}
