/*
 * A box trigger that hands the player over to a cinematic of one of three kinds while the player
 * is inside it. Start caches the player's PlayerCharacter and Cinematics components, the camera's
 * CameraMove and the player's run speed, and derives three angle windows. OnTriggerEnter copies
 * those angles and the kind's movement and parenting settings onto the player, and asks Cinematics
 * to play CinematicPlay. OnTriggerStay drives sequence progress and an optional animation on
 * AnimTo. The end of that animation, a finished sequence or OnTriggerExit each undo the player's
 * flags, and the last two do it through Restart.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerCinematic : MonoBehaviour
{
	private Transform targetPlayer;

	private Transform targetCamera;

	private PlayerCharacter PlayerComp;

	private CameraMove CameraComp;

	private Cinematics PlayerCinematics;

	public TypeCinematic TypeOfCinematicTrigger;

	public string CinematicPlay;

	public bool NeedApproved;

	public bool BlockFrontMove;

	public bool BlockSideMove;

	public float AcceptAngle;

	public float AcceptAngle2;

	public float AcceptAngle3;

	public float AngleAMin;

	public float AngleAMax;

	public float AngleBMin;

	public float AngleBMax;

	public float AngleCMin;

	public float AngleCMax;

	/// <summary>
	/// Written each OnTriggerStay from the player skin's local yaw; nothing here reads it back.
	/// </summary>
	public float CurrentAngle;

	/// <summary>
	/// The player's SpeedRun, captured in Start; both IMove exit paths write it back to the player.
	/// </summary>
	private float SaveSpeed;

	public bool IfCameraBehave = true;

	public CinematicTriggerCamera CameraBehave;

	public Transform AnimTo;

	public string AnimName;

	public bool DestroyAffterAnim;

	public float DestroyAt;

	public P_OnceSounds SoundTo;

	public Transform LastPosPlayer;

	public Transform StartPosSecuence;

	public bool IfBegginOne;

	public bool IfParent;

	public bool SecuenceAutoPlay;

	/// <summary>
	/// Set while the player is engaged with this trigger; it is only used to pick the gizmo color.
	/// </summary>
	private bool ImInBlock;

	public float AnimPlaying;

	public float AnimPLength;

	/// <summary>
	/// Guards PlayThings so a sequence starts once per attempt; Restart clears it.
	/// </summary>
	public bool IsReallyPlay;

	public virtual void OnDrawGizmos()
	{
		if (ImInBlock)
		{
			Gizmos.color = new Color(0f, 255f, 255f, 0.3f);
		}
		else
		{
			Gizmos.color = new Color(0f, 0f, 255f, 0.3f);
		}
		// Needs a BoxCollider on this object. The matrix uses scale one, so the drawn box ignores
		// the transform's scale.
		BoxCollider boxCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
		Gizmos.DrawCube(boxCollider.center + Vector3.zero, boxCollider.size);
	}

	public virtual void Start()
	{
		if (!targetPlayer)
		{
			targetPlayer = GameObject.FindWithTag("Player").transform;
		}
		if (!targetCamera)
		{
			targetCamera = Camera.main.transform;
		}
		PlayerComp = (PlayerCharacter)targetPlayer.GetComponent(typeof(PlayerCharacter));
		SaveSpeed = PlayerComp.SpeedRun;
		CameraComp = (CameraMove)targetCamera.GetComponent(typeof(CameraMove));
		PlayerCinematics = (Cinematics)targetPlayer.GetComponent(typeof(Cinematics));
		// Each window spans 45 degrees on either side and overwrites any Inspector values, e.g.
		// AcceptAngle 90 gives 45 to 135.
		AngleAMin = AcceptAngle - 45f;
		AngleAMax = AcceptAngle + 45f;
		AngleBMin = AcceptAngle2 - 45f;
		AngleBMax = AcceptAngle2 + 45f;
		AngleCMin = AcceptAngle3 - 45f;
		AngleCMax = AcceptAngle3 + 45f;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			// The respawn point only moves when LastPosPlayer is assigned.
			if (LastPosPlayer)
			{
				PlayerComp.IniGamePos = LastPosPlayer.position;
			}
			PlayerComp.CanObstacle = false;
			PlayerComp.FrontObstacle = false;
			PlayerComp.CanCinematic = true;
			PlayerCinematics.CallCinematic = CinematicPlay;
			PlayerCinematics.PlayCinematic = true;
			PlayerComp.OkAngle = AcceptAngle;
			PlayerComp.OkAngle2 = AcceptAngle2;
			PlayerComp.OkAngle3 = AcceptAngle3;
			PlayerComp.OkAngleAMin = AngleAMin;
			PlayerComp.OkAngleAMax = AngleAMax;
			PlayerComp.OkAngleBMin = AngleBMin;
			PlayerComp.OkAngleBMax = AngleBMax;
			PlayerComp.OkAngleCMin = AngleCMin;
			PlayerComp.OkAngleCMax = AngleCMax;

		
			// Simple leaves IsCinematic untouched, while Secuence and IMove set it from
			// NeedApproved, and that flag gates everything in OnTriggerStay.
			switch (TypeOfCinematicTrigger)
			{
			case TypeCinematic.Simple:
				PlayerCinematics.TypeOfCinematic = TypeCinematic.Simple;
				PlayerComp.BlockFrontMove = BlockFrontMove;
				PlayerComp.BlockSideMove = BlockSideMove;
				ImInBlock = true;
				break;
			case TypeCinematic.Secuence:
				PlayerCinematics.StartPosSecuenceKinematics = StartPosSecuence;
				PlayerComp.BegginKinematic = IfBegginOne;
				PlayerComp.IsCinematic = NeedApproved;
				PlayerCinematics.TypeOfCinematic = TypeCinematic.Secuence;
				if (IfParent)
				{
					// Parenting makes the player follow this object's movement; Restart unparents
					// only when IfParent is set.
					other.transform.parent = transform;
				}
				ImInBlock = true;
				break;
			case TypeCinematic.IMove:
				PlayerComp.IsCinematic = NeedApproved;
				PlayerComp.IsCinematicWithMove = true;
				PlayerComp.BlockFrontMove = BlockFrontMove;
				PlayerComp.BlockSideMove = BlockSideMove;
				PlayerCinematics.TypeOfCinematic = TypeCinematic.IMove;
				if (IfParent)
				{
					other.transform.parent = transform;
				}
				ImInBlock = true;
				break;
			}
		}
	}

	public virtual void PlayThings()
	{
		// Plays this object's default animation; the children are only driven when
		// SecuenceAutoPlay is set.
		animation.Play();
			if (SecuenceAutoPlay)
			{
				int i = 0;
				Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(EntityKinematic));
				int length = componentsInChildren.Length;
				while (i < length)
				{
					if (((EntityKinematic)componentsInChildren[i]).IfSee)
					{
						((EntityKinematic)componentsInChildren[i]).HiddeWork(true);
					}
					if (((EntityKinematic)componentsInChildren[i]).IfUseAnimation)
					{
						((EntityKinematic)componentsInChildren[i]).UseAnimationWork();
					}
					i++;
				}
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		TypeCinematic typeOfCinematicTrigger;
		if (other.gameObject.tag == "Player")
		{
			// Runs on every physics step while the player is inside and clears the obstacle flags
			// again each time.
			PlayerComp.CanObstacle = false;
			PlayerComp.FrontObstacle = false;
			CurrentAngle = PlayerComp.MyAnimSkin.localEulerAngles.y;
			if (PlayerComp.IsCinematic)
			{
				typeOfCinematicTrigger = TypeOfCinematicTrigger;
				// Sequence handling takes the first true case among end, failure and begin. End
				// restarts this trigger, failure restarts every EntityKinematic child, and begin
				// starts the sequence once, then keeps the children's speed at KinematicSpeed.
				if (typeOfCinematicTrigger == TypeCinematic.Secuence)
				{
					if (PlayerCinematics.WillEndKinematic)
					{
						Restart(other);
					}
					else if (PlayerCinematics.FailKinematic)
					{
						int i = 0;
						Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(EntityKinematic));
						int length = componentsInChildren.Length;
						while (i < length)
						{
							((EntityKinematic)componentsInChildren[i]).Restart();
							i++;
						}
					}
					else if (PlayerComp.BegginKinematic)
					{
						if (!IsReallyPlay)
						{
							PlayThings();
							IsReallyPlay = true;
						}
						SpeedAnimation(PlayerCinematics.KinematicSpeed);
					}
				}
				// SoundTo must be assigned whenever AnimTo is. Play and PlaySound are called on
				// every stay step, not once.
				if (AnimTo)
				{
					AnimTo.animation.Play(AnimName);
					SoundTo.PlaySound();
					AnimPlaying = AnimTo.animation[AnimName].time;
					AnimPLength = AnimTo.animation[AnimName].length;
					// Ends once the clip time passes DestroyAt, e.g. DestroyAt 2 and time 2.1, and
					// then switches this trigger's collider off.
					if (!(AnimTo.animation[AnimName].time <= DestroyAt) && DestroyAffterAnim)
					{
						collider.enabled = false;
						PlayerComp.CanObstacle = true;
						PlayerComp.CanCinematic = false;
						PlayerCinematics.PlayCinematic = false;
						typeOfCinematicTrigger = TypeOfCinematicTrigger;
						if (typeOfCinematicTrigger == TypeCinematic.Simple)
						{
							ImInBlock = false;
							PlayerComp.IsCinematic = false;
							StartCoroutine(PlayerCinematics.Restart());
						}
						else if (typeOfCinematicTrigger == TypeCinematic.Secuence)
						{
							// Unlike Restart, this branch unparents the player whether or not
							// IfParent is set.
							other.transform.parent = null;
							ImInBlock = false;
							animation.Stop();
							PlayerComp.IsCinematic = false;
							StartCoroutine(PlayerCinematics.Restart());
						}
						else if (typeOfCinematicTrigger == TypeCinematic.IMove)
						{
							other.transform.parent = null;
							ImInBlock = false;
							PlayerComp.IsCinematic = false;
							PlayerComp.IsCinematicWithMove = false;
							PlayerComp.SpeedRun = SaveSpeed;
							StartCoroutine(PlayerCinematics.Restart());
						}
					}
				}
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			Restart(other);
		}
	}

	/// <summary>
	/// Forwards Speed to every EntityKinematic under this object that has IfUseAnimation set; it is
	/// called on each stay step of a running sequence.
	/// </summary>
	public virtual void SpeedAnimation(float Speed)
	{
		int i = 0;
		Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(EntityKinematic));
		int length = componentsInChildren.Length;
		while (i < length)
		{
			if (((EntityKinematic)componentsInChildren[i]).IfUseAnimation)
			{
				((EntityKinematic)componentsInChildren[i]).UseAnimationSpeedWork(Speed);
			}
			i++;
		}
	}

	/// <summary>
	/// Shared undo for exit and for a finished sequence: it returns obstacle control to the player
	/// and clears the cinematic flags, then reverts the settings of each kind.
	/// </summary>
	public virtual void Restart(Collider other)
	{
		PlayerComp.CanObstacle = true;
		PlayerComp.CanCinematic = false;
		PlayerCinematics.PlayCinematic = false;
		switch (TypeOfCinematicTrigger)
		{
		case TypeCinematic.Simple:
			ImInBlock = false;
			PlayerComp.IsCinematic = false;
			StartCoroutine(PlayerCinematics.Restart());
			break;
		case TypeCinematic.Secuence:
			if (IfParent)
			{
				other.transform.parent = null;
			}
			ImInBlock = false;
			animation.Stop();
			IsReallyPlay = false;
			PlayerComp.IsCinematic = false;
			PlayerComp.IsAppearBtnC = false;
			PlayerComp.MyGUI.IsKinematic = false;
			// The collider stays enabled only when WillEndKinematic is false and FailKinematic is
			// true. Otherwise the block below switches it off and starts IsOkKinematic on each
			// child.
			if (PlayerCinematics.WillEndKinematic)
			{
				collider.enabled = false;
			}
			else
			{
				collider.enabled = true;
			}
			StartCoroutine(PlayerCinematics.Restart());
			PlayerComp.BegginKinematic = false;
			if (!PlayerCinematics.FailKinematic)
			{
				collider.enabled = false;
				int i = 0;
				Component[] componentsInChildren = transform.GetComponentsInChildren(typeof(EntityKinematic));
				int length = componentsInChildren.Length;
				while (i < length)
				{
					StartCoroutine(((EntityKinematic)componentsInChildren[i]).IsOkKinematic());
					i++;
				}
			}
			break;
		case TypeCinematic.IMove:
			if (IfParent)
			{
				other.transform.parent = null;
			}
			ImInBlock = false;
			PlayerComp.IsCinematic = false;
			PlayerComp.IsCinematicWithMove = false;
			// Restores the run speed saved in Start.
			PlayerComp.SpeedRun = SaveSpeed;
			StartCoroutine_Auto(PlayerCinematics.Restart());
			break;
		}
	}
}
