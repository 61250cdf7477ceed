using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 탱크 자신의 붉은색 원 범위 안에 들어오면 탱크, 허브 데미지 불가
// NOTE - 2015.07.02, 범위 공격형 탱크의 세기를 측정한다. 크기를 조절한다.
// NOTE - 2015.07.02, 범위 공격형은 무엇을 탐지해야하는가
// 1. 스테이지에 존재하는 접근 가능한 오브젝트를 탐지한다.
// 2. z 방향에 대해서만 구를 생성하고, 레이어와 충돌하는 오브젝트를 탐재한다.
// 구 내부에 존재하는 오브젝트에 대하여
/*
예외처리 :
1. 자신의 오브젝트가 사라지면, 모두 사라진다.
2. 타켓을 사격하기 위해서는 본체의 레이어가 있는 BODY, BASE에 대해서만
3. 사망한 오브젝트는 자동으로 레지스트리에서 사라지고
4. 파괴된 혹은 생성된 오브젝트의 크기를 갱신한다.
5. 자신의 태그와 같은 객체일 경우 레지스터리에 넣지 않는다.
*/

// 5. 다른 시스템 누구도 앞전의 연산에 접근해서는 안됨. 즉 원본을 조작하지 말자
public class MissileRange : MonoBehaviour {
	public bool trackOtherTriggers = false;  
	
	public Collider[] ignoreColliders = null;

	SphereCollider sphereCollider;
	BoxCollider boxCollider;
	
	// NOTE - 모든 객체를 가지고 있는다.
	protected Hashtable objects = new Hashtable();
	
	public List<int> approveLayer = new List<int>();
	protected string parentTag = string.Empty;

	void Awake () {
		// Key -1 has to exist before any enter or exit, because both read it without a check.
		objects.Add (-1, new List<GameObject>());

		sphereCollider = GetComponent<SphereCollider>();
		boxCollider = GetComponent<BoxCollider>();
		
		// NOTE - 2015.07.07, 물리체크가 필요한 레이어를 추가한다. 부모태그는 제외시킨다.
		approveLayer.Add (LayerMask.NameToLayer ("TankBody"));
		approveLayer.Add (LayerMask.NameToLayer ("MilitaryBase"));
	}

	void Start() {
		// Read in Start, so the parent has to exist by then; objects with the parent's tag are
		// never recorded.
		parentTag = gameObject.transform.parent.tag;
	}

	public List<GameObject> GetObjects(int layer) {
		List<GameObject> gameobjects = objects[layer] as List<GameObject>;

		if(gameobjects != null) {
			return gameobjects;
		}

		// An unknown layer returns a new empty list, so changes to it are not stored.
		return new List<GameObject>();
	}

	public void SetMissileRange (float range) {
		if(sphereCollider) {
			sphereCollider.radius = range;
		} else {
			Vector3 size = boxCollider.size;
			Vector3 center = boxCollider.center;
			size.z = range;
			// The center is moved by half the new length on each call, so repeated calls keep
			// moving the box forward.
			center.z += (range / 2);
			
			boxCollider.size = size;
			boxCollider.center = center;
		}
	}

	// NOTE - 2015.10.05, HubMissile 파라미터 기본형을 TankBasic로 변경
	// NOTE - 2015.10.05, 본체 파츠중에 타겟 교체.
	public void targetChange(TankBasic basic) {
		if(basic == null)
			return;

		// Puts the tank's Body at the front of the list so it is taken first; nothing changes if
		// Body is not in range.
		Transform trans = basic.gameObject.transform.FindChild("Body");
		List<GameObject> gameobjects = GetObjects(LayerMask.NameToLayer("TankBody"));
		if(gameobjects.Remove(trans.gameObject)) {
			gameobjects.Insert(0, trans.gameObject);
		}
	}
	
	void OnCollisionEnter(Collision collision) {
	}
	
	void OnCollisionExit(Collision collision) {
	}

