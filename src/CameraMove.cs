using UnityEngine;

/// <summary>
/// The level camera. It follows the player's PlayerCharacter.TargetCameraDir (or targetPos while IsTargetStatic)
/// at AngleCam, HeightCam and DistanceCam, eased by TimeDamping, and looks at the player's target.
/// The fields are read every frame, since TriggerCamera and PlayerCharacter write them while the game runs.
/// </summary>
[System.Serializable]
[AddComponentMenu("Camera-Control/Camera Move")]
public class CameraMove : MonoBehaviour
{
	public string MyLevel;
	public float AngleCam;
	public float HeightCam;
	public float DistanceCam;
	public float TimeDamping = 10;
	public float Zoom = 60;
	public float ZoomIni;
	public float LastZoomCall;
	public bool Shake;
	public bool IsTargetStatic;
	public Transform targetPos;
	public bool BlookAngle_x;
	public bool BlookAngle_y;
	public bool BlookAngle_z;
	public Vector3 NewAngle;

	private PlayerCharacter PlayerComp;

	/// <summary>
	/// Runs before PlayerCharacter.Start reads MyLevel: names the level and keeps the starting camera in
	/// GlobalStatics, where TriggerCamera and PlayerCharacter put it back from.
	/// </summary>
	public void Awake () {
		GlobalStatics.CurrentLevel = MyLevel;
		GlobalStatics.TempCamAngle = AngleCam;
		GlobalStatics.TempCamHeight = HeightCam;
		GlobalStatics.TempCamDist = DistanceCam;
		GlobalStatics.TempCamTime = TimeDamping;
		ZoomIni = Zoom;
	}

	public void Start () {
		PlayerComp = (PlayerCharacter)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerCharacter));
	}

	public void LateUpdate () {
		Transform LookTo = PlayerComp.TargetCameraDir;
		Transform FollowTo = IsTargetStatic ? targetPos : LookTo;
		Vector3 Place = FollowTo.position + Quaternion.Euler(0, FollowTo.eulerAngles.y + AngleCam, 0) * new Vector3(0, HeightCam, -DistanceCam);
		transform.position = Vector3.Lerp(transform.position, Place, Time.deltaTime * TimeDamping);
		if (LookTo.position != transform.position)
		{
			Vector3 Angles = Quaternion.LookRotation(LookTo.position - transform.position).eulerAngles;
			if (BlookAngle_x) Angles.x = NewAngle.x;
			if (BlookAngle_y) Angles.y = NewAngle.y;
			if (BlookAngle_z) Angles.z = NewAngle.z;
			transform.eulerAngles = Angles;
		}
		camera.fieldOfView = Zoom;
		if (Shake)
			transform.position += Random.insideUnitSphere * 0.2f;
	}
}
