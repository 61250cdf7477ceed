/*
 * Base component with empty virtual CreateTank and OnTest hooks for subclasses to fill.
 */
using UnityEngine;
using SWS;

public class iTankFactory : MonoBehaviour{
	
	public virtual void CreateTank(TankBasic tank){}
	
	public virtual void OnTest(){}
}
