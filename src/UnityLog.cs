/*
 * A thin wrapper that passes a message to Debug.Log.
 */
using UnityEngine;

public static class UnityLog
{
	public static void log(string message)
	{
		Debug.Log(message);
	}
}
