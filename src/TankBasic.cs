/*
 * A tank's combat state: Initialize copies stats from the table row held by its parts, Update
 * calls the inherited UpdateStat each frame, and missile hits change health until the tank dies
 * once.
 */
using UnityEngine;

public class TankBasic : EntityWar {
	iTankRepository repository;
	bool dead;

	public void Initialize(int gameID_, TankParts parts_, iTankRepository repository_) {
		mGameID = gameID_;
		parts = parts_;
		repository = repository_;

		stTankData data = parts.TankData;
		mHealthMax = data.elHealth;
		Health = data.elHealth;
		Attack = data.elAttack;
		Defense = data.elDefense;
		Range = data.elRange;
		Cooltime = data.elCooltime;
		Speed = data.elSpeed;
		Scale = data.elTkScale;

		DebuggerTank debugger = GetComponent<DebuggerTank>();
		if(debugger != null) debugger.Initialize(this);
	}

	void Update() {
		UpdateStat();
	}

	public void OnColliderMissileMessage(float damage) {
		if(dead) return;

		// Damage arrives signed: AirPlaneCollider passes -damage, so a negative value lowers
		// health.
		Health += damage;

		TankHealthBar healthBar = GetComponent<TankHealthBar>();
		if(healthBar != null && healthBar.slider != null) {
			healthBar.AddMessage(damage);
			healthBar.slider.value = Health / mHealthMax;
		}

		// Under 1, not 0, counts as dead, so 0.5 health left dies; the dead flag ignores further
		// hits before Destroy takes effect at the end of the frame, and only enemy deaths are
		// counted.
		if(Health < 1f) {
			dead = true;
			if(tag == "Enemy") {
				AutoTankFactory.DieEnemy(parts.wayType);
				GameObject.FindWithTag("TankManager").GetComponent<TankManager>().brokenEnemyTank++;
			}
			Destroy(gameObject);
		}
	}
}
