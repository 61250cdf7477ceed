/*
 * Base missile that flies forward at speed, explodes and calls SelfDestroy once it has travelled
 * range, and damages the tanks or bases it touches. SetMissileInfo or ChangeDirection set the
 * target gameID and the shooter's tag, and SetMissileInfo also sets the damage. A tank is damaged
 * only if its gameID matches, and a base only if it sits on the MilitaryBase layer. Subclasses
 * hook OnAwake and OnStart and may override SelfDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissileBall : MonoBehaviour {
	public GameObject ExploPtcl;
	protected float dist = 0.0f;
	public float speed = 30.0f;
	public float range = 400.0f;
	protected int gameID;
	public List<string> permissionTag = new List<string>();
	protected float damage = 1.0f;
	protected Vector3 direction = Vector3.zero;

	protected int militaryBaseLayer = -1;

	void Awake() {
		OnAwake ();
	}

	void Start() {
		direction = Vector3.forward;
		permissionTag.Add ("OurArmy");
		permissionTag.Add ("Enemy");
		militaryBaseLayer = LayerMask.NameToLayer ("MilitaryBase");

		OnStart ();
	}

	protected virtual void OnAwake() {
	}

	protected virtual void OnStart() {
	}

	public void SetMissileInfo(int targetID, float damage_, string whoTag_) {
		gameID = targetID;
		damage = damage_;
		tag = whoTag_;
	}

	// Update is called once per frame
	void Update()	{
		//전진!
		transform.Translate(direction * BattleTime.deltaTime * speed) ;
		// dist accumulates the same step as the move, so with speed 30 and range 400 the flight
		// ends after about 13.3 seconds of battle time.
		dist += BattleTime.deltaTime * speed;
		if(dist >= range) {
			if(ExploPtcl != null) {
				Instantiate(ExploPtcl, transform.position, transform.rotation);	
			}

			this.SelfDestroy ();
		}
	}


	protected virtual void SelfDestroy() {
		Destroy (gameObject);
	}

	void OnTriggerEnter(Collider other) {
		bool isPermissionTag = false;

		// NOTE - 2015.07.16, 먼저 각자의 팀은 미사일이 지나간다. 허락된 힛박스만 데미지를 받는다.
		foreach(var tag in permissionTag) {
			if(tag == other.tag)
			{
				isPermissionTag = true;
			}
		}

		if(!isPermissionTag) {
			return;
		}

		// NOTE - 2015.07.16, 일차 방어, 트리거 발동시 트리거 자신에게는 공격 안함
		if(tag == other.tag)
			return;

		DamageTank (other.transform);
		DamageMilitaryBase (other.gameObject);
	}

	protected void DamageTank(Transform other) {
		TankBasic tankBasic = NGUITools.FindInParents <TankBasic>(other);

		// NOTE - 2015.07.16, 탱크 체크 없음
		if(tankBasic == null) {
			return;
		}

		// A tank with a different gameID is ignored, and the missile keeps flying.
		if(tankBasic.gameID == gameID) {
			tankBasic.OnColliderMissileMessage(-damage);
			
			if(ExploPtcl != null) {
				Instantiate(ExploPtcl, transform.position, transform.rotation);	
			}
			
			this.SelfDestroy ();
		}
	}

	protected void DamageMilitaryBase(GameObject militaryBase) {
		if(militaryBase.layer != militaryBaseLayer) {
			return;
		}

		MilitaryBase military = NGUITools.FindInParents<MilitaryBase> (militaryBase);
		military.OnColliderMissileMessage(-damage);

		if(ExploPtcl != null) {
			Instantiate(ExploPtcl, transform.position, transform.rotation);	
		}
		
		this.SelfDestroy ();
	}

	public void ChangeDirection(Transform target, int targetGameID, string whoTag_) {
		tag = whoTag_;
		gameID = targetGameID;
		Vector3 dir = target.position - transform.position;
		transform.forward = dir.normalized;
	}

	void OnGUI() {
	}
}
