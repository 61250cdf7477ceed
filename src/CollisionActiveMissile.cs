/*
 * A missile that damages enemy tanks and bases through the EffectSettings collision event. Its
 * SelfDestroy does nothing, so impacts and range end leave it in place. A non-zero
 * collisionEventCount caps the damaging hits, and zero leaves them unlimited.
 */
using UnityEngine;

public class CollisionActiveMissile : MissileBall {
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
		// NOTE - 2015.07.16, 먼저 맞은 적이 있는지 검사 후, 먼저 맞았다면, 탱크에게 데미지를 주지 않는다.
		if (e.Hit.transform != null)
		{
			if(!Func.isEnemy(tag, e.Hit.transform.tag)) {
				return;
			}
			
			if(once) {
				if(collisionEventCount <= 0) {
					return;
				}
				
				collisionEventCount--;
			}

			DamageTank(e.Hit.transform.parent);
			DamageMilitaryBase(e.Hit.transform.gameObject);
		}
	}

	protected override void SelfDestroy () {
	}
}
