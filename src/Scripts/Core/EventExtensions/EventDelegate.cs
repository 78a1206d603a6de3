/*
 * Void delegate shapes taking zero to three generically typed parameters.
 */
namespace EventExtensions
{
	public delegate void EventDelegate();
	public delegate void EventDelegate<T>(T param);
	public delegate void EventDelegate<T, U>(T param1, U param2);
	public delegate void EventDelegate<T, U, V>(T param1, U param2, V param3);
}
