using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class EntityBoxLife : MonoBehaviour {
	
	[HideInInspector]
	public Transform EnemyTarget;			// Target To Hit
	[HideInInspector]
	public NavMeshAgent			NavAgent;		// Nav On Human
	[HideInInspector]
	public PlayerCharacter					PlayerComp;	// Player System
	[HideInInspector]
	public EntitySimpleCheckSys PlayerSearch;	// Check Player

	public float				ShakeRangeOnHit = 0.1f;	// Shake When Player Hit
	public ParticleSystem		ParticleExplo;
	public ParticleSystem		ParticleExploSmoke;
	public Transform			ItemPrefab;				// Item On Death
	public Vector3				IniItemPos;				// Item Position
	private Transform			clone;					// Instance Item

	public bool					IfCheckPoint;			// Check Point Section Level

	private GuiHud GUIGet;
	public int					Index;					// Index of Finded
	public bool					IfHuman = false;		// Is The Entity Human?
	public bool					IfDeathAfter;			// Is This Entity can die after some time?
	public bool					IfPlayerSpeaks = true;	// This Entity Will Speaks?
	public Animation			MyAnimSkin;				// Skin Play Animation
	public Renderer				EntityRender;			// Entity Material
	public ParticleSystem		ImpactOnFloor;			// Impact On Floor
	[HideInInspector]
	public Animation			Anim;							// Animation Syste		

	public EntityAnims			PIdle;							// Idle Animation Get
	public EntityAnims			PHidde;							// Hidde Animation Get
	public EntityAnims			PRun;							// Run Animation Get
	public EntityAnims			PStandUp;						// StandUp Animation Get
	public EntityHitAnims[]		PHit;							// All Hit Animation Get
	public P_OnceSelfSounds		DeathSound;						// I Sound Death
	public P_OnceSelfSounds		ImpactOnFloorSound;				// Impact With Floor Sound
	public EntityGoToByLife[]	PointToGo;						// Points To Go

	private float				TempSpeedAgent;					// Temp Speed Agent
	public bool					ShowBossBar;					// Show Boss Bar In GUI
	public GameObject[]			ObjAppearAfterDeath;			// Object Appear After Death
	public Material				DeadMaterial;					// Death Material
	public float				TimeToDeathAfter = 5;			// Death After Some Time
	public bool					WorkTime;						// Work Time System
	public float				AddTimeTo = 120;				// Add To Time Attack
	public float				MinDistToCountTime = 100;		// Minimun Distance To Setting Time
	public float				Life = 1;						// This Value For Boss Bar And Health Player

	[HideInInspector]
	public bool					Finish;							// Finished Player Hit
	[HideInInspector]
	public bool					IfAlreadyFinish;				// Is Already Finished By Player


	// Animation To Play
	
	// Watching On Game Player Animation System


	[HideInInspector]
	public bool							PlayerHurt = false;				// Player Hurt Me
	[HideInInspector]
	public bool							SimpleHurt = false;				// Simple Hurt
	[HideInInspector]
	public bool							IOnFloor = false;				// I on Floor
	[HideInInspector]
	public bool							WillFallDown = false;			// Will Falldown When Player Hit Me
	[HideInInspector]
	public bool							IWillStandUp = false;			// I Will Standup
	[HideInInspector]
	public string						TypeAnimTo;						// Type Anim To Play
	[HideInInspector]
	public float						FlyTime;						// Fly Time

	private bool						IfSeeMe = true;					// If See Me in camera General
	[HideInInspector]
	public bool							IDeath = false;					// I death
	private bool						WaitPatrol = false;				// Wait Patrol
	private Color						SetDissolve = Color.white;		// Color Material
	private bool						GiveLife = true;				// Give Life
	private bool						IfWaitingToDeath = true;		// If Waiting In Hit Death
	public int							Enum_;							// Enum
	private float						Dist;							// Get Distance
	
	// Start
	public virtual void Start () {
		// Assign Player if it's empty
		if(!EnemyTarget)
		EnemyTarget = GameObject.FindWithTag("Player").transform;
		
		// Assign HUD If Empty
		if(!GUIGet)
		GUIGet = GameObject.FindWithTag("HUDGUI").GetComponent<GuiHud>();
			
		PlayerComp		= EnemyTarget.GetComponent<PlayerCharacter>();					// Player Component
		PlayerSearch	= GetComponent<EntitySimpleCheckSys>(); // Player Feel Search
		PlayerSearch.EnemyTargetDir = PlayerComp.TargetDir.transform;			// Aim To Shoot Enlemy Spatials
		
		// Instantiate Item
		if(ItemPrefab){
			// The item is made at start and hidden under this object, so dropping it later is just
			// a reparent and activate.
			clone = Instantiate(ItemPrefab, transform.position + IniItemPos, Quaternion.identity) as Transform;
			(clone.GetComponentInChildren(typeof(EntityGetting)) as EntityGetting).MySecretIndex = Index;
			clone.parent = transform;
			clone.gameObject.SetActive(false);
		}

		
		// Working
		if(IfHuman){
			NavAgent = GetComponent(typeof(NavMeshAgent)) as NavMeshAgent;
			TempSpeedAgent = NavAgent.speed;
			AnimClipAdd();
			StartCoroutine(MyBehaveSys());
			// Every 0.3 s after a one-second delay, until the first unpaused call cancels the
			// repeat and starts the death timer.
			if(IfDeathAfter) InvokeRepeating("WaitAfterDeath", 1,0.3f);
			
			if(ShowBossBar)
			{
				GUIGet.ShowBossBar = true;
				// The full value is taken from Life at start, so the bar shows Life as a fraction
				// of its starting amount.
				GUIGet.HealthBossValueFull = Life;
			}
		}
	}
	
	// Gizmos
	public virtual void OnDrawGizmos(){
		Gizmos.color = new Color(1,1,0,0.5f);
		
		for(int i = 0; i < PointToGo.Length; i++){
			Gizmos.DrawSphere(PointToGo[i].PointToGo.position, 1);
		}
	}
	
	public virtual void Awake(){
		if(ObjAppearAfterDeath.Length > 0){
				for(int id = 0; id < ObjAppearAfterDeath.Length; id++){
					// Objects meant to appear after death start hidden here, and are shown once
					// the entity dies.
					ObjAppearAfterDeath[id].SetActive(false);
				}
		}
	}
	
	// Appy Damage
	public virtual void ApplyDamage(float Num){
		// Damage is scaled by frame time, so Num is a rate per second while the punch overlaps;
		// e.g. Num 2 for 0.5 s takes Life from 1 to 0.
		Life -= Time.deltaTime * Num;
	}
	public virtual void ApplyDamage(float Num, float PB){
		// Power gain is also per second of contact, added alongside the damage each frame this is
		// called.
		Life -= Time.deltaTime * Num;
		GUIGet.PowerValue += Time.deltaTime * PB;
	}

	// Cheking If Player Can Hit Me
	public virtual void Cheking(){
		PlayerSearch.CheckPlayer(EnemyTarget.transform);

		// The reach allowed is the player's attack distance plus this entity's feel distance, so
		// larger entities can be hit from further away.
		if(PlayerSearch.FrontEnemy && 
			!(PlayerSearch.DistancePlayer > PlayerComp.MinAttackDist + PlayerSearch.FeelDistance) &&
			PlayerComp.IsFighting
			){
			
			PlayerComp.EnemyTar = transform;
			ApplyDamage(PlayerComp.ForceByHit);
			// No shake on the third punch or on impact, so the finishing blow does not jitter the
			// body.
			if(!PlayerComp.IfThirdPunch && !PlayerComp.IfImpactWithEnemy)ObjShake();
		}
	}

	// Player Imact With Obstacle

	// Player Hit Me if Trigger Enter
	public virtual void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player"){
			PlayerComp.EnemyTar = transform;
			PlayerComp.CanObstacle = false;
		}
	}
	
	// Player not Hit Me if Trigger Exit
	public virtual void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Player"){
			PlayerComp.EnemyTar = transform;
			PlayerComp.CanObstacle = true;
		}
	}
	
	// Player Hit Me
	public virtual void OnTriggerStay(Collider other){
		if(other.gameObject.tag == "Player"){
			PlayerComp.CanObstacle = false;
			// A box only finishes on a third punch that impacts while Life is under 0.1; otherwise
			// contact keeps wearing it down through Cheking.
			if(Life < 0.1f && PlayerComp.IfThirdPunch && PlayerComp.IfImpactWithEnemy)Finish = true;
			if(!Finish) Cheking();
			else ReallyDestroyMe();
		}
	}


	// Destroy Me After Some Time
	public virtual IEnumerator DisableEntity(){
	
		yield return new WaitForSeconds(3);
		
		gameObject.SetActive(false);
	
	}
	
	// SHAKE OBJECT WHEN YOU GIVEHIT
	public virtual void ObjShake(){
		Vector3 shakePos = UnityEngine.Random.insideUnitSphere * ShakeRangeOnHit;
			rigidbody.MovePosition(rigidbody.position + shakePos);
	}	
	
	// Destroy Me
	public virtual void ReallyDestroyMe(){
		// Guards against repeat rewards, because OnTriggerStay keeps calling this every physics
		// step while the player stays inside.
		if(!IfAlreadyFinish){
		
			if(IfCheckPoint){
				StartCoroutine(GUIGet.ShowSubTitle("CHECK POINT",2));
				// The respawn point uses the same offset as the dropped item, so the player
				// returns where the item appeared.
				PlayerComp.IniGamePos = transform.position + IniItemPos;
			}
			
			if(ItemPrefab){
				// Unparent the item before the box is disabled three seconds later, or the item
				// would be switched off with it.
				clone.parent = null;
				if(ItemPrefab)clone.gameObject.SetActive(true);
			}
		
			ParticleExplo.Play();
			ParticleExploSmoke.Play();
			
			
			// Bonus levels count towards the real score too; other levels only add to the
			// displayed score.
			if(((CameraMove)Camera.main.GetComponent(typeof(CameraMove))).MyLevel == "Bonus"){
				GlobalStatics.RealScore += 50;
				GlobalStatics.Score += 50;
			}else{
				GlobalStatics.Score += 50;
			}
			StartCoroutine(DisableEntity());
			// Hide and stop colliding at once, but keep the object active so the particles and the
			// delayed disable coroutine can still run.
			renderer.enabled = false;
			collider.enabled = false;
			IfAlreadyFinish = true;
		}
	}
	
	// Really Death
	public virtual IEnumerator ReallyDeath(){
		yield return new WaitForSeconds(5);
			gameObject.SetActive(false);
	}


	public virtual IEnumerator MyBehaveSys(){
		// Waits a moment so the other components' Start has run before the loop uses them.
		yield return new WaitForSeconds(0.001f);
		
		while(true){
			// While paused or after the player dies, the animation is frozen and the agent stopped
			// in the else branch.
			if(!GlobalStatics.OnPause && !GlobalStatics.PlayerDeath){
				if(ShowBossBar)GUIGet.HealthBossValue = Life;
				MyAnimSkin.enabled = true;
				if(IDeath){
				
					// Swapping the material happens once: DeadMaterial then names the renderer's own
					// copy, so later frames see it already set and skip the sound and bar change.
					if(EntityRender.renderer.material != DeadMaterial){
						EntityRender.renderer.material = DeadMaterial;
						DeadMaterial = EntityRender.renderer.material;
						if(GlobalStatics.IsBGMOn)DeathSound.PlaySound(audio);
						if(ShowBossBar)GUIGet.HiddeBossBar = false;
					}
						
					if((GetComponent(typeof(EntityShadow)) as EntityShadow).Shadow.gameObject.activeInHierarchy){
						(GetComponent(typeof(EntityShadow)) as EntityShadow).Shadow.gameObject.SetActive(false);
						(GetComponent(typeof(EntityShadow)) as EntityShadow).enabled = false;
				}
					if(ObjAppearAfterDeath.Length > 0){
						for(int id = 0; id < ObjAppearAfterDeath.Length; id++){
							ObjAppearAfterDeath[id].SetActive(true);
						}
					}
				
					// Alpha drops 0.1 per second, so a full fade from 1 takes about ten seconds,
					// while ReallyDeath disables the object after five.
					if(SetDissolve.a > 0)SetDissolve.a -= 0.1f * Time.deltaTime;
						EntityRender.renderer.material.SetColor("_Color", SetDissolve);
				
					print("I Hurt");
				
						// GiveLife makes the health, score and defeat count reward happen only
						// once per death.
						if(GiveLife){
							if(!GlobalStatics.PlayerDeath)GUIGet.HealthValue += 0.05f;
							GlobalStatics.Score += 500;
							GUIGet.DefeatedEnemies += 1;
							StartCoroutine(ReallyDeath());
							GiveLife = false;
						}
					
						if(GUIGet.TimeAttack && WorkTime)GUIGet.PauseTimeAttack = true;
				}else if(PlayerHurt){
						PlayerHurtGet();
				}else{
					if(SimpleHurt)PlayerSimpleHurtGet();

					if(PointToGo.Length > 0)PatrolSys();
					
					Vector3 lookPos = EnemyTarget.position - transform.position;
					lookPos.y = 0;
					Quaternion MyRotS = Quaternion.LookRotation(lookPos);
					
					PlayerSearch.CheckPlayer(EnemyTarget.transform);
						if(PlayerSearch.FrontEnemy && 
   						!(PlayerSearch.DistancePlayer > PlayerComp.MinAttackDist + 0.1f) &&
							PlayerComp.IsFighting
						){
								// Pull the entity toward the player's strike point and face the
								// player, so the hit animation lines up.
								transform.position = Vector3.Lerp(transform.position, PlayerComp.TargetEnemy.position, Time.deltaTime * 10);
								transform.rotation = Quaternion.Slerp(transform.rotation, MyRotS, Time.deltaTime * 10);
								PlayerComp.EnemyTar = transform;
								HumanHitMe(PlayerComp);
								ApplyDamage(PlayerComp.ForceByHit, PlayerComp.PowerByHit);
						}else if(WaitPatrol){
							// While waiting at a patrol point within MinDistToCountTime, the timed
							// run is paused and its time reset to AddTimeTo.
							if(!(PlayerSearch.DistancePlayer > MinDistToCountTime) && GUIGet.TimeAttack && WorkTime){
								GUIGet.PauseTimeAttack = true;
								GUIGet.TimeAttackNum = AddTimeTo;								
							}
							NavAgent.speed = 0;
							// Within 8 units the boss hides and its bar hides too; further away it
							// idles facing the player.
							if(!(PlayerSearch.DistancePlayer > 8)){
								AnimState("Hidde");
								if(ShowBossBar)GUIGet.HiddeBossBar = true;
							}else{
								transform.rotation = Quaternion.Slerp(transform.rotation, MyRotS, Time.deltaTime * 10);
								AnimState("Idle");
								if(IfPlayerSpeaks)(GetComponent(typeof(EntityBossVoices)) as EntityBossVoices).GetRandom();
							}
						}else{
							if(ShowBossBar)GUIGet.HiddeBossBar = false;
							if(IfPlayerSpeaks)(GetComponent(typeof(EntityBossVoices)) as EntityBossVoices).GetRandom();
							NavAgent.speed = TempSpeedAgent;
							AnimState("Run");
						}
						
						Vector3 CameraForward	= Camera.main.transform.TransformDirection(Vector3.forward);
						Vector3 CameraDir   = transform.position - Camera.main.transform.position;
						float 	CameraAngleRender 		= Vector3.Angle(CameraDir, CameraForward);
						
						// Compares the angle off the camera's forward axis with the field of view;
						// off screen, a living entity drops all hurt states and a dead one is
						// marked dead.
						if(!(CameraAngleRender > Camera.main.fieldOfView)){
							IfSeeMe = true;
						}else{
							IfSeeMe = false;
							if(Life > 0){
								PlayerHurt = false;
								SimpleHurt = false;
								IOnFloor = false;
								WillFallDown = false;
								IWillStandUp = false;
							}else{
								IDeath = true;
							}
						}
				}
			}else{
				MyAnimSkin.enabled = false;
				NavAgent.speed = 0;
			}
			
			yield return null;
		}	
	}
	
	// Enemy Animation Attack
	public virtual void HumanHitMe(PlayerCharacter Comp){
	
		foreach(EntityHitAnims HitAnims in PHit){
			if(Comp.CurrentAnimPlayer == HitAnims.Ent_AnimName || Comp.CurrentAnimPlayer == HitAnims.Ent_AnimNameB || Comp.CurrentAnimPlayer == HitAnims.Ent_AnimNameC){
				// A hit registers only while the player's fight animation has not passed the hurt
				// end time by more than 0.1 s.
				if(!(Comp.TempAnimationFight >= HitAnims.Ent_AnimEndHurt + 0.1f)){
						StartCoroutine(HitMe(Comp,HitAnims.Ent_AnimName, HitAnims.Ent_AnimEndHurt));
						TypeAnimTo = HitAnims.Ent_AnimName;
						WillFallDown = HitAnims.Ent_WillFallDown;
						FlyTime = HitAnims.Ent_AnimEndHurt + HitAnims.Ent_AnimFlyAwayDist;
				}
			}
		}
	}
		
	public virtual IEnumerator HitMe(PlayerCharacter Comp, string AnimGet, float TimeTo){
			AnimState(AnimGet);
			// Syncs the hurt clip to the player's attack time so both animations stay in step.
			Anim[AnimGet].time = Comp.TempAnimationFight;
		
			if(Anim[AnimGet].time >= TimeTo){
				if(!WillFallDown){
					SimpleHurt = true;
				}else{
					PlayerHurt = true;
					// The floor impact effects wait 0.6 s, roughly when the fall reaches the
					// ground.
					yield return new WaitForSeconds(0.6f);
						ImpactOnFloor.Play(true);
						if(GlobalStatics.IsBGMOn)ImpactOnFloorSound.PlaySound(audio);
				}
			
				if(!(Life > 0)){
					IDeath = true;
				}
			}
	}
		
	public virtual void PlayerSimpleHurtGet(){
			AnimState(TypeAnimTo);
			// The 0.03 s margin lets the clamped clip clearly finish before the hurt flags are
			// cleared.
			if(Anim[TypeAnimTo].time > (Anim[TypeAnimTo].length + 0.03f)){
				// Give Animations
				PlayerHurt = false;
				SimpleHurt = false;
				WillFallDown = false;
				IWillStandUp = false;
				IOnFloor = false;
				if(!(Life >= 0)){
					IDeath = true;
				}
			}
	}
		
	public virtual void AddHitMeByGun(EntityHitAnimsByGun PHitByGun){
			PlayerHurt = true;
			TypeAnimTo = PHitByGun.Ent_AnimName;
			WillFallDown = PHitByGun.Ent_WillFallDown;
			FlyTime = PHitByGun.Ent_AnimEndHurt + PHitByGun.Ent_AnimFlyAwayDist;
	}
		
	public virtual void PlayerHurtGet(){
		SimpleHurt = false;
		if(!WillFallDown){
			PlayerSimpleHurtGet();
		}else{
			IOnFloor = true;
			if(!IWillStandUp){
				AnimState(TypeAnimTo);	
					if(IfSeeMe){
							// While the clip time is under FlyTime the body is pushed backwards at
							// 30 units per second.
							if(Anim[TypeAnimTo].time < FlyTime){
								Vector3 direction 	= transform.TransformDirection(- Vector3.forward);
								NavAgent.Move( direction * 30 * Time.deltaTime);
							}
						if(Anim[TypeAnimTo].time >= Anim[TypeAnimTo].length){
							IWillStandUp = true;
							
							if(!(Life >= 0)){
								IDeath = true;
							}
						}
					}
				
					if(!(Life >= 0)){
							// A dead entity is marked dead 0.2 s before the fall clip ends, even
							// when it is not seen.
							if(Anim[TypeAnimTo].time >= Anim[TypeAnimTo].length - 0.2f){
							IDeath = true;
							}
					}
			}
			else{
				if(Life > 0){		
					AnimState("StandUp");
					if(Anim["StandUp"].time >= Anim["StandUp"].length){
						// Give Animations	
						PlayerHurt = false;
						SimpleHurt = false;
						IOnFloor = false;
						WillFallDown = false;
						IWillStandUp = false;
					}
				}else{
					IDeath = true;
				}
			}
		}
	}
	
	// Death Wait
	public virtual IEnumerator DeathAfterTime(){
		CancelInvoke("WaitAfterDeath");
		yield return new WaitForSeconds(TimeToDeathAfter);
		
		gameObject.SetActive(false);
	}
	
	public virtual void WaitAfterDeath(){
		if(!GlobalStatics.OnPause){
			IfWaitingToDeath = false;
			StartCoroutine(DeathAfterTime());
		}
	}
	
	// Change Animation	
	public virtual void AnimState(string State){
		Anim.CrossFade(State,0.1f);
	}	

	// Patrol System
	public virtual void PatrolSys(){
		if(!PlayerHurt){
			Dist = Vector3.Distance(transform.position, PointToGo[Enum_].PointToGo.position);
			NavAgent.destination = PointToGo[Enum_].PointToGo.position; 				// Go Sections		
			// Arrival counts within 3 units beyond the stopping distance, because the agent may
			// not reach the exact point.
			if(Dist < NavAgent.stoppingDistance + 3){
				WaitPatrol = true;
			}else{
				WaitPatrol = false;
			}
			// Moves to the next point once Life drops to this point's threshold, and never past
			// the last point.
			if(Life <= PointToGo[Enum_].ChanceByLife && Enum_ < PointToGo.Length - 1)Enum_++; // Refresh To Go Section
		}
	}
	
	// Add Clip And Change Name	
	public virtual void AnimClipAdd(){
		Anim = MyAnimSkin.animation;
		Anim.wrapMode = WrapMode.Loop;
		
		// Idle
		Anim.AddClip(PIdle.Ent_AnimClip, "Idle");
		Anim["Idle"].speed = PIdle.Ent_AnimSpeed;
		
		// Hidde
		Anim.AddClip(PHidde.Ent_AnimClip, "Hidde");
		Anim["Hidde"].speed = PHidde.Ent_AnimSpeed;		
		
		// Run
		Anim.AddClip(PRun.Ent_AnimClip, "Run");
		Anim["Run"].speed = PRun.Ent_AnimSpeed;		
		
		// StandUp
		Anim.AddClip(PStandUp.Ent_AnimClip, "StandUp");
		Anim["StandUp"].speed = PStandUp.Ent_AnimSpeed;		
		// Stand up and hit clips clamp on their last frame so time keeps growing past length and
		// the end checks can be met.
		Anim["StandUp"].wrapMode = WrapMode.ClampForever;
		
		// Hit Clips
		for(int i=0; i < PHit.Length; i++){
			String HitClipName;
			HitClipName = PHit[i].Ent_AnimName;
			Anim.AddClip(PHit[i].Ent_AnimClip, HitClipName);
			Anim[HitClipName].wrapMode = WrapMode.ClampForever;
		}	
	}

}
