/*
 * Drives a player character on a CharacterController, taking input from keyboard axes and buttons
 * and from the on-screen joystick and button flags of a GuiHud. It moves and turns the body, plays
 * legacy Animation clips, resolves melee combos, ultra combos and gun firing, counts hits into the
 * score, and handles hit reactions, death and respawn. Start registers the clips and seeds the HUD
 * from GlobalStatics. Update runs AnimPlayer, the combo buffers and stamina, while FixedUpdate
 * writes HUD state back to GlobalStatics and calls PlayerMove and PersoRotate or the death path.
 * Shared flags such as IsFighting, IsFiring, IsHitMe, PPlayerHurt and IDown decide which branch
 * runs each frame.
 */
using System.Collections;
using System.Linq;
using UnityEngine;


[System.Serializable]
[RequireComponent(typeof(CharacterController), typeof(AudioSource))]
[AddComponentMenu("Player-Control/ Player Move")]

public class PlayerCharacter : MonoBehaviour
{
   
   /// <summary>
   /// Legacy Animation taken from MyAnimSkin in AnimationStart; every crossfade and clip-time check
   /// in the class goes through it, so Start must have run before Update or FixedUpdate use it.
   /// </summary>
   Animation Anim;
   AudioSource Sounds;
   
   
   public IAM NameMe;
   public Transform MyAnimSkin;
   
   public Transform TargetDir;
   public Transform TargetCameraDir;
	public Transform TargetCameraDirFight;
	/// <summary>
	/// Copy of the starting TargetCameraDir, taken in Start; EndFight, normal hits under 30 and
	/// respawn put the camera target back to it.
	/// </summary>
	[HideInInspector]
	public Transform TempTargetDir;
   public Transform TargetEnemy;
   
   public Transform MyCurrentWeapon;
   /// <summary>
   /// Shooting component of the held weapon; its BulletShoot value decides in AnimPlayer whether
   /// another shot plays or the weapon is dropped.
   /// </summary>
   [HideInInspector]
   public EntityPlayerShoot MyCurrentWeaponComp;
   
   public Transform AnimTransform;
   AnimationState AnimStateWeapon;
   [HideInInspector]
   public bool IsHaveAGun;
   /// <summary>
   /// Prefix of the gun clips: the bare name is the fire clip, and the "-Idle", "-Run" and "-Walk"
   /// suffixes name the others, all removed together by RestartWeapon.
   /// </summary>
   [HideInInspector]
   public string GunNameAnim;
   
   private CharacterController controller;
	
   private float Speed;
   public float SpeedRun = 18.0f;
   public float SpeedRot = 10.0f;
   public float jumpSpeed = 8;
   public float Gravity = 20.0f;
   /// <summary>
   /// Set from the Below flag returned by the last controller.Move in PlayerMove, so it describes
   /// the previous move step.
   /// </summary>
   private bool Ground;
   
   /// <summary>
   /// Velocity kept across PlayerMove calls; in the air only x and z may be replaced, so y keeps
   /// gaining gravity until the controller lands.
   /// </summary>
   private Vector3 DirMove = Vector3.zero;
   
   /// <summary>
   /// Smoothed local yaw of MyAnimSkin, eased towards plus or minus MyRot and written to the skin
   /// only while some move input is held.
   /// </summary>
   [HideInInspector]
   public float CurrentRotation;
	
	/// <summary>
	/// Sign selector for the facing: false eases CurrentRotation towards -MyRot, true towards
	/// +MyRot; PersoRotate sets it from the vertical axis.
	/// </summary>
	[HideInInspector]
    public bool RotPose = false;
	[HideInInspector]
    public float RotMain = 0;
	
	/// <summary>
	/// A fall must end more than this many units below its start height before FallingDamageAlert
	/// runs.
	/// </summary>
	public float fallingDamageThreshold = 10.0f;
	
	
	public bool slideWhenOverSlopeLimit = false;
	public bool slideOnTaggedObjects = false;
	public float slideSpeed = 12.0f;
	public bool airControl = false;
	/// <summary>
	/// Downward y of grounded movement, keeping the controller pressed onto slopes and steps so the
	/// Below flag stays set.
	/// </summary>
	public float antiBumpFactor = .75f;
	/// <summary>
	/// Grounded steps with jump released needed before another jump; with 1, the button must be let
	/// go for at least one grounded step between jumps.
	/// </summary>
	public int antiBunnyHopFactor = 1;
	
	private Vector3 contactPoint;
	private Transform myTransform;
	private RaycastHit hit;
	private float fallStartLevel;
	private bool falling;
	/// <summary>
	/// Slope angle in degrees above which a ground normal counts as too steep; Start sets it to the
	/// controller's slopeLimit minus 0.1.
	/// </summary>
	private float slideLimit;
	/// <summary>
	/// Down-ray length from the root: half the controller height plus its radius, e.g. height 2 and
	/// radius 0.5 give 1.5.
	/// </summary>
	private float rayDistance;
	/// <summary>
	/// False while sliding, which also blocks air control after leaving a slide.
	/// </summary>
	private bool playerControl = false;
	private int jumpTimer;
	
	public float Force = 0.02f;
	[HideInInspector]
	public float ForceByHit;
	[HideInInspector]
	public float PowerByHit;
	/// <summary>
	/// Hits land only within this distance of EnemyTar; twice this value is the range in which the
	/// player still turns towards and closes on the target.
	/// </summary>
	public float MinAttackDist = 2.7f;
	
	[HideInInspector]
	public bool IsFighting;
	[HideInInspector]
	public bool IsFiring;
	[HideInInspector]
	public string CurrentAnimPlayer;
	[HideInInspector]
	public bool IsHitMe;
	[HideInInspector]
	public bool IsMove = true;
	/// <summary>
	/// True while lying on the floor after a knock-down hit; blocks walking and input buffering and
	/// shows button C for standing up.
	/// </summary>
	[HideInInspector]
	public bool IDown;
	[HideInInspector]
	public bool IsCatchMe;
	
	[HideInInspector]
	public CameraMove CameraComp;
	[HideInInspector]
	public float TempAnimationFight;
	/// <summary>
	/// Clip length minus the 0.05 s crossfade; AnimFight ends the fight once the clip time reaches
	/// it.
	/// </summary>
	float TempAnimationFightLength;
	
	public KeyCombo[] Combos;
	public UltraKeyCombo[] UltraCombos;
	/// <summary>
	/// The normal combo buffer is emptied once it holds more than 3 entries; the ultra buffer
	/// allows 10.
	/// </summary>
	int CombosReset = 3;
	int UltraCombosReset = 10;
	
	/// <summary>
	/// Seconds after the last press before the normal buffer empties; the ultra buffer waits 0.7 s,
	/// so longer ultra sequences survive a slower rhythm.
	/// </summary>
	float ButtonsTime = 0.4f;
	float UltraButtonsTime = 0.7f;
	
	[HideInInspector]
	public string[] buttons;
	[HideInInspector]
	public string[] buttonsUltraCombo;
	
	/// <summary>
	/// Set while an ultra combo runs and the target is out of reach, hurt or dead; AnimFight then
	/// ends the combo once the clip passes FailUltraComboTime.
	/// </summary>
	bool FailUltraCombo;
	float timeLastButtonPressed;
	[HideInInspector]
	public bool UltraComboActive;
	
	public PAnimClips PlayerAnims;
	
	public PAnimHitClip[] PlayerAnimsHit;
	public PSounds PlayerSounds;
	
	public ParticleSystem HitPrefab;
	public ParticleSystem HitPrefabFull;
	public ParticleSystem HitPrefabUltra;
	
	public TimedTrailRenderer HitPrefabShadow;
	
	
	public Transform EnemyTar;
	[HideInInspector]
	public GameObject[] EnemiesGroup;
	
	
	//HIT AND FIGHTING CONTROL
	[HideInInspector]
	public bool IsCinematic = false;
	[HideInInspector]
	public bool BegginKinematic = false;
	[HideInInspector]
	public bool IsCinematicWithMove = false;
	[HideInInspector]
	public bool CanCinematic = false;
	
	public Transform HitImpactPos;
	
	public Vector3 IniGamePos;
	
	public GuiHud MyGUI;
	
	/// <summary>
	/// Stays false for 0.3 s after Start (see RecoverMove); until then Update and FixedUpdate skip
	/// all input, movement and animation.
	/// </summary>
	bool IfFullMovePlayer;
	int BonusIndex;
	
	//INNER ROT ANIMS SAME
	[HideInInspector]
	public float OkAngle;
	[HideInInspector]
	public float OkAngle2;
	[HideInInspector]
	public float OkAngle3;
	[HideInInspector]
	public float MyRot;
	
	/// <summary>
	/// Three yaw windows over MyAnimSkin's local y, in 0 to 360 degrees, in which a cinematic can
	/// start; a C press inside window A, B or C snaps the yaw to OkAngle, OkAngle2 or OkAngle3.
	/// </summary>
	[HideInInspector]
	public float OkAngleAMin = 0;
	[HideInInspector]
	public float OkAngleAMax = 0;
	[HideInInspector]
	public float OkAngleBMin = 0;
	[HideInInspector]
	public float OkAngleBMax = 0;
	[HideInInspector]
	public float OkAngleCMin = 0;
	[HideInInspector]
	public float OkAngleCMax = 0;
	
	/// <summary>
	/// Time of the last stamina spend; regeneration starts RecoverStaminaTime seconds after it.
	/// </summary>
	float timeLastStaminaUsed;
	float RecoverStaminaTime = 3;
	
	[HideInInspector]
	public bool IsAppearBtnC = true;
	[HideInInspector]
	public bool IfThirdPunch;
	/// <summary>
	/// When the running combo sets it, the lunge waits until the clip passes MovingAffterTime and
	/// is then done by AnimFight instead of PersoRotate.
	/// </summary>
	bool MovingAffter;
	float MovingAffterTime;
	
	//FRONT OBSTACLE
	[HideInInspector]
	public bool FrontObstacle;
	[HideInInspector]
	public bool CanObstacle = true;
	[HideInInspector]
	public bool BlockFrontMove;
	[HideInInspector]
	public bool BlockSideMove;
	[HideInInspector]
	public bool IMoving;
	
	
	
