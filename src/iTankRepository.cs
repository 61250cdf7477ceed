/*
 * Serializable base repository of GameObjects whose members do nothing. GetList returns null
 * unless it is overridden.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class iTankRepository {
	
	public virtual List<GameObject> GetList() { return null; }
	
	public virtual void Add (GameObject go){}
	
	public virtual void GetDetail (int index){}
	
	public virtual void Delete (int index){}
	
	public virtual void Insert (GameObject go){}
}
