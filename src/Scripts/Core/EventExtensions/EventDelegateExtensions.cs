/*
 * Raises an event delegate only when it has subscribers, so callers can fire without a null check.
 */
namespace EventExtensions
{
	public static class EventDelegateExtensions
	{
		public static void Fire(this EventDelegate handler)
		{
			if (handler != null)
				handler();
		}
		
		public static void Fire<T>(this EventDelegate<T> handler, T param)
		{
			if (handler != null)
				handler(param);
		}
	}
}
