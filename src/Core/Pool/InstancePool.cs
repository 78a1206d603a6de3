/*
 * Fills the pool with instances of its prefabs, using each prefab in turn, and makes a new
 * instance when a request finds the pool empty. Init(size) tops the list up to size and then
 * initialises every item, so prefabs must be set first.
 */
using System;
using UnityEngine;

public class InstancePool : Pool
{
	public GameObject[] prefabs;
	
	private int spawnedPrefabNum;
	
	private int prefabCount;
	
	public override void Init(int size)
	{
		if (anchor == null)
			anchor = transform;
		
		poolItems.Capacity = size;
		prefabCount = prefabs.Length;
		
		for (int i = poolItems.Count; i < size; i++)
			CreateItem();
		
		InitItems();
	}
	
	public override void Init()
	{
		prefabCount = prefabs.Length;
		base.Init();
	}
	
	private void CreateItem()
	{
		GameObject item = UnityEngine.Object.Instantiate(prefabs[spawnedPrefabNum]) as GameObject;
		PoolItem poolItem = item.GetComponent<PoolItem>();
		poolItem.Init(this);
		poolItems.Add(poolItem);
		item.transform.parent = anchor;
		spawnedPrefabNum++;
		
		// With three prefabs the spawn order is 0, 1, 2, 0, and so on.
		if (spawnedPrefabNum >= prefabCount)
			spawnedPrefabNum = 0;
	}
	
	public override T GetRandomItem<T>()
	{
		if (poolItems.Count == 0)
			CreateItem();
		
		return base.GetRandomItem<T>();
	}
	
	public override T GetItem<T>(int slot)
	{
		if (poolItems.Count == 0)
			CreateItem();
		
		// A slot past the end pops slot 0 instead of returning null.
		return (poolItems.Count > slot ? poolItems.Pop(slot) : poolItems.Pop(0)) as T;
	}
}
