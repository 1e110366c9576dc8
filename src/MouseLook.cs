using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour 
{

	public enum RotationAxes { 
		MouseXAndY =	0, 
		MouseX =		1, 
		MouseY = 		2 }
	
	/// <summary>
	/// ExplosionCamera holds the camera at a fixed point and allows a wider vertical range.
	/// </summary>
	public enum CameraTypes { NormalCamera = 0, ExplosionCamera = 1 
	}

	//this is follow camera and the mouse sensitivity variables
	public GameObject player;
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float MouseSensitivity = 15F;
	public float WheelSensitivity = 15F;
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -60F;
	public float maximumY = 60F;
	public float explosionMinimumY = -90F;
	public float explosionMaximumY = 90F;
	private float rotationY = 0F;
	public float range = 8; 
	private float deltaRange;
	public CameraTypes CameraType = CameraTypes.NormalCamera;
	public Vector3 CameraExplosionPoint = new Vector3 (0, 0, 0);
	
	private float CameraFollowTime;
	private float ProtectCameraTime;
	private float timepressed; 
	
	
	bool CloseRange = true ;
	public float CloseDistance = 5f; 
	public float FarDistance = 10f;
	
	
	public void SetCameraFollow (float followTime)
	{
		SetCameraFollow (followTime, false);
	}
	
	
	
	/** Set the camera to follow the player. followTime is the time spent behind the player.
	 * Protect will create a time where you cannot set the camera to follow player*/
	public void SetCameraFollow (float followTime, bool Protect)
	{
		SetCameraFollow (followTime, Protect, followTime);
	}
	
	public void SetCameraFollow (float followTime, bool Protect, float ProtectTime)
	{
		//check to make sure we aren't protecting the camera location.
		if (ProtectCameraTime < Time.time || Protect) {
			CameraFollowTime = Time.time + followTime;
			rotationY = 0F;
			//data for how long It'll be protected.
			if (Protect) {
				ProtectCameraTime = Time.time + ProtectTime;
			}
		}
	}
	
	void LateUpdate () {
		//create a ray that will be shot
		if (player.transform.position.y < 0 && CameraFollowTime > Time.time || CameraType == CameraTypes.NormalCamera) {
			//cast a ray backwards from the player
			Ray ray = new Ray (player.transform.position, - transform.forward );
			Vector3 SpotToGo = ray.GetPoint (range);
			//move camera along the line
			transform.position = SpotToGo;
		}
		//CameraType is explosion, stay at the explosion point.
		else if (CameraType == CameraTypes.ExplosionCamera) {
			transform.position = CameraExplosionPoint;
			//keep the camera looking at the player
			if (CameraFollowTime > Time.time) {
				// Looking at the player happens only above y 0 and within 150 units.
				if (player.transform.position.y > 0 && Vector3.Distance (player.transform.position, transform.position) < 150)
					transform.LookAt (player.transform.position);
			}
		}
	}
	
	void Update ()
	{
		//adjust desired camera distance by mouse wheel
		deltaRange = Input.GetAxis ("Mouse ScrollWheel");
		// The scroll is negated, so scrolling forward shrinks range and moves the camera closer.
		deltaRange = -deltaRange * WheelSensitivity * Time.deltaTime ; 
		range += deltaRange ;
		
		//set distance between close or far.
		if (Input.GetButton ("Fire2") && Time.time > timepressed + 2) {
			timepressed = Time.time;
			if (CloseRange) {
				CloseRange = false;
				//if close range
				range = CloseDistance;
			} else {
				
				CloseRange = true;
				range = FarDistance;
			}
		}
		
		//keep the camera distance between 0 and 200
		range = Mathf.Clamp (range, 0, 200);
		if (axes == RotationAxes.MouseXAndY) {
			// Read the mouse input axis
			float rotationX = transform.localEulerAngles.y + Input.GetAxis ("Mouse X") * MouseSensitivity;
			rotationY += Input.GetAxis ("Mouse Y") * MouseSensitivity;
			//limit the vertical rotation depending on the camera type
			if (CameraType == CameraTypes.ExplosionCamera) {
				rotationY = Mathf.Clamp (rotationY, explosionMinimumY, explosionMaximumY);
			} else {
				rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			}
			
			// rotationY is kept in its own field because the Euler angles read back wrap to
			// 0..360.
			transform.localEulerAngles = new Vector3 (-rotationY, rotationX, 0);
		} 
		else if (axes == RotationAxes.MouseX) {
			transform.Rotate (0, Input.GetAxis ("Mouse X") * MouseSensitivity, 0);
		} 
		else {
			rotationY += Input.GetAxis ("Mouse Y") * MouseSensitivity;
			if (CameraType == CameraTypes.ExplosionCamera) {
				rotationY = Mathf.Clamp (rotationY, explosionMinimumY, explosionMaximumY);
			} else {
				rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			}
			
			transform.localEulerAngles = new Vector3 (- rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
