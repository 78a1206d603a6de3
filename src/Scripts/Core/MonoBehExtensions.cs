/*
 * Lets Unity's name-based Invoke, InvokeRepeating and CancelInvoke take a method instead of a
 * string by passing the method's name. The method must therefore be one the behaviour has under
 * that name. The Reinvoke variants cancel before scheduling.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehExtensions
{
	public delegate void Task();
	
	public static void Invoke(this MonoBehaviour behaviour, Task task, float time)
	{
		behaviour.Invoke(task.Method.Name, time);
	}
	
	public static void InvokeRepeating(this MonoBehaviour behaviour, Task task, float time, float repeatRate)
	{
		behaviour.InvokeRepeating(task.Method.Name, time, repeatRate);
	}
	
	public static void CancelInvoke(this MonoBehaviour behaviour, Task task)
	{
		behaviour.CancelInvoke(task.Method.Name);
	}
	
	public static void Reinvoke(this MonoBehaviour behaviour, Task task, float time)
	{
		// Cancelling first leaves at most one pending call of this name, while plain Invoke would
		// add another.
		behaviour.CancelInvoke(task.Method.Name);
		behaviour.Invoke(task.Method.Name, time);
	}
	
	public static void ReinvokeRepeating(this MonoBehaviour behaviour, Task task, float time, float repeatRate)
	{
		behaviour.CancelInvoke(task.Method.Name);
		behaviour.InvokeRepeating(task.Method.Name, time, repeatRate);
	}
	
	public static Coroutine StartCoroutine(this MonoBehaviour behaviour, Func<IEnumerator> routine)
	{
		// Calls the routine to get its enumerator, then starts that as a coroutine.
		return behaviour.StartCoroutine(routine());
	}
}
