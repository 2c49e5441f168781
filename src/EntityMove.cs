/*
 * Drives an enemy each frame through its NavMeshAgent and sibling components: patrolling, chasing
 * or holding position when EntityCheckSys reports the player seen, reacting to hurt states, and a
 * one-time death sequence. Start must run first because it caches the components and the original
 * agent speed and stopping distance that later code restores. Boss health and stamina live in the
 * shared GuiHud and are copied into EntityHealth every frame. Performance, run at the end of every
 * Update, culls the entity by distance from the main camera; WorkWithMe then decides whether the
 * AI runs at all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EntityMove : MonoBehaviour {
	/// <summary>
	/// These references are filled by Start.
	/// </summary>
	[HideInInspector]
	public Transform EnemyTarget;
	[HideInInspector]
	public NavMeshAgent NavAgent;
	[HideInInspector]
	public PlayerCharacter PlayerComp;
	[HideInInspector]
	public EntityCheckSys PlayerSearch;
	[HideInInspector]
	public EntityHealth PlayerHealth;
	[HideInInspector]
	public EntityAnimSys PlayerAnimate;
	[HideInInspector]
	public EntityFightSys PlayerFight;
	[HideInInspector]
	public EntityShadow PlayerShadow;
	public Renderer EntityRender;
	public int Group;
	public PatrolHere[] Patrol;
	public float SpeedPatrol = 10;
	public float RotSpeed = 10;
	public float GoBackSpeed = 4;
	[HideInInspector]
	public float TempSpeed;
	/// <summary>
	/// Current patrol destination, set in Start and by PatrolSys.
	/// </summary>
	private Vector3 MyPatrolTarget;
	[HideInInspector]
	public bool WaitPatrol;
	public bool PlayerFollow;
	private float TempStopDist;
	public bool WillPunchPlayer;
	public string BossName;
	public Material DeadMaterial;
	[HideInInspector]
	public GuiHud GUIGet;
	public GameObject[] ObjAppearAfterDeath;
	public bool HiddeAfterAwake = true;
	public bool ActivateDialogAfterDeath;
	public int ActivateDialogIndex;
	public float SctivateDialogTime = 2;
	[HideInInspector]
	public bool IfSeeMe = true;
	/// <summary>
	/// Latches the death reward so PlayerDeathWork grants it once.
	/// </summary>
	private bool GiveLife = true;
	/// <summary>
	/// Cleared after the boss bar is first set up on sighting the player.
	/// </summary>
	private bool AppearBossBar = true;
	/// <summary>
	/// Its alpha drops 0.1 per second during death; ReallyDeath deactivates the object after 5 s,
	/// when alpha is about 0.5.
	/// </summary>
	private Color SetDissolve = Color.white;
	public GameObject ObjToRender;
	public bool UseBossBar;
	/// <summary>
	/// False while the entity is culled beyond MaxDistShow; Update then skips all AI.
	/// </summary>
	private bool WorkWithMe = true;
	/// <summary>
	/// Keeps the patrol destination from being re-sent every frame.
	/// </summary>
	private bool IfSetDestination;
	private int Enum_;
	public float Dist;
	private float TimeChagePointPatrol;
	/// <summary>
	/// Between 150 and 200 units, WorkWithMe keeps its previous value.
	/// </summary>
	private float MinDistShow = 150;
	private float MaxDistShow = 200;
	private bool IfUsePerformance = true;
	/// <summary>
	/// True while the agent and shadow are still to be enabled; ActiveSomeThing flips it so each
	/// side acts only on a change.
	/// </summary>
	private bool ShowActivePerformance = true;
	public virtual void Start () {
		// Requires objects tagged "Player" (with PlayerCharacter) and "HUDGUI" (with GuiHud).
		if (!EnemyTarget) EnemyTarget = GameObject.FindWithTag("Player").transform;
		PlayerComp = (PlayerCharacter)EnemyTarget.GetComponent( typeof(PlayerCharacter) );
		NavAgent = (NavMeshAgent)GetComponent( typeof(NavMeshAgent) );
		PlayerSearch = (EntityCheckSys)GetComponent( typeof(EntityCheckSys) );
		
		PlayerHealth = (EntityHealth)GetComponent( typeof(EntityHealth) );
		PlayerAnimate = (EntityAnimSys)GetComponent( typeof(EntityAnimSys) );
		PlayerFight = (EntityFightSys)GetComponent( typeof(EntityFightSys) );
		PlayerShadow = (EntityShadow)GetComponent( typeof(EntityShadow) );
		
		
		
		PlayerSearch.EnemyTargetDir = PlayerComp.TargetDir.transform;
		// With no patrol points the spawn position is home, and PatrolSysOnce idles there.
		if (Patrol.Length == 0) MyPatrolTarget = transform.position;
		else MyPatrolTarget = Patrol[0].PatrolPoint.position;
		TempSpeed = NavAgent.speed;
		TempStopDist = NavAgent.stoppingDistance;
		if (!GUIGet) GUIGet = (GuiHud)GameObject.FindWithTag("HUDGUI").GetComponent( typeof(GuiHud) );
		// Death-only objects are hidden 0.1 s after Start and shown again by PlayerDeathWork.
		if (HiddeAfterAwake) StartCoroutine(HiddeSomeElements());
	}
	
	public virtual IEnumerator HiddeSomeElements () {
		yield return new WaitForSeconds(0.1f);
		if (ObjAppearAfterDeath.Length > 0) {
			for (var i = 0; i < ObjAppearAfterDeath.Length; i++) {
				ObjAppearAfterDeath[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Clears attack state; called on hurt, on losing sight, on death and when finally deactivated.
	/// </summary>
	public virtual void RestartSomeVars () {
		switch (PlayerFight.IAm) {
			case EntityType.Armed:
				PlayerFight.LightShoot.enabled = false;
				PlayerFight.HitPos.SetActive(false);
				break;
			
			case EntityType.Fire:
				PlayerFight.HitPos.transform.particleSystem.enableEmission = false;
				PlayerFight.LightShoot.enabled = false;
				PlayerFight.HitImpactSound.ASource.Pause();
				break;
		}
		
		WillPunchPlayer = false;
		PlayerFight.IsAttack = false;
		PlayerFight.CanAttackHim = false;
		return;
	}
	
	/// <summary>
	/// Armed and Catch both give 200; types not listed add nothing.
	/// </summary>
	public virtual void GiveScoreEnemy () {
		switch (PlayerFight.IAm) {
			case EntityType.Normal:
				GlobalStatics.Score += 100;
				break;
			
			case EntityType.Armed:
			case EntityType.Catch:
				GlobalStatics.Score += 200;
				break;
			
			case EntityType.Fire:
				GlobalStatics.Score += 300;
				break;
			
			case EntityType.Boss:
				GlobalStatics.Score += 500;
				break;
		}
		return;
	}

	/// <summary>
	/// Runs 5 s after death: releases the player from the search, resets attack state and
	/// deactivates the GameObject.
	/// </summary>
	public virtual IEnumerator ReallyDeath () {
		yield return new WaitForSeconds(5);
		PlayerSearch.LostNowPlayer(this);
		RestartSomeVars();
		gameObject.SetActive(false);
	}
	
	public virtual void Update () {
		if (!GlobalStatics.OnPause && WorkWithMe) {
			switch (PlayerFight.IAm) {
				// Played every active frame; the paused or culled branch pauses it.
				case EntityType.Fire:
					PlayerFight.HitPos.transform.particleSystem.Play(true);
					break;
				
				// On first sighting, the boss bar's full value is set to current life. After
				// RecoverStaminaTime with no use, stamina regains 1.5 per second up to 1, so from
				// 0 it refills in about 0.67 s; at 0 the boss is tired.
				case EntityType.Boss:
					if (PlayerSearch.SeeEnemy && AppearBossBar){
						GUIGet.HiddeBossBar = true;
						GUIGet.ShowBossBar = true;
						GUIGet.HealthBossValueFull = PlayerHealth.Life;
						PlayerHealth.LifeFull = PlayerHealth.Life;
						AppearBossBar = false;
					}
					GUIGet.HealthBossValue = PlayerHealth.Life;
					PlayerHealth.Stamina = GUIGet.StaminaBossValue;
					if (Time.time > PlayerHealth.timeLastStaminaUsed + PlayerHealth.RecoverStaminaTime) {
						if (GUIGet.StaminaBossValue <= 1) {
							PlayerHealth.IRecoverStamina = true;
							GUIGet.StaminaBossValue += (1.5f)*Time.deltaTime;
							if (GUIGet.StaminaBossValue > 1) {
								GUIGet.StaminaBossValue = 1;
								PlayerHealth.IRecoverStamina = false;
							}
						} else {
							PlayerHealth.IRecoverStamina = false;
						}
					}
					if (GUIGet.StaminaBossValue < 0) GUIGet.StaminaBossValue = 0;
					if (GUIGet.StaminaBossValue <= 0) PlayerHealth.EntityTired = true;
					else PlayerHealth.EntityTired = false;
					break;
			}
			
			// Same bar setup for any type flagged UseBossBar, without the stamina regeneration.
			if (UseBossBar) {
				if (PlayerSearch.SeeEnemy && AppearBossBar){
						GUIGet.HiddeBossBar = true;
						GUIGet.ShowBossBar = true;
						GUIGet.HealthBossValueFull = PlayerHealth.Life;
						PlayerHealth.LifeFull = PlayerHealth.Life;
						AppearBossBar = false;
				}
				GUIGet.HealthBossValue = PlayerHealth.Life;
				PlayerHealth.Stamina = GUIGet.StaminaBossValue;
			}
			
			PlayerAnimate.MyAnimSkin.enabled = true;
			
			// Priority: death, then hurt reactions, then normal AI.
			if (PlayerHealth.IDeath) {
				PlayerDeathWork();
			} else if (PlayerAnimate.PlayerHurt || PlayerAnimate.PlayerGunHurt) {
				if (PlayerAnimate.PlayerHurt) PlayerAnimate.PlayerHurtGet(NavAgent);
				if (PlayerAnimate.PlayerGunHurt) PlayerAnimate.PlayerGunHurtGet(NavAgent);
				RestartSomeVars();
			} else {
				// A new CheckPlayer coroutine is started every frame.
				StartCoroutine(PlayerSearch.CheckPlayer (this));
				
				if (PlayerAnimate.SimpleHurt) {
					PlayerAnimate.PlayerSimpleHurtGet();
					RestartSomeVars();
				} else {
					PlayerFight.Attack(PlayerComp);
				}
				
				Vector3 diff = EnemyTarget.position - transform.position;
				// Flattened so the look rotation only turns around the vertical axis.
				diff.y = 0;
				var GoLookAt = Quaternion.LookRotation(diff);
				if (PlayerSearch.SeeEnemy && !GlobalStatics.PlayerDeath) {
					if (UseBossBar) {
						GUIGet.HealthBossValueFull = PlayerHealth.LifeFull;
						((EntityBossVoices)GetComponent( typeof(EntityBossVoices) )).GetRandom ();
					}
					// Stops 0.3 inside attack range; with MinDistAttack 2 the agent halts at 1.7.
					if (NavAgent.stoppingDistance != PlayerFight.MinDistAttack - 0.3f )
						NavAgent.stoppingDistance = PlayerFight.MinDistAttack - 0.3f;
					// Followers chase; others hold position and react to the player's attacks.
					if(PlayerFollow) {
						if (PlayerHealth.EntityTired) {
							if (NavAgent.speed != 0) NavAgent.speed = 0;
							PlayerAnimate.AnimState ("Tired");
						} else {
							if (PlayerSearch.WaitAttack) {
								if (NavAgent.speed != 0) NavAgent.speed = 0;
								PlayerAnimate.AnimState ("FightPose");
								transform.rotation = Quaternion.Slerp(transform.rotation, GoLookAt, Time.deltaTime * RotSpeed);
							} else {
								if (NavAgent.speed != TempSpeed) NavAgent.speed = TempSpeed;
								PlayerAnimate.AnimState("Run");
								NavAgent.SetDestination(EnemyTarget.position);
								IfSetDestination = false;
							}
							switch (PlayerFight.IAm) {
								case EntityType.Boss:
									// Chasing drains boss stamina at StaminaLost per second and
									// stamps timeLastStaminaUsed, which delays the recovery above.
									if (!PlayerHealth.IRecoverStamina) {
										GUIGet.StaminaBossValue -= PlayerHealth.StaminaLost * Time.deltaTime;
										PlayerHealth.timeLastStaminaUsed = Time.time;
										((EntityBossVoices)GetComponent( typeof(EntityBossVoices) )).GetRandom ();
									}
									GUIGet.HealthBossValueFull = PlayerHealth.LifeFull;
									break;
							}
						}
					} else {
						// Backs away while the player is in front, within MinAttackDist and
						// firing.
						if(PlayerSearch.FrontEnemy && !(PlayerSearch.DistancePlayer > PlayerComp.MinAttackDist) && PlayerComp.IsFiring) {
							var backward = transform.TransformDirection (-Vector3.forward);
							NavAgent.Move(backward * GoBackSpeed * Time.deltaTime);
						}
						
						// While the player is fighting at close range, the entity is pulled toward
						// the player's TargetEnemy point and takes damage every frame; guarding
						// gives power instead, and during an ultra combo damage comes with power
						// 0.
						if(PlayerSearch.FrontEnemy && !(PlayerSearch.DistancePlayer > PlayerComp.MinAttackDist) && PlayerComp.IsFighting) {
							PlayerComp.EnemyTar = transform;
							transform.position = Vector3.Lerp(transform.position, PlayerComp.TargetEnemy.position, Time.deltaTime*5);
							transform.rotation = Quaternion.Slerp(transform.rotation, GoLookAt, Time.deltaTime * RotSpeed);
							if (!PlayerAnimate.ImGuard) {
								if (PlayerComp.UltraComboActive) {
									PlayerHealth.ApplyDamage(PlayerComp.ForceByHit, 0, PlayerComp);
								}
								else {
									PlayerHealth.ApplyDamage(PlayerComp.ForceByHit, PlayerComp.PowerByHit, PlayerComp);
								}
							} else PlayerHealth.AddPower( PlayerComp.PowerByHit, PlayerComp );													
							PlayerAnimate.HurtAnim(PlayerComp);
							PlayerSearch.SeePlayerGo(this);
						} else if (PlayerAnimate.SimpleHurt) {
							PlayerAnimate.PlayerSimpleHurtGet();
						} else {
							if (!PlayerHealth.EntityTired) transform.rotation = Quaternion.Slerp(transform.rotation, GoLookAt, Time.deltaTime * RotSpeed);
							
							// Melee types mark the player as hit once WillPunchPlayer is set.
							if (PlayerFight.IsAttack) {
								switch (PlayerFight.IAm) {
									case EntityType.Normal:
									case EntityType.Catch:
									case EntityType.Boss:
										PlayerComp.EnemyTar = transform;
										if (WillPunchPlayer && !PlayerComp.IsHitMe)
											PlayerComp.IsHitMe = true;
										break;
								}
								if (NavAgent.speed != 0) NavAgent.speed = 0;
							} else if(PlayerFight.GoBack) {
								var backward = transform.TransformDirection (-Vector3.forward);
								NavAgent.Move(backward * GoBackSpeed * Time.deltaTime);
								// A negative speed plays the walk clip backwards while retreating.
								PlayerAnimate.Anim["Walk"].speed = -PlayerAnimate.PWalk.Ent_AnimSpeed;
								PlayerAnimate.AnimState("Walk");
							} else {
								PlayerAnimate.Anim["Walk"].speed = PlayerAnimate.PWalk.Ent_AnimSpeed;
								NavAgent.speed = 0;
								if (!PlayerHealth.EntityTired) PlayerAnimate.AnimState("FightPose");
							}
							
						}
					}
				} else {
					// Out of sight: reset attack state, restore the stopping distance and patrol.
					RestartSomeVars();
					if (NavAgent.stoppingDistance != TempStopDist )
						NavAgent.stoppingDistance = TempStopDist;
					if (Patrol.Length > 0) {PatrolSys ();} else {PatrolSysOnce ();}
					if (WaitPatrol) {
						PlayerAnimate.AnimState("Idle");
						if (NavAgent.speed != 0) NavAgent.speed = 0;
						// Cleared while waiting, so the next target is sent once waiting ends.
						IfSetDestination = false;
					} else {
						if (!IfSetDestination) {
							NavAgent.SetDestination(MyPatrolTarget);
							IfSetDestination = true;
						}
						PlayerAnimate.AnimState("Walk");
						PlayerAnimate.Anim["Walk"].speed = PlayerAnimate.PWalk.Ent_AnimSpeed;
						if (NavAgent.speed != SpeedPatrol) NavAgent.speed = SpeedPatrol;
					}
				}
			}
		} else {
			// Paused or culled: animation and agent are frozen, but death is still processed.
			if (WorkWithMe) {
				PlayerAnimate.MyAnimSkin.enabled = false;
				if (NavAgent.speed != 0) NavAgent.speed = 0;
				switch (PlayerFight.IAm) {
					case EntityType.Fire:
						PlayerFight.HitPos.transform.particleSystem.Pause(true);
						PlayerFight.HitImpactSound.ASource.Pause();
						break;
				}
			}
			if (PlayerHealth.IDeath) PlayerDeathWork();
			// Off screen, pending hurt and fall states are dropped; with no life left the entity
			// is marked dead instead.
			if (!IfSeeMe) {
				if (PlayerHealth.Life > 0) {
					PlayerAnimate.PlayerHurt = false;
					PlayerAnimate.SimpleHurt = false;
					PlayerAnimate.PlayerGunHurt = false;
					PlayerAnimate.WillFallDown = false;
					PlayerHealth.IOnFloor = false;
					PlayerFight.HitImpactSound.AIsPlay = false;
					PlayerAnimate.IWillStandUp = true;
					PlayerAnimate.FlyTime = 0;
				} else {
					PlayerHealth.IDeath = true;
				}
			}
		}
		Performance(ObjToRender);
	}
	
	/// <summary>
	/// Arrival radius is stoppingDistance + 1. At the last point the index wraps to 0 at once;
	/// otherwise WaitPatrol holds until TimeWaitHere has passed since arrival.
	/// </summary>
	public virtual void PatrolSys () {
		Dist = Vector3.Distance(transform.position, Patrol[Enum_].PatrolPoint.position);
		if (Dist < NavAgent.stoppingDistance + 1) {
			if (Enum_ >= Patrol.Length-1) {
				Enum_ = 0;
				IfSetDestination = false;
			}else if (Time.time > TimeChagePointPatrol + Patrol[Enum_].TimeWaitHere) {
				Enum_ ++;
				WaitPatrol = false;
			} else {
				WaitPatrol = true;
			}
			MyPatrolTarget = Patrol[Enum_].PatrolPoint.position;
		} else {
			// Refreshed while away, so it records the arrival time.
			TimeChagePointPatrol = Time.time;
		}
	}
	
	public virtual void PatrolSysOnce () {
		Dist = Vector3.Distance(transform.position, MyPatrolTarget);
		// Waits within twice the stopping distance; with 1 that is 2 units.
		if (Dist < NavAgent.stoppingDistance + NavAgent.stoppingDistance) {
			WaitPatrol = true;
		} else {
			WaitPatrol = false;
		}
	}
	
	public virtual IEnumerator ShowDialogsAfterDeath () {
		yield return new WaitForSeconds(SctivateDialogTime);
		GUIGet.CurrentDialogIndex = ActivateDialogIndex;
		GUIGet.DialogsInGame();
	}
	
	public virtual void PlayerDeathWork () {
		// Guarded by the material check so the one-time death setup runs only on the first death
		// frame: DeadMaterial then names the renderer's own copy.
		if (EntityRender.renderer.material != DeadMaterial) {
			EntityRender.renderer.material = DeadMaterial;
			DeadMaterial = EntityRender.renderer.material;
			PlayerHealth.DeathSound.PlaySound(audio);
			NavAgent.enabled = false;
			collider.enabled = false;
		}
		
		// Cleared so the dialog coroutine starts only once.
		if (ActivateDialogAfterDeath) {
			StartCoroutine(ShowDialogsAfterDeath());
			ActivateDialogAfterDeath = false;
		}
		
		PlayerAnimate.MyAnimSkin.enabled = false;
		
		// Hides the boss bar if this entity had shown it.
		if (!AppearBossBar && GUIGet.HiddeBossBar) GUIGet.HiddeBossBar = false;
		
		if (PlayerShadow.Shadow.gameObject.activeInHierarchy) {
			PlayerShadow.Shadow.gameObject.SetActive(false);
			PlayerShadow.enabled = false;
		}
		
		if (ObjAppearAfterDeath.Length > 0) {
			for (var i = 0; i < ObjAppearAfterDeath.Length; i++) {
				ObjAppearAfterDeath[i].SetActive(true);
			}
		}
		
		if (SetDissolve.a > 0) SetDissolve.a -= 0.1f * Time.deltaTime;
		EntityRender.renderer.material.SetColor("_Color", SetDissolve);
		
		if (PlayerFight.CurrentGun && PlayerFight.CurrentGun.activeInHierarchy)
		PlayerFight.CurrentGun.SetActive(false);
		
		// One-time reward: heals the player's HUD health by 0.035 unless the player is dead,
		// scores, counts the kill and schedules ReallyDeath.
		if (GiveLife) {
			if (!GlobalStatics.PlayerDeath) PlayerComp.MyGUI.HealthValue += 0.035f;
			PlayerSearch.LostNowPlayer( this );
			GiveScoreEnemy();
			GUIGet.DefeatedEnemies += 1;
			RestartSomeVars();
			StartCoroutine(ReallyDeath());
			GiveLife = false;
		}
	}
	
	/// <summary>
	/// Vector3.Angle is measured from the view axis, so with a 60° field of view anything within
	/// 60° of it counts as seen. Near entities are activated, far ones deactivated; in between only
	/// ObjTo's visibility follows the view.
	/// </summary>
	public virtual void Performance (GameObject ObjTo) {
		var forward = Camera.main.transform.TransformDirection (Vector3.forward);
		var dir		= transform.position - Camera.main.transform.position;
		var angle	= Vector3.Angle(dir, forward);
		var dist	= Vector3.Distance(Camera.main.transform.position, transform.position);
		if (angle <= Camera.main.fieldOfView) IfSeeMe = true; else IfSeeMe = false;
		if (IfUsePerformance) {
			if (dist < MinDistShow) {
				WorkWithMe = true;
				ActiveSomeThing(true);
				if (angle <= Camera.main.fieldOfView) {
					if (!PlayerHealth.IDeath) ObjTo.SetActive(true);
				}else
					ObjTo.SetActive(false);
			} else if (dist > MaxDistShow) {
				WorkWithMe = false;
				ActiveSomeThing(false);
				if (!PlayerHealth.IDeath) ObjTo.SetActive(false);
			} else {
				if (angle <= Camera.main.fieldOfView) {
					if (!PlayerHealth.IDeath) ObjTo.SetActive(true);
				}else
					if (!PlayerHealth.IDeath) ObjTo.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Toggles shadow, agent, obstacle avoidance and off-mesh link together, only on a change of
	/// state.
	/// </summary>
	public virtual void ActiveSomeThing (bool Active) {
		if (Active) {
			if (ShowActivePerformance) {
				PlayerShadow.Shadow.gameObject.SetActive(true);
				NavAgent.enabled = true;
				NavAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
				NavAgent.ActivateCurrentOffMeshLink(true);
				ShowActivePerformance = false;
			}
		} else {
			if (!ShowActivePerformance) {
				PlayerShadow.Shadow.gameObject.SetActive(false);
				NavAgent.enabled = false;
				NavAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
				NavAgent.ActivateCurrentOffMeshLink(false);
				ShowActivePerformance = true;
			}
		}
	}
}