	[HideInInspector]
	public float TimeOnObstacle;
	[HideInInspector]
	public float TimeFrecOnObstacle = 0.5f;
	
	bool WillSliding;
	
	/// <summary>
	/// Lunge speed of the current combo, from its DistMove; misses use it doubled or squared.
	/// </summary>
	float DistMoveFigth;
	
	//CAMERA
	[HideInInspector]
	public bool CanZoomFight = true;
	public float FightZoomCam = 20f;
	
	//MOVE
	[HideInInspector]
	public bool CanImpact;
	/// <summary>
	/// True on frames a hit lands; AnimFight uses it to choose whether a delayed lunge heads for
	/// the enemy or straight ahead.
	/// </summary>
	[HideInInspector]
	public bool IfImpactWithEnemy;
	
	bool IDodge;
	
	//HITS
	float LastHitTime = -1;
	/// <summary>
	/// At most 4 counted hits per second, one every 0.25 s; ultra hits allow 6 per second, about
	/// one every 0.167 s.
	/// </summary>
	float HitFrec = 4;
	
	float HitFrecUltra = 6;
	
	float LastHitTimeUsed;
	/// <summary>
	/// After 1.5 s without a counted hit the chain is banked at ten points per hit, e.g. a 12-hit
	/// chain adds 120 to the score.
	/// </summary>
	float TimeHitDisapear = 1.5f;
	
	bool IsHitDisapear;
	
	int TempHitNumTo;
	
	/// <summary>
	/// Target locked when a combo starts; an ultra combo keeps facing it while EnemyTar itself may
	/// change.
	/// </summary>
	Transform TempEnemyTar;
	
	//COMBOS CONTROLS
	bool FullAnimation;
	float FailUltraComboTime;
	
	/// <summary>
	/// Extra seconds past the fire clip length before firing ends; each frame with a fire press
	/// adds 14 × deltaTime, and moving resets it to 0.
	/// </summary>
	[HideInInspector]
	public float MakeShootTime;
	[HideInInspector]
	public float MakeShootTimeLenght;
	
	/// <summary>
	/// Clip times bounding the impact window: normal combos can hit from MakeParticleTo for 0.08 s,
	/// ultra combos until EndParticleTo.
	/// </summary>
	float MakeParticleTo;
	float EndParticleTo;
	
