/*
 * Keeps a static list of objects that can go back. Once per frame, on the persistent anchor, it
 * sends an Escape press to the last one registered only. Registering an object that is already
 * listed does not move it to the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class EscapeButtonHandler : MonoBehaviour
{
	private static List<IEscapeBackable> backables = new List<IEscapeBackable>();
	
	public static void Init()
	{
		PersistentAnchor.Get().gameObject.AddComponent<EscapeButtonHandler>();
	}
	
	public static void Register(IEscapeBackable backable)
	{
		if (!backables.Contains(backable))
			backables.Add(backable);
	}
	
	public static void Deregister(IEscapeBackable backable)
	{
		backables.Remove(backable);
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && backables.Count > 0)
			backables[backables.Count - 1].EscapeButtonAction();
	}
}
