// Stand-ins of the device plug-ins: the Android rating dialog (RatingAndroid), local notifications (Notifications)
// and the event type of the dispatcher interface (CEvent).
using UnityEngine;

public static class RatingAndroid
{
	public static bool Show()
	{
		Debug.Log("RatingAndroid: rate-this-app dialog shown");
		return true;
	}
}

public static class Notifications
{
	public static void Set()
	{
		Debug.Log("Notifications: local notifications scheduled");
	}
}

public class CEvent
{
}
