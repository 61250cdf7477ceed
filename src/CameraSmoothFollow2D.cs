/*
 * Moves this object, the camera, each frame in one of two modes: a steady sideways drift when
 * OnlyMoving is set, or an axis-by-axis SmoothDamp chase of cameraTarget otherwise. After either
 * mode, the Horizontal input axis changes cameraFreeWalk's field of view. The two modes share
 * velocity. Drift overwrites velocity.x every frame. The chase passes each component by ref so
 * SmoothDamp can carry the speed from one frame to the next.
 */
using UnityEngine;

public class CameraSmoothFollow2D : MonoBehaviour
{
    public GameObject cameraTarget;
    public GameObject player;

	public bool OnlyMoving = true;
	public float CameraMovingSpeed = 0.5f;

    public float smoothTime = 0.1f;

    public bool cameraFollowX = true;
    public bool cameraFollowY = true;
    public bool cameraFollowZ = true;

    public bool cameraFollowHeight;
    public float cameraHeight = 2.5f;

    public Vector3 velocity = Vector3.zero;


    public float zoomSpeed = 20.0f;
    public float minZoomFOV = 10.0f;
    public bool zoomOut;
    public Camera cameraFreeWalk;
    public void ZoomIn()
    {
        // Each call narrows the view by an eighth of zoomSpeed, so with 20 that is 2.5 degrees a
        // call, and it stops at minZoomFOV.
        cameraFreeWalk.fieldOfView -= zoomSpeed / 8;
        if (cameraFreeWalk.fieldOfView < minZoomFOV)
        {
            cameraFreeWalk.fieldOfView = minZoomFOV;
        }	
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		if (OnlyMoving)
		{
			UpdateMoving();
		}
		else
		{
			UpdateFollow();
		}

        // The axis value scales zoomSpeed directly, with no deltaTime, so a full press of 1 at
        // zoomSpeed 20 widens the view by 20 degrees per frame.
        Vector3 moveVector = new Vector3(Input.GetAxis("Horizontal"), 0, 0);
        if (moveVector.x != 0)
        {
            cameraFreeWalk.fieldOfView += moveVector.x * zoomSpeed;
        }
    }

	void UpdateMoving()
	{
		// The x step is CameraMovingSpeed units per second, scaled to this frame. velocity.y is
		// not set here, so any y speed left by an earlier chase keeps being added.
		velocity.x = CameraMovingSpeed * Time.deltaTime;

		transform.position = new Vector3(
			transform.position.x + velocity.x,
			transform.position.y + velocity.y,
			transform.position.z);
	}
	
	void UpdateFollow()
	{
        Vector3 nowCameraPosition = transform.position;

        if (cameraFollowX)
        {
            float posX = Mathf.SmoothDamp(nowCameraPosition.x, cameraTarget.transform.position.x, ref velocity.x,
                   smoothTime);
            // Writing the smoothed X first means the Y and Z steps below read the updated x from
            // transform.position and keep it.
            transform.position = new Vector3(posX, nowCameraPosition.y, nowCameraPosition.z);
        }

        if (cameraFollowY)
        {
            float posY = Mathf.SmoothDamp(nowCameraPosition.y, cameraTarget.transform.position.y, ref velocity.y, smoothTime);
            transform.position = new Vector3(transform.position.x, posY, nowCameraPosition.z);
        }

        if (cameraFollowZ)
        {
            float posZ = Mathf.SmoothDamp(nowCameraPosition.z, cameraTarget.transform.position.z, ref velocity.z, smoothTime);
            transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
        }

        // With Y not followed, the height can be pinned to cameraHeight instead.
        // GetComponent<Camera>().transform is this same object's transform.
        if (!cameraFollowY && cameraFollowHeight)
            GetComponent<Camera>().transform.position = new Vector3(GetComponent<Camera>().transform.position.x,
                                                                    cameraHeight, GetComponent<Camera>().transform.position.z);
	}
}
