/*
 * Logs the name of the object whose collider enters this trigger.
 */
using UnityEngine;

public class testanimation : MonoBehaviour {

	void OnTriggerEnter(Collider other) { 
		
		Debug.Log ("OnTriggerEnterMessage AbilityAbsorb : " + other.gameObject.name);
	}
}
