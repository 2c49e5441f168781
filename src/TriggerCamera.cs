/*
 * Trigger volume that retunes the main camera's CameraMove and the player's PlayerCharacter while
 * the player stands inside it, and restores defaults from GlobalStatics when the player leaves.
 * Start caches both components, so every trigger callback depends on it having run. On entry an
 * optional camera object is switched off. Each physics step inside applies one of three modes
 * (static viewpoint, obstacle-aware offsets, plain offsets), and exit reverses the changes.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Camera Change Var")]

public class TriggerCamera : MonoBehaviour
{
	private Transform targetCamera;
	private Transform targetPlayer;
	public Transform MyTempPosCam;
	public bool CamStatic;
	public float TimeChange=10;
	public bool LookAtTo = true;
	public Vector3 NewAngleTo;
	public float ChanceCurrentHeight=20;
	public float ChanceCurrentAngleCam=-20;
	public float ChangeCurrentDistance=5;
	public float ChangePlayerAngle;
	public float ChangeCurrentTime=10;
	public bool MoveOnObstacle;

	CameraMove ChangeValue;
	PlayerCharacter PlayerRotMain;
	public int CurrentInt;
	public GameObject DesactivateCamera;
	public void OnDrawGizmos()
	{
		Gizmos.color=new Color(1,0,0,0.1f);
		if(CamStatic)
		{
			// The yellow stays set, so with CamStatic the collider box below is also drawn yellow.
			Gizmos.color=new Color(1,1,0,0.5f);
		Gizmos.DrawSphere(MyTempPosCam.position,1);
		}
		// Without a BoxCollider, a radius-3 sphere at the trigger's position marks it instead.
		if(this.GetComponent(typeof(BoxCollider)))
		{
			BoxCollider getCollider=(BoxCollider)this.GetComponent(typeof(BoxCollider));
			
			Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
            Gizmos.matrix = cubeTransform;
            Gizmos.DrawCube( getCollider.center + Vector3.zero, getCollider.size);
		}
		else Gizmos.DrawSphere(transform.position,3);
	}
	public void OnDrawGizmosSelected()
	{
		Gizmos.color=new Color(1,0,0,0.5f);
		if(this.GetComponent(typeof(BoxCollider)))
		{
			BoxCollider getCollider=(BoxCollider)this.GetComponent(typeof(BoxCollider));
			
			Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
            Gizmos.matrix = cubeTransform;
            Gizmos.DrawCube( getCollider.center + Vector3.zero, getCollider.size);
		}
		else Gizmos.DrawSphere(transform.position,3);
	}

	public void Start () {
	if(!targetPlayer)
	targetPlayer=GameObject.FindWithTag("Player").transform;
	if(!targetCamera)
	targetCamera=Camera.main.transform;
	
	ChangeValue=(CameraMove)targetCamera.GetComponent(typeof(CameraMove));
	PlayerRotMain=(PlayerCharacter)targetPlayer.GetComponent(typeof(PlayerCharacter));

	}
	/// <summary>
	/// Copies this trigger's height, angle, distance, damping time and player rotation into the
	/// shared components; OnTriggerStay calls it each physics step.
	/// </summary>
	public void ChangeCamPos()
	{
		ChangeValue.HeightCam=ChanceCurrentHeight;
		ChangeValue.AngleCam=ChanceCurrentAngleCam;
		ChangeValue.DistanceCam=ChangeCurrentDistance;
		
		PlayerRotMain.RotMain=ChangePlayerAngle;
		ChangeValue.TimeDamping=ChangeCurrentTime;
	}
	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
			if(DesactivateCamera)
			DesactivateCamera.SetActive(false);
		}
	}
	public void OnTriggerStay(Collider other)
	{
		// Nothing changes while the player is dead, so the camera keeps its last settings.
		if(!GlobalStatics.PlayerDeath)
		{
	
		if(other.gameObject.tag=="Player")
		{
			CurrentInt=GlobalStatics.InTriggerCamera;
			if(CamStatic)
			{
			// Static mode aims the camera from MyTempPosCam with zero offsets; without LookAtTo
			// its angle is also locked to NewAngleTo and zoom fighting is turned off.
			ChangeValue.IsTargetStatic=true;
			ChangeValue.targetPos=MyTempPosCam;
			ChangeValue.TimeDamping=ChangeCurrentTime;
			if(!LookAtTo)
			{
			ChangeValue.BlookAngle_x=true;
			ChangeValue.BlookAngle_y=true;
			ChangeValue.BlookAngle_z=true;
			ChangeValue.NewAngle=NewAngleTo;
			PlayerRotMain.CanZoomFight=false;
			}

			ChangeValue.HeightCam=0;
			ChangeValue.AngleCam=0;
			ChangeValue.DistanceCam=0;		
			
			PlayerRotMain.RotMain=0;
			}
			else if(MoveOnObstacle)
			{
			PlayerRotMain.CanObstacle=true;			
			// Offsets are applied only while no obstacle is reported in front of the player;
			// otherwise the last values stay.
			if(!PlayerRotMain.FrontObstacle)
			{
			ChangeCamPos();
			}
			}
			else
			{
			PlayerRotMain.CanObstacle=false;
			PlayerRotMain.FrontObstacle=false;
			ChangeCamPos();
			}
		}
		
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
			if(DesactivateCamera)
			DesactivateCamera.SetActive(true);
			// Exit restores the camera values stored in GlobalStatics; angle locks and zoom
			// fighting are released only when LookAtTo is off, matching where OnTriggerStay set
			// them.
			ChangeValue.HeightCam=GlobalStatics.TempCamHeight;
			ChangeValue.AngleCam=GlobalStatics.TempCamAngle;
			ChangeValue.DistanceCam=GlobalStatics.TempCamDist;
			ChangeValue.TimeDamping=GlobalStatics.TempCamTime;
			ChangeValue.IsTargetStatic=false;

			PlayerRotMain.RotMain=0;
			PlayerRotMain.CanObstacle=true;
			if(!LookAtTo)
			{
			ChangeValue.BlookAngle_x=false;
			ChangeValue.BlookAngle_y=false;
			ChangeValue.BlookAngle_z=false;
			PlayerRotMain.CanZoomFight=true;
			}
		}
	}
}

[System.Serializable]
public class CinematicTriggerCamera 
{
	public float CamHeight;
	public float CamAngle;
	public float CamDistance;
	public float CamZoom;	
}
