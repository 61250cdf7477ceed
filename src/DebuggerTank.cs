/*
 * Shows a debug radar over a tank, sized from the collider on its missile prefab: a box collider
 * gives a box radar, a sphere collider a circle, and siege tanks get nested circles. Radar is
 * static, so opening one tank's radar destroys any radar shown for another tank first.
 */
using UnityEngine;

public class DebuggerTank : MonoBehaviour {
	public GameObject missile;
	public bool siegeTank;
	private EntityWar entity;
	static public GameObject MISSILE_RANGE;
	static public GameObject TANK_RANGE;
	static GameObject Radar;
	Vector3 missileGizemoScale = Vector3.zero;
	float missileRange = -1;

	void Start () {

	}

	public void Initialize(EntityWar entity_) {
		entity = entity_;
		missileGizemoScale = new Vector3(entity.parts.TankData.elRange*100, 0, entity.parts.TankData.elRange*100);
		Debug.Log( "missile range " + entity.parts.TankData.elRange + " : " + entity.parts.TankData.elLevel);
	}

	public void ClickMessage() {

		if(Radar)	Destroy(Radar);

		BoxCollider boxCollider = missile.GetComponent<BoxCollider>();
		if( boxCollider ){
			float size = missile.GetComponent<BoxCollider>().size.z;
			Radar = NGUITools.AddChild(gameObject, SingletonMonoBehaviour<GameInfo>.singleton.RadarBox);
			ParticleRadarSize part = Radar.GetComponent<ParticleRadarSize>();
			part.ReSize(true, size);
			Radar.gameObject.transform.localPosition = new Vector3(0,0.5f,0);
			Radar.gameObject.transform.eulerAngles = new Vector3(0,180,0);
		}else{
			if( siegeTank ){
				// -1 marks the range as not yet read, so the sphere radius is fetched on the first
				// click and cached.
				if( missileRange == -1 ){
					missileRange = missile.GetComponent<SphereCollider>().radius;
				}
				float radius = missileRange;
				Radar = NGUITools.AddChild(gameObject, SingletonMonoBehaviour<GameInfo>.singleton.RadarCicleSiegeTank);
				ParticleRadarSize[] part = Radar.GetComponentsInChildren<ParticleRadarSize>();
				for( int i = 0; i < part.Length; i++ ){
					// Ring i gets radius*(i+1); with radius 3 and three rings, the sizes are 3, 6
					// and 9.
					part[i].ReSize(false, radius*(i) + radius);
				}
			}else{
				float radius = missile.GetComponent<SphereCollider>().radius;
				Radar = NGUITools.AddChild(gameObject, SingletonMonoBehaviour<GameInfo>.singleton.RadarCicle);
				ParticleRadarSize part = Radar.GetComponent<ParticleRadarSize>();
				part.ReSize(false, radius);
			}
			Radar.gameObject.transform.localPosition = new Vector3(0,2f,0);
			Radar.gameObject.transform.eulerAngles = new Vector3(-90,0,0);
		}
	}
}