	/// <summary>
	/// Hit sound of the running ultra combo, played once per combo when its impact window first
	/// opens.
	/// </summary>
	P_SelfSounds SoundUltraCombo;
	bool IsPlayUltraComboSound;
	
	
   //HitControl
   bool StandUp;
   /// <summary>
   /// Name of the hit animation to react with; CurrentAnimHitPlay looks it up in PlayerAnimsHit.
   /// </summary>
   [HideInInspector]
   public string TempCurrentAnim;
   [HideInInspector]
   public float TempCurrentAnimTime;
   [HideInInspector]
   public float TempCurrentHitAnimTime;
   [HideInInspector]
   public bool CopyHitCurrentAnimTime;
   [HideInInspector]
   public bool PPlayerHurt;
   /// <summary>
   /// False while a hit reaction takes control away; FixedUpdate then turns the skin to EnemyTar
   /// instead of running PersoRotate, and AnimPlayer reads no attack input.
   /// </summary>
   [HideInInspector]
   public bool PCanReact = true ;
   [HideInInspector]
   public bool PWillStandUp;
   [HideInInspector]
   public string PTypeAnimHitTo;
   [HideInInspector]
   public bool PWillFallDown;
   /// <summary>
   /// Knock-back window of the hit clip: from PFlyStart for PFlyEnd seconds the player is pushed
   /// backwards at PFlyStrong squared.
   /// </summary>
   [HideInInspector]
   public float PFlyStart;
   [HideInInspector]
   public float PFlyEnd;
   [HideInInspector]
   public float PFlyStrong;
   [HideInInspector]
   public bool PIfShake;
	
	
/// <summary>
/// Appends the inputs to both combo buffers; Concat with ToArray builds new arrays on each call.
/// </summary>
public virtual void KeyButtom (string[] NewButtons)
{
	buttons = buttons.Concat(NewButtons).ToArray();
	buttonsUltraCombo = buttonsUltraCombo.Concat(NewButtons).ToArray();
}

/// <summary>
/// Marks the hit impact point in the editor; needs HitImpactPos assigned.
/// </summary>
public virtual void OnDrawGizmos ()
{
	Gizmos.color = new Color (1, 1, 0, 0.5f);
	Gizmos.DrawSphere (HitImpactPos.position, 0.1f);
}

/// <summary>
/// Later frames read the HUD, camera, Anim and particle fields without checks, so everything
/// assigned here must be present in the scene and inspector.
/// </summary>
public virtual void Start ()
{
	controller = GetComponent(typeof(CharacterController)) as CharacterController;
	
	Sounds = GetComponent(typeof(AudioSource)) as AudioSource;
	
	myTransform = transform;
	
	AnimationStart ();
	
	AudioListener.volume = GlobalStatics.MasterVolume;
	
	CameraComp = Camera.main.GetComponent(typeof(CameraMove)) as CameraMove;
	
	// Without an assigned target, the first object tagged "Enemy" is used, so the scene needs at
	// least one.
	if (!EnemyTar) {
		EnemyTar = GameObject.FindWithTag ("Enemy").transform;
	}
	
	
	rayDistance = controller.height * .5f + controller.radius;
	slideLimit = controller.slopeLimit - .1f;
	jumpTimer = antiBunnyHopFactor;
 
	// Detached particle systems can be moved to HitImpactPos in world space each fighting frame;
	// emission stays off until a hit lands.
	HitPrefab.transform.parent = null;
	HitPrefabFull.transform.parent = null;
	HitPrefabUltra.transform.parent = null;
	
	HitPrefab.enableEmission = false;
	HitPrefabFull.enableEmission = false;
	HitPrefabUltra.enableEmission = false;
	
	/////GUI
	IniGamePos = transform.position;
	
	// Item counts carried over from the previous level; FixedUpdate writes the HUD values back
	// every step so the next level starts with what is left.
	MyGUI.LifeFullNum = GlobalStatics.BeginLifeFull;
	MyGUI.LifeHalfNum = GlobalStatics.BeginLifeHalf;
	MyGUI.PowerNum = GlobalStatics.BeginPower;
	MyGUI.ContNum = GlobalStatics.BeginContinues;
	
	TempTargetDir = TargetCameraDir;
	
	
	// Enemies are gathered once here, so the firing target search only sees objects tagged at
	// start.
	EnemiesGroup = GameObject.FindGameObjectsWithTag("Enemy");
	
	MyGUI.MasterVolNum = GlobalStatics.MasterVolume;
	MyGUI.MusicOptionOn = GlobalStatics.IsMusicOn;
	MyGUI.BGMOptionOn = GlobalStatics.IsBGMOn;
	MyGUI.VibraOptionOn = GlobalStatics.IsVibrationOn;
	
	
	//SECRETS CHECK
	int SecretsFound = 0;
	// Each level branch counts true entries from index 1 upward, then makes the level's SecrectID
	// field refer to the same array object as its RealSecrectID field.
	if (CameraComp.MyLevel == "Level1")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL1.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL1[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL1 = GlobalStatics.RealSecrectIDL1;
	}	
	
	else if (CameraComp.MyLevel == "Level2")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL2.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL2[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL2 = GlobalStatics.RealSecrectIDL2;
	}	
	
	else if (CameraComp.MyLevel == "Level3")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL3.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL3[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL3 = GlobalStatics.RealSecrectIDL3;
	}	
	
	else if (CameraComp.MyLevel == "Level4")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL4.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL4[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL4 = GlobalStatics.RealSecrectIDL4;
	}	
	
	else if (CameraComp.MyLevel == "Level5")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL5.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL5[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL5 = GlobalStatics.RealSecrectIDL5;
	}	
	
	else if (CameraComp.MyLevel == "Level6")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL6.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL6[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL6 = GlobalStatics.RealSecrectIDL6;
	}	
	
	else if (CameraComp.MyLevel == "Level7")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL7.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL7[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL7 = GlobalStatics.RealSecrectIDL7;
	}	
	
	else if (CameraComp.MyLevel == "Level8")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL8.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL8[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL8 = GlobalStatics.RealSecrectIDL8;
	}	
	
	else if (CameraComp.MyLevel == "Level9")
	{
		for (int i = 1; i < GlobalStatics.RealSecrectIDL9.Length; i++)
		{
			if (GlobalStatics.RealSecrectIDL9[i])
			{
				SecretsFound += 1 ;
			}
		}
		
		GlobalStatics.SecrectIDL9 = GlobalStatics.RealSecrectIDL9;
	}	
	
	
	
	MyGUI.SecretNum = SecretsFound;
	
	
	//PLAYERS NAMES
	if (NameMe == IAM.SRodriguez)
	{
		// Each character choice maps to the medal name the HUD shows.
		MyGUI.PlayerName = "SrMedal";
	}
	
	else if (NameMe == IAM.Cristina)
	{
		MyGUI.PlayerName = "CrisMedal";
	}
	
	else if (NameMe == IAM.JoseLuis)
	{
		MyGUI.PlayerName = "JSMedal";
	}
	
	
	//CONTROLS FIX
	StartCoroutine(RecoverMove());
	
	
	//BONUS
	MyGUI.BonusStageName = CheckForBonus();
}

/// <summary>
/// Enables input, movement and animation 0.3 s after Start launches it, so the first frames ignore
/// input.
/// </summary>
public virtual IEnumerator RecoverMove (){
	yield return new WaitForSeconds(0.3f);
	IfFullMovePlayer = true;
}

/// <summary>
/// Integer Random.Range excludes its upper bound: with level index 3 done it gives 1 or 2, with
/// only index 2 done it gives 1. A value of 2 yields "Bonus2"; 1, or the initial 0 when neither
/// level is done, yields "Bonus".
/// </summary>
public virtual string CheckForBonus (){
	
	string BonusName = "Bonus";
	
	if (GlobalStatics.IsLevelDone[3])
	{
		BonusIndex = UnityEngine.Random.Range(1,3);
	}
	
	else if (GlobalStatics.IsLevelDone[2])
	{
		BonusIndex = UnityEngine.Random.Range(1,2);
	}
	
	
	
	if (BonusIndex > 1)
	{
		BonusName += BonusIndex;
	}
	
	Debug.Log(BonusName);
	
	return BonusName;
}

/// <summary>
/// Each physics step mirrors score, items and options between GlobalStatics and the HUD. Then,
/// unless paused or still locked by RecoverMove, it handles the cinematic prompt, turns the root,
/// and either moves and rotates the living player or runs death and respawn.
/// </summary>
public virtual void FixedUpdate ()
{
	//GUI
	MyGUI.ScoreValue = GlobalStatics.Score;
	
	MyGUI.HaveGun = IsHaveAGun;
	
	if (IsHaveAGun)
	{
		MyGUI.CurrentBullet = MyCurrentWeaponComp.BulletShoot ;
		MyGUI.GunReferer();
	}
	
	GlobalStatics.EndLevel = MyGUI.IsEndingLevel;
	
	//ITEMS: what is left of them is what the next level begins with
	GlobalStatics.BeginLifeFull = MyGUI.LifeFullNum;
	GlobalStatics.BeginLifeHalf = MyGUI.LifeHalfNum;
	GlobalStatics.BeginPower = MyGUI.PowerNum;
	GlobalStatics.BeginContinues = MyGUI.ContNum;
	
	//OPTIONS
	if (GlobalStatics.MasterVolume != MyGUI.MasterVolNum)
	{
		GlobalStatics.MasterVolume = MyGUI.MasterVolNum;
	}
	
	if (GlobalStatics.IsMusicOn != MyGUI.MusicOptionOn)
	{
		GlobalStatics.IsMusicOn = MyGUI.MusicOptionOn;
	}
	
	if (GlobalStatics.IsBGMOn != MyGUI.BGMOptionOn)
	{
		GlobalStatics.IsBGMOn = MyGUI.BGMOptionOn;
	}
	
	if (GlobalStatics.IsVibrationOn != MyGUI.VibraOptionOn)
	{
		GlobalStatics.IsVibrationOn = MyGUI.VibraOptionOn;
	}
	
	
	// During a cinematic a pending C press is dropped and the prompt and gun are hidden; the gun
	// returns once IsCinematic clears.
	if (IsCinematic)
	{
		if (MyGUI.BtnCIsPressed)
		{
			MyGUI.BtnCIsPressed = false;
		}
		
		if (IsAppearBtnC)
		{
			MyGUI.HideBtnC(true);
			IsAppearBtnC = false;
		}
		
		if (IsHaveAGun && MyCurrentWeapon.gameObject.activeInHierarchy)
		{
			MyCurrentWeapon.gameObject.SetActive(false);
		}
		
	}
	
	
	
	if (!GlobalStatics.OnPause && IfFullMovePlayer)
	{
		
		// Later checks override earlier ones, so C beats B beats A, and A with B together gives
		// "AB"; only "BtnC" is acted on here.
		string MyInputType = null;
		
		if (Input.GetButtonDown ("BtnA") || MyGUI.BtnAIsPressed)
		{
			MyInputType = "BtnA";
		}
		
		if (Input.GetButtonDown ("BtnB") || MyGUI.BtnBIsPressed)
		{
			MyInputType = "BtnB";
		}
		
		if (Input.GetButton ("BtnC") || MyGUI.BtnCIsPressed)
		{
			MyInputType = "BtnC";
		}
		
		if (Input.GetButtonDown ("BtnA") && Input.GetButtonDown ("BtnB")  || MyGUI.BtnAIsPressed && MyGUI.BtnBIsPressed)
		{
			MyInputType = "AB";
		}
		
		
		
				// Root yaw eases towards RotMain at SpeedRot per second; the final else branch
				// below eases it a second time in the same step.
				Vector3 bodyAngles = transform.eulerAngles;
				bodyAngles.y = Mathf.LerpAngle (myTransform.eulerAngles.y, RotMain, SpeedRot * Time.deltaTime);
				transform.eulerAngles = bodyAngles;
		
		
		// The C prompt shows only while the skin yaw lies inside one of the three windows;
		// pressing C there snaps the yaw to that window's angle and starts the cinematic.
		if (CanCinematic)
		{
			
			if (((MyAnimSkin.localEulerAngles.y >= OkAngleAMin) && (MyAnimSkin.localEulerAngles.y <= OkAngleAMax))
				|| ((MyAnimSkin.localEulerAngles.y >= OkAngleBMin) && (MyAnimSkin.localEulerAngles.y <= OkAngleBMax))
				|| ((MyAnimSkin.localEulerAngles.y >= OkAngleCMin) && (MyAnimSkin.localEulerAngles.y <= OkAngleCMax)))
			{
				
				if (!IsAppearBtnC)
				{
					MyGUI.HideBtnC(false);
					IsAppearBtnC = true;
				}
				
				
				
				if (MyInputType == "BtnC")
				{
					
					
					// Windows are tested in order against the yaw left by any earlier snap in this
					// press.
					if ((MyAnimSkin.localEulerAngles.y >= OkAngleAMin) && (MyAnimSkin.localEulerAngles.y <= OkAngleAMax))
					{
						
						Vector3 skinAngles = MyAnimSkin.localEulerAngles;
						skinAngles.y = OkAngle;
						MyAnimSkin.localEulerAngles = skinAngles;
						
					}
					
					if ((MyAnimSkin.localEulerAngles.y >= OkAngleBMin) && (MyAnimSkin.localEulerAngles.y <= OkAngleBMax))
					{
						
						Vector3 skinAngles = MyAnimSkin.localEulerAngles;
						skinAngles.y = OkAngle2;
						MyAnimSkin.localEulerAngles = skinAngles;
						
					}
					
					if ((MyAnimSkin.localEulerAngles.y >= OkAngleCMin) && (MyAnimSkin.localEulerAngles.y <= OkAngleCMax))
					{
						
						Vector3 skinAngles = MyAnimSkin.localEulerAngles;
						skinAngles.y = OkAngle3;
						MyAnimSkin.localEulerAngles = skinAngles;
						
					}
					
					IsCinematic = true;
					MyGUI.BtnCIsPressed = false;
					
					if (IsHaveAGun)
					{
						MyCurrentWeapon.gameObject.SetActive(false);
					}
					
				}
				
				
			}
			
			
			else
			{
				if (IsAppearBtnC)
				{
					
					MyGUI.HideBtnC(true);
					IsAppearBtnC = false;
				}
			}
			
			
			
			
		}
		
		
		else if (IDown)
		{
			// While knocked down the C prompt is shown, since C lets the player stand up in
			// PHurtGet.
			if (!IsAppearBtnC)
			{
				
				MyGUI.HideBtnC(false);
				IsAppearBtnC = true;
			}
		}
		
		else 
		{
			if (IsAppearBtnC)
			{
				MyGUI.HideBtnC(true);
				IsAppearBtnC = false;
			}
			
			Vector3 turnAngles = transform.eulerAngles;
			turnAngles.y = Mathf.LerpAngle (myTransform.eulerAngles.y, RotMain, SpeedRot * Time.deltaTime);
			transform.eulerAngles = turnAngles;
			
		}
		
		
		// Health above zero means alive; otherwise the death branch repeats each step until the
		// HUD reports ImLive.
		if (MyGUI.HealthValue > 0)
		{
			if (!IsCinematic)
			{
				// Walking needs no attack, firing, knock-down, hit or hurt state; PersoRotate
				// still runs during attacks because it drives fight lunges and targeting.
				if (IsMove 
				&& !IsFighting 
				&& !IsFiring 
				&& !IDown 
				&& !IsHitMe 
				&& !PPlayerHurt)
				{
					PlayerMove();
				}
				
				if (!IDown && !PPlayerHurt && PCanReact)
				{
					PersoRotate();
				}
				
				if (!PCanReact)
				{
					PersoRotateTo();
				}
				
				if (IsHaveAGun && !MyCurrentWeapon.gameObject.activeInHierarchy)
				{
					MyCurrentWeapon.gameObject.SetActive(true);
				}
			}
			
			else if (IsCinematicWithMove)
			{
				PlayerMove();
				PersoRotate();
			}
			
			else if (BegginKinematic)
			{
				// A kinematic cinematic start only eases the skin yaw, with no input handling.
				PersoRotateAnim();
			}
		}		
		
		else 
		{
			
			if (!IsCinematic)
			{
				if (IDown)
				{
					Anim.CrossFade("DeathDown");
				}
				
				else
				{
					Anim.CrossFade("Death");
				}
			}
			
			if (IsHaveAGun)
			{
				RestartWeapon();
			}
			CopyHitCurrentAnimTime = false;
			
			MyGUI.HealthValue = 0;
			
			GlobalStatics.PlayerDeath = true;
			GlobalStatics.Alert = false;
			
			MyGUI.HideBtnPause(true);
			
			IsFighting = false;
			IsFiring = false;
			
			HitPrefab.enableEmission = false;
			HitPrefabFull.enableEmission = false;
			HitPrefabUltra.enableEmission = false;
			
			CanImpact = false;
			IfImpactWithEnemy = false;
			CameraComp.Shake  = false;
			CameraComp.Zoom = CameraComp.ZoomIni;
			
			if (MyGUI.ImDeath)
			{
				PlayerSounds.PDeathSound.PlaySound(audio);
			}
			
			// Death clips use ClampForever, so their time grows past the length and this test
			// turns true once they finish; during a cinematic death is marked at once.
			if (!IsCinematic)
			{
				if (Anim["Death"].time >= Anim["Death"].length ||
				Anim["DeathDown"].time > Anim["DeathDown"].length)
				{
					MyGUI.ImDeath = true;
				}
			}
			
			else
			{
				MyGUI.ImDeath = true;
			}
			
			// Respawn at IniGamePos: every state flag cleared, health set to 1, camera restored
			// from the values saved in GlobalStatics, and one continue spent.
			if (MyGUI.ImLive)
			{
				transform.position = IniGamePos;
				
				if (IsCinematic)
				{
					MyGUI.HideBtnPause(false);
					
					IsCinematic = false;
				}
				IsMove = true;
				
				IsFighting = false;
				IsFiring = false;
				IDown = false;
				IsHitMe = false;
				PPlayerHurt = false;
				PWillFallDown = false;
				IsCinematic = false;
				IsCinematicWithMove = false;
				
				////FULL DEATH
				FullAnimation = false;
				IfThirdPunch = false;
				UltraComboActive = false;
				FailUltraCombo = false;
				
				
				CanImpact = false;
				
				PWillStandUp = true;
				StandUp = true;
				
				RestartHitValues ();
				
				MyGUI.HealthValue = 1;
				
				GlobalStatics.PlayerDeath = false;
				
				CanImpact = true;
				IfImpactWithEnemy = true;
				
				CurrentAnimPlayer = "Idle";
				
				PCanReact = true;
				
				
				TargetCameraDir = TempTargetDir;
				
				CameraComp.AngleCam = GlobalStatics.TempCamAngle;
				CameraComp.HeightCam = GlobalStatics.TempCamHeight;
				CameraComp.DistanceCam = GlobalStatics.TempCamDist;
				
				MyGUI.ContNum -= 1;
				MyGUI.ContUsed += 1;
				
				MyGUI.ImLive = false;
				MyGUI.ImDeath = false;
				
				
				PlayerSounds.PDeathSound.AIsPlay = false;
				
				
				
			}
		
		}
		
		
		
		
	}
}


/// <summary>
/// Each frame copies the pause flag from the HUD, runs AnimPlayer, empties the combo buffers on
/// timeout or overflow, and regenerates and clamps stamina, power and health. While paused,
/// animation stops and the stamina timer is held at now, so regeneration waits again after
/// unpausing.
/// </summary>
public virtual void Update ()
{
	GlobalStatics.OnPause = MyGUI.PauseGame;
	
	if (!GlobalStatics.OnPause && IfFullMovePlayer)
	{
		
		Anim.enabled = true;
		
		if (MyGUI.HealthValue > 0 && !IsCinematic)
		{
			AnimPlayer();
		}
		
		// Example: with the last press at 10.0 s, the normal buffer empties after 10.4 s and the
		// ultra buffer after 10.7 s. A fourth normal entry clears the buffer in the same frame,
		// after AnimPlayer has checked combos against it.
		if (Time.time > timeLastButtonPressed + ButtonsTime)
		{
			buttons = new string[]{};
		}
		
		if (((buttons).Length > CombosReset))
		{
			buttons = new string[]{};
		}
		
		if (Time.time > timeLastButtonPressed + UltraButtonsTime)
		{
			buttonsUltraCombo = new string[]{};
		}
		
		if (((buttonsUltraCombo).Length > UltraCombosReset))
		{
			buttonsUltraCombo = new string[]{};
		}
		
		
		// Three seconds after the last spend, stamina refills at 1.5 per second up to 1, e.g. from
		// 0 to full in about 0.67 s.
		if (Time.time > timeLastStaminaUsed + RecoverStaminaTime
		&& MyGUI.StaminaValue <= 1)
		{
			MyGUI.StaminaValue += 1.5f * Time.deltaTime;
			if (MyGUI.StaminaValue > 1)
			{
				MyGUI.StaminaValue = 1;
			}
		}
		
		
		
		
		if (MyGUI.StaminaValue < 0)
		{
			MyGUI.StaminaValue = 0;
		}
		
		
		if (MyGUI.PowerValue > 1)
		{
			MyGUI.PowerValue = 1;
		}
		
		
		// Health above 1 is allowed only while the HUD does not restrict it.
		if (MyGUI.LifeMaxRestrict && MyGUI.HealthValue > 1)
		{
			MyGUI.HealthValue = 1;
		}
	}
	
	else
	{
		Anim.enabled = false;
		
		timeLastStaminaUsed = Time.time;
	}
	
	
	
}

/// <summary>
/// Moves along the stored DirMove turned into world space, scaled by SpeedTo, with one step of
/// gravity taken off y, applied over deltaTime.
/// </summary>
public virtual void MoveFight (Vector3 To, float SpeedTo)
{
	Vector3 moveDirection = To - transform.position;
	moveDirection = myTransform.TransformDirection (DirMove);
	
	
	moveDirection *= SpeedTo;
	moveDirection.y -= Gravity * Time.deltaTime;
	
	controller.Move (moveDirection * Time.deltaTime);	
}

/// <summary>
/// Moves along the given direction at SpeedTo units per second with one step of gravity on y;
/// callers pass the skin's forward or backward vector.
/// </summary>
public virtual void MoveFightAlone (Vector3 To, float SpeedTo)
{
	Vector3 moveDirection = To;
	moveDirection *= SpeedTo;
	moveDirection.y -= Gravity * Time.deltaTime;
	
	controller.Move (moveDirection * Time.deltaTime);	
}

/// <summary>
/// Adds keyboard axes to the HUD joystick, with vertical input on local x and horizontal on local
/// z. On ground it handles slopes, sliding, fall damage and jumping; in the air it keeps momentum;
/// afterwards it updates Ground, FrontObstacle and IMoving.
/// </summary>
public virtual void PlayerMove ()
{
	float horizontalSpeed = Input.GetAxis ("Horizontal") + MyGUI.JoyHorizontal;
	float verticalSpeed = -Input.GetAxis ("Vertical") + -MyGUI.JoyVertical;
	
	if (Ground)
	{
		bool SlopeAdjust = false;
		// A down ray of rayDistance finds the ground normal; if it misses, a ray from one unit
		// above the last contact point is used, and a normal steeper than slideLimit marks the
		// slope.
		if (Physics.Raycast(myTransform.position, -Vector3.up, out hit, rayDistance))
		{
			if (Vector3.Angle(hit.normal, Vector3.up) > slideLimit){
			SlopeAdjust = true;}
		}
		else
		{
			Physics.Raycast(contactPoint + Vector3.up, -Vector3.up, out hit);
			if (Vector3.Angle(hit.normal, Vector3.up) > slideLimit){
			SlopeAdjust = true;}
		}
		// Check if falling
		if (falling)
		{
			// Landing ends a fall; e.g. from y 20 to y 8 with threshold 10, FallingDamageAlert
			// gets 12.
			falling = false;
			if (myTransform.position.y < fallStartLevel - fallingDamageThreshold){
			FallingDamageAlert (fallStartLevel - myTransform.position.y);}
		}
		if ((SlopeAdjust && slideWhenOverSlopeLimit) || (slideOnTaggedObjects && hit.collider.tag == "Slide"))
		{
			
			// Slide direction is the normal with y flipped, made perpendicular to the normal by
			// OrthoNormalize so it points down the slope, then scaled by slideSpeed; input is
			// ignored while sliding.
			Vector3 N = hit.normal;
			
			DirMove = new Vector3(N.x, -N.y, N.z);
			
			Vector3.OrthoNormalize (ref N , ref DirMove);
			
			DirMove *= slideSpeed;
			WillSliding = true;
			playerControl = false;
		}
		
		else
		{
			WillSliding = false;
			
			// Blocking front keeps only the vertical input on x, blocking side keeps only the
			// horizontal input on z, and blocking both stops the player; only the unblocked case
			// keeps the anti-bump y.
			if (!BlockFrontMove && !BlockSideMove)
			{
				DirMove = new Vector3(  verticalSpeed, -antiBumpFactor, horizontalSpeed ) ;
			}
			
			else if (BlockFrontMove && BlockSideMove)
			{
				DirMove = new Vector3(  0, 0, 0 ) ;
			}
			
			else
			{
				if (BlockFrontMove)
				{
					DirMove = new Vector3(  verticalSpeed, 0, 0 ) ;
				}
				
				if (BlockSideMove)
				{
					DirMove = new Vector3(  0, 0, horizontalSpeed ) ;
				}
			}
			
			
			DirMove = myTransform.TransformDirection(DirMove) * Speed ;
			Speed = SpeedRun;
			
			playerControl = true;
		}
		
		// jumpTimer counts grounded steps with jump released; a press jumps only once it has
		// reached antiBunnyHopFactor, and the jump resets it.
		if (!Input.GetButton("BtnJump")){
		jumpTimer++;}
		
		else if (jumpTimer >= antiBunnyHopFactor)
		{
			DirMove.y = jumpSpeed;
			jumpTimer = 0;
		}
	}
	
	else
	{
		// If falling, start checking for fallingDamage
		if (!falling)
		{
			// The fall start height is taken on the first airborne step.
			falling = true;
			fallStartLevel = myTransform.position.y;
		}
		// Air control replaces horizontal velocity from input while y keeps accumulating gravity.
		if (airControl && playerControl)
		{
			DirMove.x = verticalSpeed * Speed ;
			DirMove.z = horizontalSpeed * Speed ;
			DirMove = myTransform.TransformDirection(DirMove);
		}
	}	
	DirMove.y -= Gravity * Time.deltaTime;
	Ground = (controller.Move(DirMove * Time.deltaTime) & CollisionFlags.Below) != 0;
	
	
	if (CanObstacle)
	{
		// A side hit sets FrontObstacle and restarts its timer; it clears TimeFrecOnObstacle
		// seconds after the last side hit.
		if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
		{
			FrontObstacle = true;
			TimeOnObstacle = Time.time;
		}
		
		else if (Time.time > TimeOnObstacle + TimeFrecOnObstacle)
		{
			FrontObstacle = false;
		}
		
	}
	
	
	
	// IMoving turns true only for input on an unblocked axis and false only when both inputs are
	// zero; otherwise it keeps its previous value.
	if (verticalSpeed != 0 || horizontalSpeed != 0)
	{
		if (!BlockFrontMove && horizontalSpeed  != 0)
		{
			IMoving = true;
		}
		
		if (!BlockSideMove && verticalSpeed  != 0)
		{
			IMoving = true;
		}
	}
	
	else
	{
		IMoving = false;
	}
	
	
	
}

/// <summary>
/// Damage is distance times deltaTime, e.g. 12 units in a 0.02 s physics step costs 0.24 health;
/// the hit reaction named "E_FightA" then starts through IsHitMe.
/// </summary>
public virtual void FallingDamageAlert (float fallDistance)
{

	MyGUI.HealthValue -= fallDistance * Time.deltaTime;
	
	TempCurrentAnim = "E_FightA";
	PTypeAnimHitTo = "E_FightA";
	
	IsHitMe = true;
}

/// <summary>
/// Shakes the camera for 0.2 s and zooms in when allowed; zoom returns to ZoomIni once neither
/// fighting nor firing (see PersoRotate).
/// </summary>
public virtual IEnumerator ShakeTo ()
{
	CameraComp.Shake = true;
	if (CanZoomFight)
	{
		CameraComp.Zoom = FightZoomCam;
	}
	yield return new WaitForSeconds(0.2f);
	CameraComp.Shake = false;
}


/// <summary>
/// Turns the skin towards EnemyTar on the ground plane, easing at SpeedRot per second.
/// </summary>
public virtual void PersoRotateTo ()
{
	Vector3 dir = EnemyTar.position - MyAnimSkin.transform.position;
	dir.y = 0;

	Quaternion rot = Quaternion.LookRotation(dir);
	MyAnimSkin.transform.rotation = Quaternion.Slerp( MyAnimSkin.transform.rotation, rot, Time.deltaTime * SpeedRot);
}

/// <summary>
/// Picks the facing angle from input and banks a finished hit chain into the score. While firing it
/// targets the nearest live enemy; while fighting it resolves hits, lunges and effects against
/// EnemyTar; with neither, it applies the skin yaw and switches effects, shake and fight zoom off.
/// </summary>
public virtual void PersoRotate ()
{
	if (!BlockFrontMove)
	{
		// Left gives 180 and right 0; up gives -90 and down +90 once RotPose sets the sign; the
		// diagonal checks after this override with 45 or 135, signed the same way.
		if (Input.GetAxis ("Horizontal") < -0.1f || MyGUI.JoyHorizontal < -0.1f)
		{
			MyRot = 180;
			
		}
		
		if (Input.GetAxis ("Horizontal") > 0.1f || MyGUI.JoyHorizontal > 0.1f)
		{
			MyRot = 0;
		}
	}
	
	
	if (!BlockSideMove)
	{
		if (Input.GetAxis ("Vertical") > 0.1f || MyGUI.JoyVertical > 0.1f)
		{
			RotPose = false;
			MyRot = 90;
			
		}
		
		if (Input.GetAxis ("Vertical") < -0.1f || MyGUI.JoyVertical < -0.1f)
		{
			RotPose = true;
			MyRot = 90;
		}
	}
	
	
	
	if (!BlockSideMove || !BlockFrontMove)
	{
		if (Input.GetAxis ("Horizontal") > 0.1f && Input.GetAxis ("Vertical") > 0.1f
			|| MyGUI.JoyHorizontal > 0.1f && MyGUI.JoyVertical > 0.1f)
		{
			MyRot = 45;
		}
		

		if (Input.GetAxis ("Horizontal") > 0.1f && Input.GetAxis ("Vertical") < -0.1f
			|| MyGUI.JoyHorizontal > 0.1f && MyGUI.JoyVertical < -0.1f)
		{
			MyRot = 45;
		}
		

		if (Input.GetAxis ("Horizontal") < -0.1f && Input.GetAxis ("Vertical") > 0.1f
			|| MyGUI.JoyHorizontal < -0.1f && MyGUI.JoyVertical > 0.1f)
		{
			MyRot = 135;
		}
		

		if (Input.GetAxis ("Horizontal") < -0.1f && Input.GetAxis ("Vertical") < -0.1f
			|| MyGUI.JoyHorizontal < -0.1f && MyGUI.JoyVertical < -0.1f)
		{
			MyRot = 135;
		}
	}
	
	
	
	//HIT FRECUENCY
	if (Time.time > LastHitTimeUsed + TimeHitDisapear
	&& IsHitDisapear)
	{
		// Once no hit has counted for TimeHitDisapear, the chain's last count is paid into the
		// score and the HUD's HitsChange is called.
		GlobalStatics.Score += TempHitNumTo * 10;
		MyGUI.HitsChange();
		
		IsHitDisapear = false;
	}

	//CHECK ENEMMY CLOSE
	float  DistanceEnemy = Vector3.Distance(EnemyTar.position, transform.position);
	// Facing towards the current EnemyTar, flattened to the ground plane and computed before the
	// firing search below may switch the target.
	Vector3 dir = EnemyTar.position - MyAnimSkin.transform.position;
	dir.y = 0;
	Quaternion rot = Quaternion.LookRotation(dir);
	
	if (IsFiring)
	{
		CanObstacle = false;
		
		// The nearest enemy whose own search reports the player within 50 and that is not dead
		// becomes EnemyTar; the skin turns towards it while the alert is on or that enemy reports
		// FrontEnemy.
		float ClosestDistance = Mathf.Infinity;
		
		
		
		foreach (GameObject Enemigo in EnemiesGroup)
		{
			EntityMove ME = (EntityMove)Enemigo.GetComponent(typeof(EntityMove));
			
			if (ME.PlayerSearch.DistancePlayer < 50 && !ME.PlayerHealth.IDeath)
			{
				float currentDistance = Vector3.Distance(transform.position, Enemigo.transform.position);
				
				
				if (currentDistance < ClosestDistance)
				{
					EnemyTar = Enemigo.transform;
					ClosestDistance = currentDistance;
				}
				if (GlobalStatics.Alert)
				{
					MyAnimSkin.transform.rotation = Quaternion.Slerp( MyAnimSkin.transform.rotation, rot, Time.deltaTime * SpeedRot);
				}
				
				else if (ME.PlayerSearch.FrontEnemy)
				{
					MyAnimSkin.transform.rotation = Quaternion.Slerp( MyAnimSkin.transform.rotation, rot, Time.deltaTime * SpeedRot);
				}
				
			}
			
		}
		
	}
	
	
	if (IsFighting)
	{
		CanObstacle = false;
		
		EntityMove EM = null;
		EntityBoxLife EB = null;
		
		// Targets are enemies with EntityMove or life boxes with EntityBoxLife; only the matching
		// component is fetched and the other stays null.
		if (EnemyTar.tag == "Enemy")
		{
			EM = (EntityMove)EnemyTar.GetComponent(typeof(EntityMove));
		}
		
		else if (EnemyTar.tag == "LifeBox")
		{
			EB = (EntityBoxLife)EnemyTar.GetComponent(typeof(EntityBoxLife));
		}
		
		HitPrefabFull.transform.position = HitImpactPos.position;
		HitPrefabUltra.transform.position = HitImpactPos.position;
		HitPrefab.transform.position = HitImpactPos.position;
		
		if (IfThirdPunch && HitPrefabShadow)
		{
			HitPrefabShadow.emit = true;
		}
		
		
		if (UltraComboActive)
		{
			// An ultra combo fails when the target is further than twice MinAttackDist, hurt or
			// dead; while it holds, the camera aims at the locked target and the shadow trail
			// emits.
			if (TempEnemyTar.tag == "Enemy")
			{
				if (DistanceEnemy > MinAttackDist * 2
					|| EM.PlayerAnimate.PlayerHurt
					|| EM.PlayerHealth.IDeath
					)
				{
					FailUltraCombo = true;
				}
				
				
				else
				{
					FailUltraCombo = false;
				}
				
				
				if (!FailUltraCombo)
				{
					TargetCameraDir = TempEnemyTar;
					
					if (HitPrefabShadow)
					{
						HitPrefabShadow.emit = true;
					}
					
				}
				
				
				if (CanImpact)
				{
					HitPrefabUltra.enableEmission = true;
					
					// Example: a 1 s ultra impact window counts about 6 times at 4 each, adding 24
					// to the chain.
					if (Time.time > LastHitTime + (1/HitFrecUltra))
					{
						MyGUI.HitNum += 4;
						TempHitNumTo = MyGUI.HitNum ;
						MyGUI.Hits(MyGUI.HitNum);
						LastHitTime = Time.time;
						
						LastHitTimeUsed = Time.time;
						IsHitDisapear = true;
					}
				}
				
				else
				{
					HitPrefab.enableEmission = false;
					HitPrefabFull.enableEmission = false;
					HitPrefabUltra.enableEmission = false;
				}
				
				
				dir = TempEnemyTar.position - MyAnimSkin.transform.position;
				dir.y = 0;
				rot = Quaternion.LookRotation(dir);
				MyAnimSkin.transform.rotation = Quaternion.Slerp( MyAnimSkin.transform.rotation, rot, Time.deltaTime * SpeedRot);
				MoveFight (EnemyTar.position , DistMoveFigth);
			}
		}
		
		else
		{
			// In a normal fight the target is locked each frame, so an ultra combo starts from it.
			TempEnemyTar = EnemyTar;
			
			if (DistanceEnemy <= MinAttackDist * 2)
			{
				
				if (EnemyTar.tag == "Enemy")
				{
					// A hit needs the enemy within twice MinAttackDist by its own count and
					// neither hurt nor dead; it lands only inside MinAttackDist while the clip's
					// impact window is open.
					if (!(EM.PlayerSearch.DistancePlayer > MinAttackDist * 2)
						&& !EM.PlayerAnimate.PlayerHurt 
						&& !EM.PlayerHealth.IDeath)
					{
						MyAnimSkin.transform.rotation = Quaternion.Slerp( MyAnimSkin.transform.rotation, rot, Time.deltaTime * SpeedRot);
						
						if (CanImpact  && (DistanceEnemy <= MinAttackDist) )
						{
							
							// Hitting drains stamina at 0.2 per second and restarts the
							// regeneration delay; a guarding enemy still gets the effects but adds
							// nothing to the chain.
							MyGUI.StaminaValue -= 0.2f * Time.deltaTime;
							timeLastStaminaUsed = Time.time;
							
							if (!EM.PlayerAnimate.ImGuard && Time.time > LastHitTime + (1/HitFrec))
							{
								MyGUI.HitNum += 1;
								TempHitNumTo = MyGUI.HitNum ;
								MyGUI.Hits(MyGUI.HitNum);
								LastHitTime = Time.time;
								
								LastHitTimeUsed = Time.time;
								IsHitDisapear = true;
							}
							
							// Past 30 hits the camera switches to the fight target.
							if (MyGUI.HitNum > 30)
							{
								TargetCameraDir = TargetCameraDirFight;
							}
							
							else
							{
								TargetCameraDir = TempTargetDir;
							}
							
							IDodge = EM.WillPunchPlayer;
							
							if (!MovingAffter)
							{
								MoveFight (EnemyTar.position , DistMoveFigth);
							}
							
							IfImpactWithEnemy = true;
							PlayerSounds.PHit.PlaySound();
							
							// A third punch shows the full impact effect and shakes the camera;
							// against a guard the plain effect shows instead.
							if (IfThirdPunch)
							{
								if (!EM.PlayerAnimate.ImGuard)
								{
									HitPrefabFull.enableEmission = true;
									HitPrefab.enableEmission = false;
									HitPrefabUltra.enableEmission = false;
								}
								
								else
								{
									HitPrefabFull.enableEmission = false;
									HitPrefab.enableEmission = true;
									HitPrefabUltra.enableEmission = false;
								}
								
								StartCoroutine(ShakeTo());
							}
							
							else
							{
								HitPrefab.enableEmission = true;
							}
							
							
							if (CanZoomFight)
							{
								CameraComp.Zoom = FightZoomCam;
								CameraComp.LastZoomCall = Time.time;
							}
						}
						
						
						else
						{
							HitPrefab.enableEmission = false;
							HitPrefabFull.enableEmission = false;
							HitPrefabUltra.enableEmission = false;
							IfImpactWithEnemy = false;
							
							if (!MovingAffter)
							{      
								// A miss keeps the lunge going forward at DistMoveFigth squared,
								// e.g. 3 gives 9 units per second.
								MoveFightAlone (MyAnimSkin.forward , DistMoveFigth * DistMoveFigth);
							}
						}
					}
					
					else
					{
						if (!MovingAffter)
						{
							MoveFightAlone (MyAnimSkin.forward , DistMoveFigth * DistMoveFigth);
						}
					}
				}
				
				
				else
				{
					MyAnimSkin.transform.rotation = Quaternion.Slerp( MyAnimSkin.transform.rotation, rot, Time.deltaTime * SpeedRot);
					
					if (EnemyTar.tag == "LifeBox")
					{
						if (CanImpact  && (DistanceEnemy <= MinAttackDist) 
							&& !EB.PlayerHurt && !EB.IOnFloor && !EB.IDeath)
						{
							
							// Only boxes marked IfHuman drain stamina, at 0.1 per second, and add
							// to the chain; other boxes still get sound, lunge and effects.
							if (EB.IfHuman)
							{
								MyGUI.StaminaValue -= 0.1f * Time.deltaTime;
								timeLastStaminaUsed = Time.time;
								
								if (Time.time > LastHitTime + (1/HitFrec))
								{
									MyGUI.HitNum += 1;
									TempHitNumTo = MyGUI.HitNum ;
									MyGUI.Hits(MyGUI.HitNum);
									LastHitTime = Time.time;
									
									LastHitTimeUsed = Time.time;
									IsHitDisapear = true;
								}
							}
							
							IfImpactWithEnemy = true;
							PlayerSounds.PHit.PlaySound();
							if (!MovingAffter)
							{
								MoveFight (EnemyTar.position , DistMoveFigth);
							}
							
							if (IfThirdPunch)
							{
								
								HitPrefabFull.enableEmission = true;
								HitPrefab.enableEmission = false;
								HitPrefabUltra.enableEmission = false;
								
								StartCoroutine(ShakeTo());
							}
							
							else
							{
								HitPrefab.enableEmission = true;
							}
							
						}
						
						else
						{
							HitPrefab.enableEmission = false;
							HitPrefabFull.enableEmission = false;
							HitPrefabUltra.enableEmission = false;
							IfImpactWithEnemy = false;
							
							if (!MovingAffter)
							{      
								MoveFightAlone (MyAnimSkin.forward , DistMoveFigth * 2);
							}
						}
					}
					
					
					else
					{
						if (!MovingAffter)
						{
							MoveFightAlone (MyAnimSkin.forward , DistMoveFigth * 2);
						}
					}
					
				}
				
				
			}
			
			
			else
			{
				// Out of range, the attack still carries the player forward at twice
				// DistMoveFigth.
				if (!MovingAffter)
				{
					MoveFightAlone (MyAnimSkin.forward , DistMoveFigth * 2);
				}
				
			}
		}
		
	}
	
	
	else
	{
		if (HitPrefabShadow)
		{
			HitPrefabShadow.emit = false;
		}
		
	}
	
	
	// Outside combat the facing eases towards MyRot and is written only while input is held, so
	// releasing the stick keeps the last facing.
	if (!IsFighting && !IsFiring)
	{
		CanObstacle = true;
		
		if (!RotPose)
		{
			CurrentRotation = Mathf.LerpAngle (CurrentRotation, -MyRot, SpeedRot * Time.deltaTime);
		}
		
		else
		{
			CurrentRotation = Mathf.LerpAngle (CurrentRotation, MyRot, SpeedRot * Time.deltaTime);
		}
		
		if (Input.GetAxis ("Horizontal") != 0 
			|| Input.GetAxis ("Vertical") != 0
			|| MyGUI.JoyVertical != 0 || MyGUI.JoyHorizontal != 0)
		{
			Vector3 skinAngles = MyAnimSkin.localEulerAngles;
			skinAngles.y = CurrentRotation;
			MyAnimSkin.localEulerAngles = skinAngles;
		}
		
		HitPrefab.enableEmission = false;
		HitPrefabFull.enableEmission = false;
		HitPrefabUltra.enableEmission = false;
		CanImpact = false;
		IfImpactWithEnemy = false;
		CameraComp.Shake  = false;
		CameraComp.Zoom = CameraComp.ZoomIni;
	}
	
}


/// <summary>
/// Same yaw easing as PersoRotate, but always written to the skin, for cinematic starts without
/// input.
/// </summary>
public virtual void PersoRotateAnim ()
{
	if (!RotPose)
	{
		CurrentRotation = Mathf.LerpAngle (CurrentRotation, -MyRot, SpeedRot * Time.deltaTime);
	}
	
	else
	{
		CurrentRotation = Mathf.LerpAngle (CurrentRotation, MyRot, SpeedRot * Time.deltaTime);
	}
	
	Vector3 skinAngles = MyAnimSkin.localEulerAngles;
	skinAngles.y = CurrentRotation;
	MyAnimSkin.localEulerAngles = skinAngles;
	
	
}


public virtual void CameraMovePos (CameraNewPos MyNewCamPos)
{
	CameraComp.HeightCam = MyNewCamPos.Height;
	CameraComp.DistanceCam = MyNewCamPos.Distance;
	CameraComp.Zoom = MyNewCamPos.ZOffset;
}

/// <summary>
/// Ends any attack or firing: restores camera height, distance and zoom if an ultra combo ran,
/// retargets the camera, and clears the fight flags so AnimPlayer returns to movement clips.
/// </summary>
public virtual void EndFight ()
{
	if (UltraComboActive)
	{
		CameraComp.HeightCam = GlobalStatics.TempCamHeight;
		CameraComp.DistanceCam = GlobalStatics.TempCamDist;
		CameraComp.Zoom = CameraComp.ZoomIni;
		IsPlayUltraComboSound = false;
	}
	
	TargetCameraDir = TempTargetDir;
	
	IsFighting = false;
	IsFiring = false;
	MakeShootTime = 0;
	
	FullAnimation = false;
	IfThirdPunch = false;
	UltraComboActive = false;
	FailUltraCombo = false;
	
	CanImpact = false;
}

/// <summary>
/// Runs every frame of a melee combo: keeps the clip crossfading, opens the impact window from the
/// clip time, performs delayed lunges, and ends the fight near the clip's end, after a failed ultra
/// passes its fail time, or when the clip name is not registered.
/// </summary>
public virtual void AnimFight (string AnTo)
{
	if (Anim[AnTo] != null)
	{
		Anim.CrossFade(AnTo, 0.05f);
		
		TempAnimationFight = Anim[AnTo].time;
		// Combo clips use ClampForever, so time keeps growing; the modulo maps it back into one
		// play of the clip.
		TempAnimationFight = TempAnimationFight % Anim[AnTo].length ;
		
		TempAnimationFightLength = Anim[AnTo].length - 0.05f;
		
		if (UltraComboActive)
		{
			// Example: with MakeParticleTo 0.3, a normal combo can hit from 0.3 to 0.38 s; an
			// ultra with EndParticleTime 1.2 hits from 0.3 to 1.5 s and starts its sound once.
			if ((Anim[AnTo].time >= MakeParticleTo)
			&& (Anim[AnTo].time <= EndParticleTo))
			{
				CanImpact = true;
				
				if (!IsPlayUltraComboSound)
				{
					SoundUltraCombo.PlaySound(Sounds);
					IsPlayUltraComboSound = true;
				}
			}
			
			else
			{
				CanImpact = false;
			}
		}
		
		
		else
		{
			if ((Anim[AnTo].time >= MakeParticleTo)
				&& (Anim[AnTo].time <= MakeParticleTo + 0.08f))
			{
				CanImpact = true;
			}
			
			else
			{
				CanImpact = false;
			}
		}
		
		// After MovingAffterTime, enemies are approached if the hit landed and otherwise the
		// player moves straight ahead; boxes move the player only after a landed hit.
		if (MovingAffter)
		{
			if (Anim[AnTo].time > MovingAffterTime)
			{
				if (EnemyTar.tag == "Enemy")
				{
					if (IfImpactWithEnemy)
					{
						MoveFight (EnemyTar.position , DistMoveFigth);
					}
					
					else
					{
						MoveFightAlone (MyAnimSkin.forward , DistMoveFigth * 2);
					}
				}
				
				else if (EnemyTar.tag == "LifeBox"
						&& IfImpactWithEnemy)
				{
						MoveFightAlone (MyAnimSkin.forward , DistMoveFigth * 2);
				}
			}
		}
		
		
		
		if (UltraComboActive)
		{
			if (FailUltraCombo && Anim[AnTo].time >= FailUltraComboTime)
			{
				EndFight ();
			}
		}
		
		if (Anim[AnTo].time >= TempAnimationFightLength)
		{
			EndFight ();
		}
	}
	
	else
	{
		EndFight ();
	}
}

/// <summary>
/// Firing ends once the clip time exceeds its length plus MakeShootTime, e.g. a 0.5 s clip with
/// MakeShootTime 0.7 runs until 1.2 s.
/// </summary>
public virtual void AnimFireWeapon (string AnTo)
{
	if (Anim[AnTo] != null)
	{
		Anim.CrossFade(AnTo, 0.05f);
		MakeShootTimeLenght = Anim[AnTo].time;
		
		
		if (Anim[AnTo].time >= Anim[AnTo].length + MakeShootTime)
		{
			EndFight();
		}
	}
	
	else
	{
		EndFight();
	}
}

/// <summary>
/// Clears every hit-reaction flag, giving control back; used when a reaction ends, after standing
/// up and on respawn.
/// </summary>
public virtual void RestartHitValues ()
{
	IDown = false;
	IsHitMe = false;
	StandUp = false;
	PPlayerHurt = false;
	PCanReact = true;
	PWillFallDown = false;
	PWillStandUp = false;
	PIfShake = false;
	CopyHitCurrentAnimTime = false;
}

/// <summary>
/// Hit reaction run by AnimPlayer while PPlayerHurt: plays the reaction clip and pushes back in the
/// fly window, then clears the hit state or, for knock-down hits, sets PWillStandUp and waits on
/// the floor until the player asks to stand up.
/// </summary>
public virtual void PHurtGet ()
{
	if (PWillFallDown)
	{
		IDown = true;
	}
	
	if (!PWillStandUp)
	{
		Anim.CrossFade(PTypeAnimHitTo, 0.1f);
		
		// Once the clip reaches PFlyStart its time is overwritten with TempCurrentAnimTime when
		// CopyHitCurrentAnimTime is set.
		if (Anim[PTypeAnimHitTo].time >= PFlyStart)
		{
			if (CopyHitCurrentAnimTime)
			{
				Anim[PTypeAnimHitTo].time = TempCurrentAnimTime;
			}
		}
		
		
		// Example: PFlyStart 0.2, PFlyEnd 0.3 and PFlyStrong 4 push the player back at 16 units
		// per second from 0.2 to 0.5 s, shaking the camera if PIfShake.
		if (Anim[PTypeAnimHitTo].time >= PFlyStart
			&& Anim[PTypeAnimHitTo].time <= PFlyStart + PFlyEnd)
		{
			
			MoveFightAlone (-MyAnimSkin.forward , PFlyStrong * PFlyStrong);
			
			CameraComp.Shake = PIfShake;
		}
		
		else
		{
			CameraComp.Shake = false;
		}		
		
		
		if (Anim[PTypeAnimHitTo].time >= Anim[PTypeAnimHitTo].length)
		{
			if (PWillFallDown && IDown)
			{
				PWillStandUp = true;
			}
			
			else
			{
				RestartHitValues();
			}
		}
	}
	
	
	else if (PWillFallDown && IDown)
	{
		
		// On the floor the Down loop follows the finished hit clip; A with B, or C, sets StandUp,
		// and a finished StandUp clip clears the hit state.
		if (Anim[PTypeAnimHitTo].time > Anim[PTypeAnimHitTo].length)
		{
			Anim.CrossFade("Down", 0.2f);
			
		}
		
		if (StandUp)
		{
			Anim.CrossFade("StandUp");
			CurrentAnimPlayer = "F_A";
			
			TempAnimationFight = Anim["StandUp"].time;
			
			if (Anim["StandUp"].time >= Anim["StandUp"].length)
			{
				RestartHitValues();
			}
		}
		
		
		
		//-- FULL PAD CONTROL
		if (Input.GetButtonDown ("BtnA") && Input.GetButtonDown ("BtnB")
		|| MyGUI.BtnAIsPressed && MyGUI.BtnBIsPressed)
		{
			StandUp = true;
		}
		
		if (Input.GetButton ("BtnC")
		|| MyGUI.BtnCIsPressed)
		{
			StandUp = true;
			MyGUI.BtnCIsPressed = false;
		}
		
	}
	
}

/// <summary>
/// Once the hit clip passes EndTime plus 0.05 s the player counts as hurt and the hit chain resets,
/// after which AnimPlayer hands frames to PHurtGet.
/// </summary>
public virtual void HitMe (string AnimToState, float EndTime)
{
	Anim.CrossFade(AnimToState, 0.1f);
	
	if (Anim[AnimToState].time > EndTime + 0.05f)
	{
		PPlayerHurt = true;
		MyGUI.HitNum = 0;
	}
}


/// <summary>
/// Loads the reaction settings of each entry with any of three names equal to TempCurrentAnim;
/// every entry is checked, so with several matches the last one's settings stay.
/// </summary>
public virtual void CurrentAnimHitPlay ()
{
	foreach (PAnimHitClip P_Anim in PlayerAnimsHit)
	{
		if (TempCurrentAnim == P_Anim.PAnimName 
		|| TempCurrentAnim == P_Anim.PAnimNameB 
		|| TempCurrentAnim == P_Anim.PAnimNameC)
		{
			PWillFallDown = P_Anim.P_FallDown;
			PFlyStart = P_Anim.P_FlyStart;
			PFlyEnd = P_Anim.P_FlyEnd;
			PFlyStrong = P_Anim.P_FlyStrong;
			PIfShake = P_Anim.P_CamShake;
			PCanReact = P_Anim.P_CanReact;
			
			PTypeAnimHitTo = P_Anim.PAnimName;
			
			HitMe(P_Anim.PAnimName, P_Anim.P_FlyStart);
		}
	}
}

/// <summary>
/// With stamina above 0.01, control allowed and steady ground, A/B presses become gun fire, gun
/// drop, combos or ultra combos; then one state animates in priority order: hurt, fighting or
/// firing, hit, moving, idle.
/// </summary>
public virtual void AnimPlayer ()
{
	if (MyGUI.StaminaValue > 0.01f && PCanReact &&
		!falling && !WillSliding 
		)
	{
		if (Input.GetButtonDown ("BtnA") 
			|| Input.GetButtonDown ("BtnB")
			|| MyGUI.BtnAIsPressed 
			|| MyGUI.BtnBIsPressed)
		{
			string MyInputType = null;
			
			if (IsHaveAGun)
			{
				if (Input.GetButtonDown ("BtnA")
				|| MyGUI.BtnAIsPressed)
				{
					MyInputType = "FireGun";
				}
				
				if (Input.GetButtonDown ("BtnB")
				|| MyGUI.BtnBIsPressed)
				{
					MyInputType = "QuitGun";
				}
				
			}
			
			else
			{
				if (Input.GetButtonDown ("BtnA")
				|| MyGUI.BtnAIsPressed)
				{
					MyInputType = "BtnA";
				}
				
				if (Input.GetButtonDown ("BtnB")
				|| MyGUI.BtnBIsPressed)
				{
					MyInputType = "BtnB";
				}
				
				
				if (Input.GetButtonDown ("BtnA") && Input.GetButtonDown ("BtnB")
				|| MyGUI.BtnAIsPressed && MyGUI.BtnBIsPressed )
				{
					MyInputType = "AB";
				}
			}
			
			// Presses while lying down are not buffered, so they only serve to stand up.
			if (!IDown)
			{
				KeyButtom(new string[]{MyInputType});
				
				timeLastButtonPressed = Time.time;
				
				if (IsHaveAGun)
				{
					if (MyInputType == "FireGun")
					{
						// E.g. at 60 frames per second each press frame adds about 0.23 s.
						MakeShootTime += Time.deltaTime * 14;
						
						// Shots continue while BulletShoot is above -4 and shake the camera above
						// -1; at -4 or below the weapon is dropped.
						if (MyCurrentWeaponComp.BulletShoot > -4)
						{
							
							
							
							CurrentAnimPlayer = GunNameAnim;
							
							IsFiring = true;
							
							if (MyCurrentWeaponComp.BulletShoot > -1)
							{
								
								CameraComp.Shake  = true;
								
							}
						}
						
						else
						{
							RestartWeapon ();
						}
					}
					else
					{
						CameraComp.Shake  = false;
					}
					
					
					
					if (MyInputType == "QuitGun")
					{
						RestartWeapon ();
					}
				}
				
				
				else
				{
					if (!UltraComboActive)
					{
						
						// Every combo is checked against the buffer; once one sets FullAnimation
						// later ones are skipped, otherwise a later match replaces the earlier
						// choice.
						foreach (KeyCombo Ky in Combos)
						{
							
							if (Ky.Check(buttons) && !FullAnimation)
							{
								
								CurrentAnimPlayer = Ky.ComboName;
								
								ForceByHit = Force + Ky.ForceHit;
								PowerByHit = Ky.GivePower;
								Ky.SoundHit.PlaySound(Sounds);
								
								DistMoveFigth = Ky.DistMove;
								
								IsFighting = true;
								
								FullAnimation = Ky.ifFull;
								
								MakeParticleTo = Ky.MakeParticleTime;
								
								if (Ky.ThirdPunch)
								{
									IfThirdPunch = true;
								}
								
								PlayerSounds.PHit.AIsPlay = false;
								
								
								MovingAffter = Ky.IsMoveAffter;
								MovingAffterTime = Ky.MoveAffter;
							}
						}
						
					}
					
					// An ultra combo needs its sequence in the longer buffer and PowerValue at
					// least NeedPowerBar, which it spends, e.g. 0.5 of a full bar of 1; it then
					// locks the target and moves the camera.
					foreach (UltraKeyCombo Uc in UltraCombos)
					{
						if (Uc.Check(buttonsUltraCombo) 
						&& !FullAnimation
						&& !(MyGUI.PowerValue < Uc.NeedPowerBar)
						)
						{
							
							CurrentAnimPlayer = Uc.ComboName;
							
							ForceByHit = Force + Uc.ForceHit;
							
							SoundUltraCombo = Uc.SoundHit;
							Uc.SoundBegginHit.PlaySound(Sounds);
							
							
							DistMoveFigth = Uc.DistMove;
							
							MyGUI.PowerValue -= Uc.NeedPowerBar;
							
							FailUltraComboTime = Uc.Fail;
							
							IsFighting = true;
							
							FullAnimation = true;
							
							UltraComboActive = true;
							TempEnemyTar = EnemyTar;
							
							MakeParticleTo = Uc.MakeParticleTime;
							EndParticleTo = Uc.MakeParticleTime + Uc.EndParticleTime;
							
							CameraMovePos (Uc.CameraCombo);
						}
						
					}
				}
			}
		}
	}
	
	
	
	
	
	if (PPlayerHurt)
	{
		PHurtGet();
	}
	
	else if (IsFighting || IsFiring)
	{
		if (IsFighting)
		{
			AnimFight(CurrentAnimPlayer);
		}
		
		if (IsFiring)
		{
			AnimFireWeapon(CurrentAnimPlayer);
		}
		
		
		
		
		IsHitMe = false;
		
		
		if (falling || WillSliding)
		{
			Anim.CrossFade("Falling", 0.1f);
		}
		
		else
		{
			if (IsHaveAGun)
			{
				MyCurrentWeaponComp.ImShoot = true;
			}
			
			// Moving while firing resets the extra fire time.
			if (Input.GetAxis ("Vertical") != 0 
			|| Input.GetAxis ("Horizontal") != 0
			|| MyGUI.JoyHorizontal != 0 || MyGUI.JoyVertical != 0)
			{
				MakeShootTime = 0;
			}
		}
		
	}
	
	
	
	else if (IsHitMe)
	{
		CurrentAnimHitPlay();
		
		if (IsHaveAGun)
		{
			RestartWeapon ();
		}
	}

	
	else if(Input.GetAxis ("Vertical") != 0 
		|| Input.GetAxis ("Horizontal") != 0
		|| MyGUI.JoyHorizontal != 0 || MyGUI.JoyVertical != 0)
	{
		// Input beyond 0.1 on any axis runs; smaller non-zero input walks, using the plain walk
		// clip when the gun has no walk clip.
		if (Input.GetAxis ("Vertical") > 0.1f ||
			Input.GetAxis ("Vertical") < -0.1f || 
			Input.GetAxis ("Horizontal") > 0.1f || 
			Input.GetAxis ("Horizontal") < -0.1f
			
			|| MyGUI.JoyVertical > 0.1f ||
			MyGUI.JoyVertical < -0.1f || 
			MyGUI.JoyHorizontal > 0.1f || 
			MyGUI.JoyHorizontal < -0.1f
			)
		{
			
			if (falling || WillSliding)
			{
				Anim.CrossFade("Falling", 0.1f);
			}
			
			else
			{
				if (IsHaveAGun)
				{
					Anim.CrossFade(GunNameAnim + "-Run", 0.1f);
				}
				
				else
				{
					Anim.CrossFade("Run", 0.1f);
				}
			}
			//----SOUNDS
			PlayerSounds.PRun.PlaySound(Sounds);
		}
		
		else
		{
			
			if (falling || WillSliding)
			{
				Anim.CrossFade("Falling", 0.1f);
			}
			
			else
			{
				if (IsHaveAGun)
				{
					if (Anim[GunNameAnim + "-Walk"]) 
					{
						Anim.CrossFade(GunNameAnim + "-Walk", 0.1f);
						
					}
					
					else
					{
						Anim.CrossFade("Walk", 0.1f);
					}
				}
				
				else
				{
					Anim.CrossFade("Walk", 0.1f);
				}
			}
			
			//----SOUNDS
			PlayerSounds.PWalk.PlaySound(Sounds);
		}
		
	}
	
	
	
	
	else
	{
		
		// With a gun but no gun idle clip, no idle crossfade is made; without a gun, stamina at
		// 0.01 or below shows the tired idle.
		if (IsHaveAGun)
		{
			if (falling || WillSliding)
			{
				Anim.CrossFade("Falling", 0.1f);
			}
			
			else if (Anim[GunNameAnim + "-Idle"])
			{
				Anim.CrossFade(GunNameAnim + "-Idle", 0.1f);
				
			}
		}
		
		else if (falling || WillSliding)
		{
			Anim.CrossFade("Falling", 0.1f);
		}
		
		else if (MyGUI.StaminaValue > 0.01f)
		{
			Anim.CrossFade("Idle", 0.1f);
		}
		
		else
		{
			Anim.CrossFade("TiredIdle", 0.1f);
		}
	}
}



/// <summary>
/// Drops the held weapon: detaches it, hands it to physics with impulses of 3 forward and 5 up,
/// starts its RestartGun coroutine, and unregisters the four gun clips.
/// </summary>
public virtual void RestartWeapon ()
{
	
	IsHaveAGun = false;
	
	PlayerSounds.PGunThrow.PlaySound(Sounds);
	
	MyGUI.ShowGun(true);
	
	MyCurrentWeapon.parent = null;
	
	MyCurrentWeapon.rigidbody.isKinematic = false;
	
	StartCoroutine (MyCurrentWeaponComp.RestartGun());
	
	IsFiring = false;
	
	NewAnimation(false, GunNameAnim,null,0);
	
	NewAnimation(false,GunNameAnim + "-Idle",null,0);
	
	NewAnimation(false,GunNameAnim + "-Run",null,0);
	
	NewAnimation(false,GunNameAnim + "-Walk",null,0);
	
				
	
	MyCurrentWeapon.rigidbody.AddForce (MyAnimSkin.forward * 3 , ForceMode.Impulse);
	MyCurrentWeapon.rigidbody.AddForce (MyAnimSkin.up * 5 , ForceMode.Impulse);
	
	
}


/// <summary>
/// Adds a looping clip under Name at the given speed, or removes the clip of that name when Create
/// is false.
/// </summary>
public virtual void NewAnimation (bool Create, string Name, AnimationClip MyClip, float Speed)
{
	if (Create)
	{
		Anim.AddClip(MyClip, Name);
		Anim[Name].speed =  Speed;
		Anim[Name].wrapMode = WrapMode.Loop;
	}
	
	else
	{
		Anim.RemoveClip(Name);
	}
}




/// <summary>
/// Death, stand-up, falling, combo and hit clips use ClampForever, so their time keeps growing past
/// their length; the length checks in AnimFight, PHurtGet and FixedUpdate rely on that.
/// </summary>
public virtual void AnimationStart ()
{
	
	Anim = MyAnimSkin.animation;
	
	Anim.AddClip(PlayerAnims.PWalk, "Walk");
	Anim["Walk"].speed = 0.5f;
	Anim["Walk"].wrapMode = WrapMode.Loop;
	
	Anim.AddClip(PlayerAnims.PRun, "Run");
	Anim["Run"].speed = 1.1f;
	Anim["Run"].wrapMode = WrapMode.Loop;
	
	Anim.AddClip(PlayerAnims.PDeath, "Death");
	Anim["Death"].wrapMode = WrapMode.ClampForever;
	
	Anim.AddClip(PlayerAnims.PDeathDown, "DeathDown");
	Anim["DeathDown"].wrapMode = WrapMode.ClampForever;
	
	Anim.AddClip(PlayerAnims.PIdle, "Idle");
	Anim["Idle"].speed = 0.6f;
	Anim["Idle"].wrapMode = WrapMode.Loop;
	
	Anim.AddClip(PlayerAnims.PTiredIdle, "TiredIdle");
	Anim["TiredIdle"].speed = 0.6f;
	Anim["TiredIdle"].wrapMode = WrapMode.Loop;
	
	
	Anim.AddClip(PlayerAnims.PDown, "Down");
	Anim["Down"].speed = 0.6f;
	Anim["Down"].wrapMode = WrapMode.Loop;
	
	
	Anim.AddClip(PlayerAnims.PStandUp, "StandUp");
	Anim["StandUp"].wrapMode = WrapMode.ClampForever;
	
	Anim.AddClip(PlayerAnims.PFall, "Falling");
  	Anim["Falling"].speed = 1;
	Anim["Falling"].wrapMode = WrapMode.ClampForever;
	
	
	// Combo and hit clips are registered under their own names, which must be unique and match the
	// strings combos set as CurrentAnimPlayer.
	for(int i = 0 ; i < Combos.Length ; i++)
   {
		string MyAnimName = null;
		
		MyAnimName = Combos[i].ComboName;
		
		Anim.AddClip(Combos[i].AnimClip, MyAnimName);
		Anim[MyAnimName].wrapMode = WrapMode.ClampForever;
		Anim[MyAnimName].speed = Combos[i].AnimSpeed;
	}
	
	
	for(int i = 0 ; i < UltraCombos.Length ; i++)
   {
		string MyAnimName = null;
		
		MyAnimName = UltraCombos[i].ComboName;
		
		Anim.AddClip(UltraCombos[i].AnimClip, MyAnimName);
		Anim[MyAnimName].wrapMode = WrapMode.ClampForever;
		Anim[MyAnimName].speed = UltraCombos[i].AnimSpeed;
	}
	
	
	for(int i = 0 ; i < PlayerAnimsHit.Length ; i++)
   {
		string MyAnimName = null;
		
		MyAnimName = PlayerAnimsHit[i].PAnimName;
		
		Anim.AddClip(PlayerAnimsHit[i].PAnimClip, MyAnimName);
		Anim[MyAnimName].wrapMode = WrapMode.ClampForever;
		Anim[MyAnimName].speed = PlayerAnimsHit[i].PAnimClipSpeed;
	}
	
}

/// <summary>
/// Keeps the last contact point for the fallback slope ray in PlayerMove.
/// </summary>
public virtual void OnControllerColliderHit (ControllerColliderHit hit)
{
   contactPoint = hit.point;
}
}
