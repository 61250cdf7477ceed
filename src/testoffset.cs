using UnityEngine;

public class testoffset : MonoBehaviour {
	public Renderer target;
	// Use this for initialization
	void Start () {
		// Blank is looked up by name, so renaming it silently stops the blinking.
		InvokeRepeating("Blank",0.1f,0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Blank()
	{
		// Each call flips visibility, so one full on-off blink takes 0.2 seconds.
		target.enabled=!target.enabled;
	}
}
