/*
 * Registers this entity's animation clips at start and drives its hit, guard, knock-back and
 * stand-up reactions through a set of shared flags. HurtAnim matches the player's current attack
 * animation against PHit, or chooses the guard, and starts HitMe, which sets SimpleHurt or
 * PlayerHurt once the clip passes the hurt point. PlayerHurtGet, PlayerGunHurtGet and
 * PlayerSimpleHurtGet each advance one step per call: they play TypeAnimTo, push the agent back
 * while the clip time is under FlyTime, then play StandUp and clear the flags. AddHitMeByGun fills
 * the same fields for gun hits. Anim is assigned only in AnimClipAdd.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EntityAnimSys : MonoBehaviour
{
	public Animation MyAnimSkin;
	public Renderer MyRenderSkin;
	public ParticleSystem ImpactOnFloor;
	public P_SelfSounds ImpactOnFloorSound;
	
	[HideInInspector]
	public Animation Anim;
	
	//Entity Animations
	//Pasivas
	public EntityAnims PIdle;
	public EntityAnims PRun;
	public EntityAnims PWalk;
	//Agresivas
	public EntityAnims PPoseFight;
	public EntityAnims PStandUp;
	public EntityAnims PGuard;
	public EntityFightAnims[] PFight;
	public EntityAnims PFightDown;
	public EntityAnims PTired;
	
	public EntityHitAnims[] PHit;
	
	private EntityMove EntityCompMain;
	private EntityHealth EntityComp;
	private EntityFightSys EntityCompF;
	
	public bool Guard = false;
	[HideInInspector]
	public bool ImGuard = false;
	
	/// <summary>
	/// The GuardIntervatTime countdown is split by these two values: the entity guards only while
	/// the countdown lies strictly between GuardTime and GuardTime + GuardWait.
	/// </summary>
	private float GuardTime = 0.5f;
	private float GuardIntervatTime = 1;
	public float GuardWait = 1;
	
	public bool PlayerHurt = false;
	public bool PlayerGunHurt = false;
	public bool SimpleHurt = false;
	public bool WillFallDown = false;
	[HideInInspector]
	public string TypeAnimTo;
	[HideInInspector]
	public float FlyTime;
	[HideInInspector]
	public bool IWillStandUp = false;
	
	public virtual void Start()
	{
		EntityCompMain = GetComponent(typeof(EntityMove)) as EntityMove;
		EntityComp = GetComponent(typeof(EntityHealth)) as EntityHealth;
		EntityCompF = GetComponent(typeof(EntityFightSys)) as EntityFightSys;
		
		// Without MyAnimSkin, AnimClipAdd is skipped and Anim stays unassigned.
		if(!MyAnimSkin)
			Debug.LogError("No ha definido animaciones para esta Entidad.");
		else
			AnimClipAdd();
		
		// A guarding entity starts with a full countdown, so its early hits fall inside the guard
		// window.
		if(Guard)
		{
			ImGuard = true;
			GuardIntervatTime = GuardTime + GuardWait;
		}
		
		
	}
	
	public virtual void AnimState (string State)
	{
		Anim.CrossFade(State,0.1f);
	}
	
	public virtual void HurtAnim (PlayerCharacter Comp)
	{
		// A boss always guards until EntityTired is set. After that it takes hits the same way a
		// normal entity does, and ImGuard is cleared.
		if(EntityCompF.IAmTheBoss)
		{
			if(EntityComp.EntityTired)
			{
				foreach(var PHitM in PHit)
				{
					// An entry matches if the player's animation equals any of its three names.
					// Every matching entry starts its own HitMe, and the last match decides
					// TypeAnimTo and FlyTime.
					if(Comp.CurrentAnimPlayer == PHitM.Ent_AnimName || Comp.CurrentAnimPlayer == PHitM.Ent_AnimNameB || Comp.CurrentAnimPlayer == PHitM.Ent_AnimNameC)
					{
						// The hit counts only while the player's attack clip is earlier than the
						// entry's hurt point plus 0.1 seconds.
						if(Comp.TempAnimationFight < PHitM.Ent_AnimEndHurt+0.1f)
						{
							WillFallDown = PHitM.Ent_WillFallDown;
							StartCoroutine(HitMe(Comp,PHitM.Ent_AnimName,PHitM.Ent_AnimEndHurt));
							TypeAnimTo = PHitM.Ent_AnimName;
							// For example, an Ent_AnimEndHurt of 0.4 plus an Ent_AnimFlyAwayDist
							// of 0.3 gives 0.7, so the backward push lasts until the hit clip
							// reaches 0.7 seconds.
							FlyTime = PHitM.Ent_AnimEndHurt+PHitM.Ent_AnimFlyAwayDist;
							EntityComp.TimeToRecoverOutOfCam = Time.time;
						}
					}	
				}
				
				ImGuard = false;
			}
			else
			{
				ImGuard = true;
				// A guarded hit clears every hurt flag, so it never enters the fall or stand-up
				// flow.
				StartCoroutine(HitMe(Comp,"Guard",GuardTime + GuardWait));
				TypeAnimTo = "Guard";
				PlayerHurt = false;
				SimpleHurt = false;
				EntityComp.IOnFloor = false;
				WillFallDown = false;
				IWillStandUp = false;
			}	
		}else
		{
			// An active ultra combo skips the guard cycle.
			if(Guard && !Comp.UltraComboActive)
			{
				
				// The countdown drops by half the frame time on each call. A deltaTime of 0.02
				// takes off 0.01.
				if(GuardIntervatTime > 0)
					GuardIntervatTime -= Time.deltaTime/2;
				
				if(GuardIntervatTime < 0)
					GuardIntervatTime = 0;
				
				// With the defaults of 0.5 and 1, the guard window is the open range from 0.5 to
				// 1.5. Below 0.5 the entity can be hit until the countdown reaches zero.
				if(GuardIntervatTime > GuardTime && GuardIntervatTime < GuardTime + GuardWait){
					ImGuard = true;
				}else{
					ImGuard = false;
				}
				
				// Reaching zero refills the countdown and restarts the cycle.
				if(GuardIntervatTime == 0)
					GuardIntervatTime = GuardTime + GuardWait;
			}else{
				ImGuard = false;
			}
			
			
			if(!ImGuard)
			{
				foreach(var PHitM in PHit)
				{
					if(Comp.CurrentAnimPlayer == PHitM.Ent_AnimName || Comp.CurrentAnimPlayer == PHitM.Ent_AnimNameB || Comp.CurrentAnimPlayer == PHitM.Ent_AnimNameC)
					{
						
						if(Comp.TempAnimationFight < PHitM.Ent_AnimEndHurt+0.1f)
						{
							WillFallDown = PHitM.Ent_WillFallDown;
							StartCoroutine(HitMe(Comp,PHitM.Ent_AnimName,PHitM.Ent_AnimEndHurt));
							TypeAnimTo = PHitM.Ent_AnimName;
							FlyTime = PHitM.Ent_AnimEndHurt+PHitM.Ent_AnimFlyAwayDist;
							EntityComp.TimeToRecoverOutOfCam = Time.time;
						}
					}	
				}
			}else
			{
				StartCoroutine(HitMe(Comp,"Guard",GuardTime + GuardWait));
				TypeAnimTo = "Guard";
				PlayerHurt = false;
				SimpleHurt = false;
				EntityComp.IOnFloor = false;
				WillFallDown = false;
				IWillStandUp = false;
			}
		}
		
	}
	
	public virtual System.Collections.IEnumerator HitMe (PlayerCharacter Comp,string AnimGet,float TimeTo) {
		AnimState(AnimGet);
		// The hit clip jumps to the player's attack time so the two animations stay in step. Guard
		// plays from its own current time.
		if(AnimGet != "Guard")
			Anim[AnimGet].time = Comp.TempAnimationFight;
		
		// This check runs once, right after the clip time is set, not every frame.
		if(Anim[AnimGet].time >= TimeTo){
			
			ImGuard = false;
			// A light hit only sets SimpleHurt. A fall sets PlayerHurt and waits 0.6 seconds
			// before the floor particles and sound play.
			if(!WillFallDown){
				
				SimpleHurt = true;
				
			}else{
				PlayerHurt = true;
				yield return new WaitForSeconds(0.6f);

				ImpactOnFloor.Play(true);
				ImpactOnFloorSound.PlaySound(audio);	
			}
			
			if(EntityComp.Life <= 0)
				EntityComp.IDeath = true;
			
		}
		
	}
	
	public virtual void PlayerHurtGet (NavMeshAgent Nav)
	{
		// A hit that ends on the floor keeps PlayerHurt set so the fall flow can continue.
		if(!WillFallDown)
			PlayerHurt = false;
		
		SimpleHurt = false;
		
		EntityComp.IOnFloor = true;
		
		// If IfSeeMe is false and the entity is still alive, all hurt state is cleared at once and
		// the reaction is skipped.
		if(!EntityCompMain.IfSeeMe && EntityComp.Life > 0)
		{
			PlayerHurt = false;
			PlayerGunHurt = false;
			SimpleHurt = false;
			EntityComp.IOnFloor = false;
			WillFallDown = false;
			IWillStandUp = false;
		}
		
		if(!IWillStandUp)
		{
			AnimState(TypeAnimTo);
			if(EntityCompMain.IfSeeMe)
			{
				
				// NavMeshAgent.Move pushes the entity backward at 30 units per second while the
				// clip is before FlyTime.
				if(Anim[TypeAnimTo].time < FlyTime)
				{
					Vector3 backward = transform.TransformDirection(-Vector3.forward);
					Nav.Move (backward * 30 * Time.deltaTime);
					
				}
				// Hit clips use ClampForever, so their time keeps growing past length and this
				// test can become true.
				if(Anim[TypeAnimTo].time >= Anim[TypeAnimTo].length)
				{
					IWillStandUp = true;
					
					if(EntityComp.Life <= 0)
						EntityComp.IDeath = true;
				}
			}
			if(EntityComp.Life <= 0)
			{
				// A dead entity gets IDeath 0.2 seconds before the hit clip ends, whether or not
				// IfSeeMe is set.
				if(Anim[TypeAnimTo].time >= Anim[TypeAnimTo].length-0.2f)
					EntityComp.IDeath = true;
			}
		}else{
			if(EntityComp.Life > 0)
			{
				AnimState("StandUp");
				// StandUp is also ClampForever, so its time reaches length and the flags then
				// reset.
				if(Anim["StandUp"].time >= Anim["StandUp"].length)
				{
					PlayerHurt = false;
					PlayerGunHurt = false;
					SimpleHurt = false;
					EntityComp.IOnFloor = false;
					WillFallDown = false;
					IWillStandUp = false;
				}	
			}else
				EntityComp.IDeath = true;	
		}
	}
	
	public virtual void AddHitMeByGun (EntityHitAnimsByGun PHitByGun)
	{
		EntityComp.TimeToRecoverOutOfCam = Time.time;
		TypeAnimTo = PHitByGun.Ent_AnimName;
		WillFallDown = PHitByGun.Ent_WillFallDown;
		FlyTime = PHitByGun.Ent_AnimEndHurt+PHitByGun.Ent_AnimFlyAwayDist;
		PlayerGunHurt = true;
	}
	
	public virtual void PlayerGunHurtGet (NavMeshAgent Nav)
	{
		
		// A gun hit stops the agent. Both branches that finish the hit restore its speed from
		// TempSpeed.
		Nav.speed = 0;
		SimpleHurt = false;
		
		EntityComp.IOnFloor = true;
		
		if(!IWillStandUp)
		{
			AnimState(TypeAnimTo);
			if(Anim[TypeAnimTo].time < FlyTime)
			{
				Vector3 backward = transform.TransformDirection(-Vector3.forward);
				
				// Unlike PlayerHurtGet, the hit clip still plays when IfSeeMe is false. Only the
				// push is skipped.
				if(EntityCompMain.IfSeeMe)
					Nav.Move (backward * 30 * Time.deltaTime);
				
			}
			if(Anim[TypeAnimTo].time >= Anim[TypeAnimTo].length)
			{
				IWillStandUp = true;
				
				if(EntityComp.Life <= 0)
					EntityComp.IDeath = true;
			}
		}else{
			if(EntityComp.Life <= 0)
			{
				EntityComp.IDeath = true;
			}else if(WillFallDown)
			{
				AnimState("StandUp");
				if(Anim["StandUp"].time >= Anim["StandUp"].length)
				{
					PlayerHurt = false;
					SimpleHurt = false;
					PlayerGunHurt = false;
					EntityComp.IOnFloor = false;
					WillFallDown = false;
					IWillStandUp = false;
					
					Nav.speed = EntityCompMain.TempSpeed;
				}	
			}else
			{
				PlayerHurt = false;
				SimpleHurt = false;
				PlayerGunHurt = false;
				EntityComp.IOnFloor = false;
				WillFallDown = false;
				IWillStandUp = false;
				
				Nav.speed = EntityCompMain.TempSpeed;
			}
		}
		
		
		
	}
	
	public virtual void PlayerSimpleHurtGet ()
	{
		AnimState(TypeAnimTo);
		// This only passes because hit clips are ClampForever and their time can exceed length by
		// 0.03.
		if(Anim[TypeAnimTo].time > Anim[TypeAnimTo].length+0.03f)
		{
			PlayerHurt = false;
			SimpleHurt = false;
			EntityComp.IOnFloor = false;
			
			if(EntityComp.Life <= 0)
				EntityComp.IDeath = true;
		}
		
	}
	
	//DEFINICIÓN DE CLIPS A USAR DE LA ANIMACION DEL MODELO ASIGNADO
	public virtual void AnimClipAdd()
	{
		
		Anim = MyAnimSkin.animation;
		
		// Looping is the default wrap mode. StandUp, the hit clips and, for some types, FightPose
		// override it below.
		Anim.wrapMode = WrapMode.Loop;
		
		//Pasivas
		
		Anim.AddClip(PIdle.Ent_AnimClip, "Idle");
		Anim["Idle"].speed = PIdle.Ent_AnimSpeed;
		
		Anim.AddClip(PRun.Ent_AnimClip, "Run");
		Anim["Run"].speed = PRun.Ent_AnimSpeed;
		
		Anim.AddClip(PWalk.Ent_AnimClip, "Walk");
		Anim["Walk"].speed = PWalk.Ent_AnimSpeed;
		
		Anim.AddClip(PFightDown.Ent_AnimClip, "FightDown");
		Anim["FightDown"].speed = PFightDown.Ent_AnimSpeed;
		
		
		//Agresivas
		
		Anim.AddClip(PPoseFight.Ent_AnimClip, "FightPose");
		Anim["FightPose"].speed = PPoseFight.Ent_AnimSpeed;
		// Armed and Fire entities hold the last frame of FightPose instead of looping it.
		if(EntityCompF.IAm == EntityType.Armed || EntityCompF.IAm == EntityType.Fire)
			Anim["FightPose"].wrapMode = WrapMode.ClampForever;
		
		// Only a Boss gets a Tired clip.
		if(EntityCompF.IAm == EntityType.Boss){
			Anim.AddClip(PTired.Ent_AnimClip, "Tired");
			Anim["Tired"].speed = PTired.Ent_AnimSpeed;
		}
		
		Anim.AddClip(PStandUp.Ent_AnimClip, "StandUp");
		Anim["StandUp"].speed = PStandUp.Ent_AnimSpeed;
		Anim["StandUp"].wrapMode = WrapMode.ClampForever;
		
		Anim.AddClip(PGuard.Ent_AnimClip, "Guard");
		Anim["Guard"].speed = PGuard.Ent_AnimSpeed;
		Anim["Guard"].wrapMode = WrapMode.Loop;
		
		// Each fight clip is registered under its own Ent_AnimName with that entry's speed.
		for (int i = 0; i < PFight.Length; i += 1) {
			
			string AnimTName = null;
			AnimTName = PFight[i].Ent_AnimName;
			Anim.AddClip(PFight[i].Ent_AnimClip, AnimTName);
			
			Anim[AnimTName].wrapMode = WrapMode.Loop;
			Anim[AnimTName].speed = PFight[i].Ent_AnimSpeed;
			
		}
		
		// Hit clips keep the default speed. ClampForever lets their time pass length, which the
		// hurt methods rely on.
		for (int x = 0; x < PHit.Length; x += 1) {
			
			string HAnimTName = null;
			HAnimTName = PHit[x].Ent_AnimName;
			Anim.AddClip(PHit[x].Ent_AnimClip, HAnimTName);
			
			Anim[HAnimTName].wrapMode = WrapMode.ClampForever;
			
		}
		
	}
}
