// Stand-in for the HUD Text plug-in: floating numbers kept as a list instead of shown.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public List<(object value, Color color)> added;

	void Awake() { added = new List<(object value, Color color)>(); }

	public void Add(object value, Color color, float stayDuration)
	{
		if (added == null) added = new List<(object value, Color color)>();
		added.Add((value, color));
	}
}

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;
	void Awake() { go = gameObject; }
}
