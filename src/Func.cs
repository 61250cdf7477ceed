/*
 * Static helpers for battle code: opposing-side checks, recursive retagging, range-checked enum
 * conversion and preloader calls.
 */
using UnityEngine;

public static class Func
{
	public static bool isEnemy(string tagA, string tagB)
	{
		// Only the two army tags oppose each other; equal or other tags give false.
		return (tagA == "OurArmy" && tagB == "Enemy") || (tagA == "Enemy" && tagB == "OurArmy");
	}

	/// <summary>
	/// Retags every descendant on the layer; the object itself only when includeSelf is set.
	/// </summary>
	public static void ChangeTagByLayer(GameObject go, int layer, string tag, bool includeSelf)
	{
		if (includeSelf && go.layer == layer)
			go.tag = tag;

		Transform parent = go.transform;
		for (int i = 0; i < parent.childCount; i++)
			ChangeTagByLayer(parent.GetChild(i).gameObject, layer, tag, true);
	}

	public static eTactic GetTacticINT(int number)
	{
		// Negative or too large numbers map to Unknown instead of an undefined value; e.g. 7 gives
		// eTactic.Unknown, which is 4.
		if (number < 0 || number >= (int)eTactic.Unknown)
			return eTactic.Unknown;
		return (eTactic)number;
	}

	public static eAbility GetAbilityINT(int number)
	{
		if (number < 0 || number >= (int)eAbility.Unknown)
			return eAbility.Unknown;
		return (eAbility)number;
	}

	public static void ShowPreloader(string title, string message)
	{
		MobileNativePreloader.Show(title, message);
	}

	public static void HidePreloader()
	{
		MobileNativePreloader.Hide();
	}
}