	void OnTriggerEnter(Collider other) {
		// NOTE - 2015.07.16, 자신이 충돌한 오브젝트에 대한 정보르 수집하여 추적 가능한지, 아닌지 원리연산중이다.

		GameObject go = other.gameObject;

		// NOTE - 2015.08.25, 자신의 태그라면
		if(go.tag == parentTag) {
			return;
		}

		// NOTE - 2015.08.25, 추적 가능한 대상인지 인터페이스를 구현했는지 확인용이지만, 태그용도 됨.
		int targetLayer = go.layer;

		bool isApprovalLayer = false;
		foreach(var item in approveLayer) {
			if(item == targetLayer) {
				isApprovalLayer = true;
			}
		}

		if(!isApprovalLayer) {
			return;
		}

		// NOTE - 2015.08.25, 해시테이블이 없는 레이어 번호라면 해시테이블을 생성해주고
		if(objects[targetLayer] == null) {
			objects[targetLayer] = new List<GameObject>();
		}

		// NOTE - 2015.08.25, 없다면 리스트에 추가
		List<GameObject> temp = objects[targetLayer] as List<GameObject>;
		// Contains keeps entries unique when the same object enters through more than one
		// collider.
		if(!temp.Contains(go)) {
			temp.Add (go);
		}

		// NOTE - 2015.08.25, 타입으로 무조건 넣어준다.
		temp = objects[-1] as List<GameObject>;
		if(!temp.Contains(go)) {
			temp.Add (go);
		}

		// Lets subclasses react, for example by firing, each time an approved object enters.
		OntriggerEnterEnemy ();
	}

	void OnTriggerExit(Collider other) {
		GameObject go = other.gameObject;

		int targetLayer = go.layer;
		List<GameObject> temp = objects[-1] as List<GameObject>;
		// The object is removed without checking its layer; Remove does nothing when the object is
		// absent.
		temp.Remove(go);
		if(objects[targetLayer] != null) {
			temp = objects[targetLayer] as List<GameObject>;
			temp.Remove (go);
		}
	}

	bool InIgnoreList(Collider other) {
		if (!trackOtherTriggers && other.isTrigger)
			return true;
				
		foreach(Collider coll in ignoreColliders)
			if (coll == other)
				return true;
		
		// NOTE - 2015.07.07, 탐색할 수 없는 레이어는 탐색금지
		if(approveLayer.Count != 0) {
			int cnt = 0;
			foreach(var temp in approveLayer) {
				if(other.gameObject.layer == temp) {
					++cnt;
				}
			}
			
			if(cnt <= 0) {
				return true;
			}
		}
			
		return false;
	}

	// NOTE - 2015.07.02, 특정 레이어를 체크하였을 때, 있는 오브젝트들은 모두 리스트로 관리한다.
	// NOTE - 2015.07.06, Missile Range에 들어오면 바로 미사일을 쏘는 형태로 운용한다.
	// 1. 자동으로 가비지가 사라질것이다.
	void MissileDetect(Vector3 center, float radius, int layer) {
		// Here the layer is passed as a layer mask as well as used as a table key.
		Collider[] hitColliders = Physics.OverlapSphere(center, radius, layer);
		
		foreach(var i in hitColliders) {
			GameObject go = i.gameObject;

			if(objects[layer] == null) {
				objects[layer] = new List<GameObject>();
			}
			
			// NOTE - 2015.07.09, 중복해서 Add해주는 현상을 막기 위해
			List<GameObject> temp = objects[layer] as List<GameObject>;
			if(!temp.Contains(go)) {
				temp.Add (go);
			}

				temp = objects[-1] as List<GameObject>;
				if(!temp.Contains(go)) {
					temp.Add (go);
				}
		}
	}

	void UpdateRemoveTrashObject(int layer) {
		int cnt = 0;
		List<GameObject> gameobjects = GetObjects(layer);
		
		if(gameobjects != null) {
			// Destroyed objects compare equal to null in Unity, so those entries are removed,
			// going backwards.
			for(int i=gameobjects.Count-1; i>=0; i--) {
				GameObject gameobject = gameobjects[i];
				if(gameobject == null) {
					gameobjects.RemoveAt(i);
				} else {
					++cnt;
				}
			}
		}
	}

	/// <summary>
	/// Only the TankBody and MilitaryBase lists are cleaned; destroyed entries can stay in the list
	/// under -1.
	/// </summary>
	void Update() {
		// NOTE - 2015.07.09, 가비지 정리중 -> 선입선출
		UpdateRemoveTrashObject(LayerMask.NameToLayer("TankBody"));
		UpdateRemoveTrashObject(LayerMask.NameToLayer("MilitaryBase"));
	}
	
	protected virtual void OntriggerEnterEnemy() {

	}
	void OnGUI() {
	}
}
