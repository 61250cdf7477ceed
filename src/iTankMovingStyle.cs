/*
 * Base movement component. Unity's Update forwards to OnUpdate, and all hooks are empty. By
 * default it reports paused as true and stopped as false.
 */
using UnityEngine;

public class iTankMovingStyle : MonoBehaviour {
	public virtual void SetPath(SWS.PathManager path_, SWS.splineMove splineMove_, TankParts parts_) {}
	
	public virtual void Stop() {}
	
	public virtual void Resume() {}
	
	public virtual bool isPause() { return true; }
	
	public virtual bool Stopped() { return false; }

	public virtual void OnStackTankStop(bool stop) {}
	
	void Update ()
	{
		OnUpdate();
	}

	protected virtual void OnUpdate() {}
}
