// Stand-in for the Unity Ads helper: shows no ad and reports it as skipped.
using System;
using UnityEngine;

public static class UnityAdsHelper
{
	public static void ShowAd(string zoneId, Action onFinished, Action onSkipped)
	{
		Debug.Log("UnityAdsHelper: no ad shown for zone " + zoneId + "; reported as skipped");
		if (onSkipped != null) onSkipped();
	}
}
