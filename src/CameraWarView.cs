/*
 * Drags a target object across the world X/Z plane while the pointer is held on this object. A
 * press callback sets pressGround, and every frame UpdateCameraMove does nothing unless it is
 * true. It uses touch input on mobile platforms and the mouse elsewhere. In both paths the screen
 * y is moved into z, so vertical pointer motion maps to world depth. The change since
 * lastPosition, scaled by mouseSensitivity, is subtracted from the target's position.
 */
using UnityEngine;

public class CameraWarView : MonoBehaviour
{
    public Camera camera3D;
    public GameObject target;
    public int LevelArea = 100;
    public int DragSpeed = 100;

    public int ZoomSpeed = 10;
    public int ZoomMin = 70;
    public int ZoomMax = 100;

    public int PanSpeed = 10;
    public int PanAngleMin = 45;
    public int PanAngleMax = 80;
    public bool LockXAsxis;
    public float mouseSensitivity = 0.02f;
    public float canX = 1;

    public bool arrowKey;
    Vector3 lastPosition;

    public SpriteMinimapRange minimapRange;

	bool pressGround = false;



	void Awake(){
		// canX multiplies every X delta, so 0 removes horizontal dragging and the default 1 keeps
		// it.
		if(LockXAsxis) canX = 0;
	}

    void Start()
    {
    }

	void OnPress(bool isDown)
	{
		// This is the only writer of the gate checked at the top of UpdateCameraMove.
		pressGround = isDown;
	}

	void OnPress2(GameObject go, bool press)
	{
	}
	
	void OnClick()
	{
		Debug.Log("OnClick : " + name);
		
	}
	
	void UpdateMobileTouch()
	{
		Vector3 forward = target.transform.position;
        if (Input.touchCount > 0)
        {
	        Vector2 pos = Input.GetTouch(0).position;
            Vector3 screenPosition = new Vector3(pos.x, pos.y, 0);
            Ray ray = Camera.main.ScreenPointToRay(screenPosition);

	        RaycastHit hit;    
	        // The drag runs only while the touch ray from Camera.main hits some collider. Touches
	        // that hit nothing leave lastPosition unchanged.
	        if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				Debug.Log ("hit " + hit.transform.name);
			
	            Touch touch = Input.GetTouch(0);
	            if (touch.phase == TouchPhase.Began)
	            {
					lastPosition = touch.position;
					lastPosition.z = lastPosition.y;
					lastPosition.y = 0;
	            }
	            else if(touch.phase == TouchPhase.Moved)
	            {
	                Vector3 touchPos = touch.position;
					touchPos.z = touchPos.y;
					touchPos.y = 0;
	                // A finger moving 100 px right at sensitivity 0.02 gives a delta of 100, so
	                // target x drops by 2, opposite to the finger.
	                float diffMousePosX = touchPos.x - lastPosition.x;
					float diffMousePosZ = touchPos.z - lastPosition.z;
	                forward.x -= diffMousePosX * mouseSensitivity * canX;
	                forward.z -= diffMousePosZ * mouseSensitivity;
	                target.transform.position = forward;

	                // Storing the current touch makes the next frame's delta incremental rather
	                // than measured from where the touch began.
	                lastPosition = touch.position;
					lastPosition.z = touch.position.y;
					lastPosition.y = 0;
	            }
	        }
        }
	}

	void UpdateInputMouse()
	{
		// Seeding lastPosition on the press frame means GetMouseButton below gives a zero delta on
		// that same frame, so the target does not jump.
		if (Input.GetMouseButtonDown(0))
		{
			lastPosition = Input.mousePosition;
			lastPosition.z = lastPosition.y;
			lastPosition.y = 0;
			
		}
		
		Vector3 forward = target.transform.position;
		if (Input.GetMouseButton(0))
		{
			Vector3 pos = Input.mousePosition;
			pos.z = pos.y;
			pos.y = 0;
			float diffMousePosX = pos.x - lastPosition.x;
			float diffMousePosZ = pos.z - lastPosition.z;
			forward.x -= diffMousePosX * mouseSensitivity * canX;
			forward.z -= diffMousePosZ * mouseSensitivity;

			target.transform.position = forward;
			
			lastPosition = Input.mousePosition;
			lastPosition.z = Input.mousePosition.y;
			lastPosition.y = 0;
		}
	}
	
	
	void UpdateCameraMove()
	{
		if(!pressGround) return;
		
		// On mobile platforms only touch input is read here, and the mouse path is skipped.
		if(Application.isMobilePlatform) // Android or iOS  or WP8
			UpdateMobileTouch();
		else
			UpdateInputMouse();
		
		
		Vector3 forwardCamera = Vector3.zero;

		Vector3 newPosition = this.camera3D.transform.position + forwardCamera;
		
		if ( newPosition.y < ZoomMin || ZoomMax  < newPosition.y)
		{
			forwardCamera.y = 0f;
		}
		
		camera3D.transform.position += forwardCamera;
	}


    // Update is called once per frame
    void Update()
    {
        UpdateCameraMove();
    }
}
