/*
 * A missile that stops on each enemy hit reported by EffectSettings, zeroing both its own speed
 * and the effect's move speed, then damages the hit tank or base. SelfDestroy is overridden to do
 * nothing.
 */
using UnityEngine;

public class CollisionSiegeMissile : MissileBall {
	private EffectSettings effectSettings;
	public uint collisionEventCount;
	bool once = true;
	
	protected override void OnAwake() {
		effectSettings = GetComponent<EffectSettings> ();
		effectSettings.CollisionEnter += prefabSettings_CollisionEnter;
		
		if(collisionEventCount == 0) {
			once = false;
		}
	}
	
	protected override void OnStart() {
		effectSettings.LayerMask = 1 << effectSettings.Target.layer;
	}
	
	void prefabSettings_CollisionEnter (object sender, CollisionInfo e)
	{
		if (e.Hit.transform != null)
		{
			if(!Func.isEnemy(tag, e.Hit.transform.tag)) {
				return;
			}

			speed = 0;

			effectSettings.MoveSpeed = 0;

			DamageTank(e.Hit.transform.parent);
			DamageMilitaryBase(e.Hit.transform.gameObject);
		}
	}
	
	protected override void SelfDestroy () {
	}
}
