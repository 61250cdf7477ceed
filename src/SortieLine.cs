/*
 * Counts the colliders with this object's tag that are inside its trigger; sortieing stays true
 * while at least one remains.
 */
using UnityEngine;

public class SortieLine : MonoBehaviour
{
	int mSortie;
	public bool sortieing 
	{
		get{ return mSortie > 0; }
	}
		
	// Use this for initialization
	void Start () 
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == tag)
		{
			mSortie++;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if (other.tag == tag)
		{
			mSortie--;
		}		
	}
}
