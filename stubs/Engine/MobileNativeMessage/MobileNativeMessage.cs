// Stand-in for the Mobile Native Popups plug-in: the message dialog and the preloader, logged instead of shown.
using UnityEngine;

public class MobileNativeMessage
{
	public static string lastTitle;
	public static string lastMessage;

	public MobileNativeMessage(string title, string message)
	{
		lastTitle = title;
		lastMessage = message;
		Debug.Log("MobileNativeMessage: " + title + ": " + message);
	}
}

public static class MobileNativePreloader
{
	public static bool visible;

	public static void Show(string title, string message)
	{
		visible = true;
		Debug.Log("MobileNativePreloader: " + title + ": " + message);
	}

	public static void Hide() { visible = false; }
}
