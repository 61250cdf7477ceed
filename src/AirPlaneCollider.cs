using UnityEngine;

/// <summary>
/// The air strike plane's hit box: damages each enemy tank it passes, up to maxHit tanks.
/// </summary>
public class AirPlaneCollider : MonoBehaviour {
	public float damage;
	public int maxHit;

	int hitCount;

	void OnTriggerEnter(Collider other) {
		if(hitCount >= maxHit || other.tag != "Enemy") return;

		TankBasic tankBasic = NGUITools.FindInParents<TankBasic>(other.transform);
		if(tankBasic == null) return;

		hitCount++;
		tankBasic.OnColliderMissileMessage(-damage);
	}
}
