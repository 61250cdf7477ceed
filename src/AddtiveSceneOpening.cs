/*
 * Loads the scene named by sceneName, replacing the current scene, once OnFinishedOpening is
 * called.
 */
using UnityEngine;

public class AddtiveSceneOpening : MonoBehaviour {

	public GameObject rootTarget;
	public string sceneName;

	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
	}

	public void OnFinishedOpening()
	{
		Application.LoadLevel (sceneName);
	}
}
