/*
 * Hides its own GameObject when the assigned EffectSettings reports a collision with any
 * transform.
 */
using UnityEngine;

public class CollisionDeactiveMissile : MonoBehaviour {
	public EffectSettings effectSettings;

	void Awake() {
		effectSettings.CollisionEnter += prefabSettings_CollisionEnter;
	}
	
	void prefabSettings_CollisionEnter (object sender, CollisionInfo e)
	{
		if (e.Hit.transform != null)
		{
			gameObject.SetActive(false);
		}
	}
}
