/*
 * Remembers its pool. Remove cancels its pending Invoke calls and puts the item back there.
 */
using UnityEngine;

public class PoolItem : MonoBehaviour
{
	private Pool pool;
	
	public virtual void Init(Pool pool)
	{
		this.pool = pool;
	}
	
	public virtual void ResetItem()
	{
	}
	
	public virtual void Remove()
	{
		CancelInvoke();
		pool.PlaceItem(this);
	}
}
