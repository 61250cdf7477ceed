/*
 * Drives a tank from the arrow keys and fires on Space, then adds a short recoil shake after each
 * shot. Update first advances any recoil in progress. It then changes speed by acceleration, moves
 * along local forward, steers, and fires. SetRebound stores the firing position and a step counter
 * of 5. CheckRebound uses up one step for each elapsed interval and places the tank around that
 * stored position.
 */
using UnityEngine;

public class MoveTankAI : MonoBehaviour
{
	float acceleration = 5.0f;
	float maxSpeed = 25.0f;
	float currentVelocity = 0.0f;
	float rotationSpeed = 30.0f;
	public Transform spawnPoint;
	public GameObject bulletObject;
	public GameObject fireEffect;

	float reboundTick;
	Vector3 reboundPosition;
	int reboundPaceIdx;

	// Use this for initialization

	void Start ()
	{
		// Start overrides the field initializer, so the effective speed cap is 10, not 25.
		maxSpeed = 10;
	}
	
	// Update is called once per frame
	void Update ()
	{
		CheckRebound ();
		if (Input.GetKey (KeyCode.UpArrow)) {			
			// The cap is checked before adding, so speed can overshoot by one frame's increment;
			// for example, 9.98 plus 5*0.02 gives 10.08.
			if(currentVelocity <= maxSpeed){

				currentVelocity += acceleration * Time.deltaTime;
			}
		} else if (Input.GetKey (KeyCode.DownArrow)) {			
			if(currentVelocity >= -maxSpeed){
				currentVelocity -= acceleration * Time.deltaTime;
			}
		} else {
			// With no throttle key held, speed decays toward zero at the acceleration rate. The
			// snap below stops it flipping sign around zero.
			if(currentVelocity > 0)
			{			
				currentVelocity -= acceleration * Time.deltaTime;
			}else if(currentVelocity < 0)
			{
				currentVelocity += acceleration * Time.deltaTime;
			}
		} 
		
		// Stop
		if (Mathf.Abs (currentVelocity) <= 0.05f) {
			currentVelocity = 0;
		}
		
		transform.Translate (new Vector3(0, 0, currentVelocity * Time.deltaTime));
		
		if (Input.GetKey (KeyCode.LeftArrow)) {
			// Turn direction is inverted while DownArrow is held.
			if (Input.GetKey(KeyCode.DownArrow)){
				transform.Rotate(new Vector3(0, rotationSpeed * Time.deltaTime, 0));
			}else{
				transform.Rotate(new Vector3(0, -rotationSpeed * Time.deltaTime, 0));
			}
		}
		
		if (Input.GetKey (KeyCode.RightArrow)) {
			if (Input.GetKey(KeyCode.DownArrow)){
				transform.Rotate(new Vector3(0, -rotationSpeed * Time.deltaTime, 0));
			}else{
				transform.Rotate(new Vector3(0, rotationSpeed * Time.deltaTime, 0));
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Space)) {
			Instantiate(fireEffect, spawnPoint.position, spawnPoint.rotation);
			Instantiate(bulletObject, spawnPoint.position, spawnPoint.rotation);
			SetRebound ();
		}
	}
	
	void SetRebound()
	{
		reboundPaceIdx = 5;
		reboundPosition = transform.position;
	}
	void CheckRebound ()
	{
		float distance = 0;
		switch (reboundPaceIdx)
		{
			case 5:
				distance = 8f;
			break;
				
			case 4:
				distance = 10.4f;
			break;
				
			case 3:
				distance = 3.12f;
			break;
				
			case 2:
				distance = 0.936f;
			break;
				
			case 1:
				distance = 0.216f;
			break;
			
			default:
				return;
		}

		switch (reboundPaceIdx)
		{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				// Step n waits (6-n)*0.02 s after the previous step: 0.02 s for step 5, rising to
				// 0.1 s for step 1.
				if (Time.time - reboundTick > (6-reboundPaceIdx) * 0.02f)
				{
					reboundTick = Time.time;
					// Odd steps go along the spawn point's forward axis and even steps go back,
					// each offset distance*0.005 from the stored spot. For example, step 5 gives
					// +0.04 and step 4 gives -0.052. Offsets do not accumulate.
					Vector3 p = reboundPosition + spawnPoint.forward.normalized * (reboundPaceIdx%2==1?1:-1) * distance * 0.005f;
					gameObject.transform.position = p;
					reboundPaceIdx --;
				}
				
				// Positions are set absolutely, so any driving during the recoil is overwritten,
				// and after step 1 the tank sits exactly where it fired.
				if (reboundPaceIdx == 0)
				{
					transform.position = reboundPosition;
				}
			break;
		}
	}
}
