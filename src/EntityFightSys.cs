/*
 * Drives an enemy's close-range and ranged combat against a PlayerCharacter, using the EntityMove
 * on the same object for distance, navigation, animation and health. Attack is the entry point.
 * From the distance to the player it decides whether to follow, back off or attack, and refreshes
 * CanAttackHim on a timer. It then hands off by IAm: Normal and Boss go to AttackHim, Armed to
 * ShootHim and Fire to FireHim. AttackHim plays a clip picked by CheckFightstates and deals damage
 * at the clip times listed in MakeParticle. ShootHim and FireHim share a ShootTimer cycle of
 * firing and waiting, and they reuse bullets collected in Start, so Start must run before Attack.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class EntityFightSys : MonoBehaviour {
	
	public EntityType IAm;
	
	/// <summary>
	/// Cached in Start from the same GameObject; almost every method reads its PlayerSearch,
	/// NavAgent, PlayerAnimate or PlayerHealth.
	/// </summary>
	private EntityMove Target;
	
	/// <summary>
	/// Attack sets IsAttack only when MinDistToMe &lt;= distance &lt; MinDistAttack, so MinDistToMe
	/// must be below MinDistAttack; with 1.0 and 2.0 the band is 1.0 to 2.0 units.
	/// </summary>
	public float MinDistAttack = 2.0f;
	public float MinDistToMe = 2.0f;
	/// <summary>
	/// Seconds between refreshes of CanAttackHim in Attack.
	/// </summary>
	public float TimeChangeAttack = 5.0f;
	
	/// <summary>
	/// ShootTimer is re-armed to ShootTime + ShootWait and counts down, firing while below
	/// ShootTime; with 3 and 3, 3 s in FightPose are followed by 3 s of shooting.
	/// </summary>
	public float ShootTime = 3.0f;
	public float ShootWait = 3.0f;
	
	private float ShootTimer;
	
	public GameObject CurrentGun;
	
	/// <summary>
	/// AttackHim treats string.Empty as no clip chosen yet and calls CheckFightstates instead of
	/// playing.
	/// </summary>
	[HideInInspector] public string CurrentAttackAnim;
	
	/// <summary>
	/// Time of the last CanAttackHim refresh; AttackHim also sets it when a clip ends, so the next
	/// refresh waits a full TimeChangeAttack.
	/// </summary>
	private float TimeChangeAttackState;
	private float TimeWaitChangeAttackState;
	
	/// <summary>
	/// Ascending clip times, in seconds, at which hits land, indexed by ParticleNum.
	/// </summary>
	private float[] MakeParticle;
	
	/// <summary>
	/// When true, AttackHim always copies the clip time to the player; when false, only while the
	/// player's IsHitMe is false.
	/// </summary>
	private bool PasteTime;
	
	[HideInInspector] public bool CanAttackHim;
	[HideInInspector] public bool IsAttack;
	[HideInInspector] public bool GoBack;
	
	public bool AttackIfPlayerDown = true;

	public ParticleSystem HitParticle;
	public GameObject HitPos;
	public P_OnceSounds HitImpactSound;
	
	public Light LightShoot;
	
	public Transform ChargerPrefab;
	public Transform ChargerStart;
	public P_OnceSounds ChargerSound;
	
	public GameObject IniShoot;
	public float HitForce;
	
	private GameObject[] Bullets;
	
	[HideInInspector] public bool IAmTheBoss;
	
	public EntityBossFightSys[] BossAttackSys;
	
	/// <summary>
	/// BossAttackSys index, only ever increased; BossAttackIndex indexes PFight and
	/// ApplyBossAttackIndex copies it each time CheckFightstates runs.
	/// </summary>
	public int CheckBossAttackIndex;
	public int BossAttackIndex;
	public int TempBossAttackIndex;
	public int ApplyBossAttackIndex;
	/// <summary>
	/// Number of MakeParticle entries already landed in the current clip.
	/// </summary>
	public int ParticleNum;
	
	/// <summary>
	/// AttackPlayerDown stays true after a downed-player attack until the first call with the
	/// player up, when AttackHim picks a fresh clip.
	/// </summary>
	private bool IfPlayerDown,AttackPlayerDown;
	
	private bool ImShooting;
	
	/// <summary>
	/// Bullets fired since the last reload.
	/// </summary>
	private int BulletShoot;
	
	private bool Reload;
	
	private bool ChargerOut;
	
	/// <summary>
	/// Starting at -1 lets the first shot's rate check pass.
	/// </summary>
	private float LastShootTime = -1;
	
	/// <summary>
	/// Shots per second; 7 gives 1/7 ≈ 0.143 s between shots.
	/// </summary>
	public float ShootFrec = 7;
	/// <summary>
	/// ShootHim reloads once BulletShoot exceeds this, so after 21 shots with 20.
	/// </summary>
	public int NumOfBullets = 20;
	
	private float minIntensity = 0.2f, maxIntensity = 1.5f, random;

	public virtual void Start(){
		// Later calls read Target freely, so an EntityMove must be on this object.
		Target = (EntityMove)GetComponent(typeof(EntityMove));
		
		// Parenting the hit particle to HitPos makes it follow HitPos.
		HitParticle.transform.parent = HitPos.transform;
		
		switch(IAm){
		case EntityType.Armed:
			HitPos.SetActive(false);
			LightShoot.enabled = false;
			// FindGameObjectsWithTag returns only active objects, so pooled bullets must be active
			// when Start runs; ShootHim and FireHim then reuse whichever are inactive.
			Bullets = GameObject.FindGameObjectsWithTag("Bullet");
			break;
		case EntityType.Fire:
			HitPos.transform.particleSystem.enableEmission = false;
			Bullets = GameObject.FindGameObjectsWithTag("FireBall");
			LightShoot.enabled = false;
			break;
		case EntityType.Boss:
			IAmTheBoss = true;
			break;
		}
	}
	
	public virtual void MakeHurt(PlayerCharacter To, float ForceTo){
		// Damage is scaled by frame time; HitForce 30 at a 0.02 s frame removes 0.6 health.
		To.MyGUI.HealthValue -= ForceTo * Time.deltaTime;
	}
	
	public virtual void Attack(PlayerCharacter To){
		
		// A dead player makes the entity retreat, and no distance checks run.
		if(GlobalStatics.PlayerDeath){
			GoBack = true;
			IsAttack = false;
		}
		else if(Target.PlayerSearch.DistancePlayer <= Target.NavAgent.stoppingDistance + 1){
			// Within stoppingDistance + 1 (3 units for a stopping distance of 2) the entity stops
			// following.
			Target.PlayerFollow = false;
            if (Target.PlayerSearch.DistancePlayer < MinDistAttack){
                if (Target.PlayerSearch.DistancePlayer < MinDistToMe)
                {
                    GoBack = true;
                    IsAttack = false;
                }
                else
                {
					if(CanAttackHim) IsAttack = true; else IsAttack = false;
					GoBack = false;
                }
            }
            else IsAttack = false;
			
		}
		else {
			if(!(Target.PlayerSearch.DistancePlayer*2 < Target.NavAgent.stoppingDistance)){
				Target.PlayerFollow = true;
				IsAttack = false;
			}
			else {
				if(!IsAttack) Target.PlayerFollow = true;
			}


			// Out of range, Armed and Fire always follow and switch off their muzzle effects.
			switch(IAm){
					case EntityType.Armed:
						Target.PlayerFollow = true;
						IsAttack = false;
						HitPos.SetActive(false);
						break;
					case EntityType.Fire:
						Target.PlayerFollow = true;
						IsAttack = false;
						HitPos.transform.particleSystem.enableEmission = false;
						break;
			}
			
		}
		
		// Each refresh allows attacking unless AttackIfPlayerDown is false and the player is down;
		// AttackHim clears CanAttackHim when a clip ends, so the next attack waits for a refresh.
		if(Time.time > TimeChangeAttackState + TimeChangeAttack){
			if(AttackIfPlayerDown) CanAttackHim = true;
			else if(!To.IDown) CanAttackHim = true;
			else CanAttackHim = false;
			
			if(GlobalStatics.IsBGMOn) HitImpactSound.AIsPlay = false;
			
			TimeChangeAttackState = Time.time;
		}

		// Shuts off flash and flame while not attacking or while this entity is hurt.
		switch(IAm){
			case EntityType.Armed:
				if( (!IsAttack || !CanAttackHim) || Target.PlayerAnimate.PlayerHurt ){
					HitPos.SetActive(false);
					LightShoot.enabled = false;
				}
				break;
			case EntityType.Fire:
				if( (!IsAttack || !CanAttackHim) || Target.PlayerAnimate.SimpleHurt || Target.PlayerAnimate.PlayerHurt ){
					HitPos.transform.particleSystem.enableEmission = false;
					if(GlobalStatics.IsBGMOn) HitImpactSound.ASource.Pause();
					LightShoot.enabled = false;
				}
				break;
		}
		
		// Attacks only while the player is seen and this entity is not tired; a boss then advances
		// its attack choice.
		if(IsAttack && !GlobalStatics.PlayerDeath && Target.PlayerSearch.SeeEnemy && !Target.PlayerHealth.EntityTired){
			switch(IAm){
				case EntityType.Normal:
				case EntityType.Boss:
					AttackHim(To);
					break;
				case EntityType.Armed:
					ShootHim(To);
					
					if( Target.PlayerAnimate.SimpleHurt || Target.PlayerAnimate.PlayerHurt ){
						HitPos.SetActive(false);
						LightShoot.enabled = false;
					}
					break;
				case EntityType.Fire:
					FireHim(To);
					
					if( Target.PlayerAnimate.SimpleHurt || Target.PlayerAnimate.PlayerHurt ){
						HitPos.transform.particleSystem.enableEmission = false;
						if(GlobalStatics.IsBGMOn) HitImpactSound.ASource.Pause();
						LightShoot.enabled = false;
					}
					break;
			}
			
			if(IAmTheBoss) CheckBossAttack();
			
		}
		else ParticleNum = 0;
		
	}
	
	/// <summary>
	/// Boss thresholds are checked in array order, from high to low. While the boss's life is above
	/// the current entry's Ent_ByLife that entry's sequence is used; once it falls to it, the index
	/// advances by one per call, so the last entry needs a threshold below any life the boss fights at.
	/// </summary>
	public virtual void CheckBossAttack(){
		if(Target.PlayerHealth.Life > BossAttackSys[CheckBossAttackIndex].Ent_ByLife){
			TempBossAttackIndex = BossAttackSys[CheckBossAttackIndex].Ent_CurrentSecuence;
			// Check's result is the PFight index CheckFightstates uses for the boss.
			BossAttackIndex = BossAttackSys[CheckBossAttackIndex].Check();
		}
		else CheckBossAttackIndex += 1;
	}
	
	public virtual void CheckFightstates(PlayerCharacter To){
		EntityFightAnims[] Attacks = Target.PlayerAnimate.PFight;
		
		// The boss branch and the downed branch leave PasteTime unchanged.
		ApplyBossAttackIndex = BossAttackIndex;
		
		if(IAmTheBoss){
			EntityFightAnims Fight = Attacks[BossAttackIndex];
			
			CurrentAttackAnim = Fight.Ent_AnimName;
			MakeParticle = Fight.Ent_MakeParticle;
			PasteTime = Fight.Ent_PasteMyTime;
		}
		else if(To.IDown){
			CurrentAttackAnim = "FightDown";
			
			MakeParticle = new float[]{
				0.1f, 0.1f
			};
		}
		else {
			
			// The integer overload excludes the upper bound; with 3 attacks it picks 0, 1 or 2.
			EntityFightAnims Fight = Attacks[ Random.Range(0, Attacks.Length) ];
			
			CurrentAttackAnim = Fight.Ent_AnimName;
			MakeParticle = Fight.Ent_MakeParticle;
			To.CopyHitCurrentAnimTime = Fight.Ent_PasteMyTime;
			PasteTime = Fight.Ent_PasteMyTime;
			
		}
	}
	
	public virtual void AttackHim(PlayerCharacter To){
		
		EntityAnimSys PlayerAnim = Target.PlayerAnimate;
		
		// A downed player overrides the clip on every call while AttackIfPlayerDown is set.
		if(AttackIfPlayerDown){
			if(To.IDown){
				CurrentAttackAnim = "FightDown";
				// A downed player gets the "FightDown" clip with two hits at the same 0.1 s mark.
				MakeParticle = new float[]{0.1f, 0.1f};
				IfPlayerDown = true;
				AttackPlayerDown = true;
			}
			else IfPlayerDown = false;
		}
		
		if(!IfPlayerDown && AttackPlayerDown)
		{
			CheckFightstates(To);
			AttackPlayerDown = false;
		}
		
		
		// A new clip is chosen here but starts playing only on the next call.
		if(CurrentAttackAnim == string.Empty) CheckFightstates(To);
		else PlayerAnim.AnimState(CurrentAttackAnim);
		
		// Passes the player the current clip time and the clip name prefixed with "E_".
		if(PasteTime){
					To.CopyHitCurrentAnimTime = true;
					To.TempCurrentAnimTime = PlayerAnim.Anim[CurrentAttackAnim].time;
					To.TempCurrentAnim = "E_" + CurrentAttackAnim;
		}
		else {
			To.CopyHitCurrentAnimTime = false;
			if(!To.IsHitMe){
				To.TempCurrentAnimTime = PlayerAnim.Anim[CurrentAttackAnim].time;
				To.TempCurrentAnim = "E_" + CurrentAttackAnim;
			}
		}
		
		// A hit lands only while the clip time is inside a 0.08 s window after the next entry of
		// MakeParticle. With entries {0.3, 0.7}, one hit lands in 0.30–0.38 s and one in 0.70–0.78 s
		// of the clip.
		if(ParticleNum < MakeParticle.Length && PlayerAnim.Anim[CurrentAttackAnim].time >= MakeParticle[ParticleNum]){
			if(PlayerAnim.Anim[CurrentAttackAnim].time <= MakeParticle[ParticleNum] + 0.08f){

				HitParticle.Play();
				MakeHurt(To, HitForce);
				if(GlobalStatics.IsBGMOn) HitImpactSound.PlaySound();
				Target.WillPunchPlayer = true;

				// Each entry lands once; the count goes back to 0 when the clip ends.
				++ParticleNum;

			}
			else {
				if(GlobalStatics.IsBGMOn) HitImpactSound.AIsPlay = false;
				Target.WillPunchPlayer = false;
			}
		}
		else {
			if(GlobalStatics.IsBGMOn) HitImpactSound.AIsPlay = false;
			Target.WillPunchPlayer = false;
		}
		
		// At the end of the clip (time >= length) the next clip is picked, the hit count resets,
		// and attacking stops until CanAttackHim is refreshed.
		if(!(PlayerAnim.Anim[CurrentAttackAnim].time < PlayerAnim.Anim[CurrentAttackAnim].length)){
			CheckFightstates(To);
			IsAttack = false;
			CanAttackHim = false;
			Target.WillPunchPlayer = false;
			ParticleNum = 0;
			TimeChangeAttackState = Time.time;
			
			
		}
		
	}
	
	public virtual void ShootHim(PlayerCharacter To){
		
		EntityAnimSys PlayerAnim = Target.PlayerAnimate;
		// Spread in degrees: each shot gets a random pitch and yaw in [-2, 2].
		float Apam = 2;
		
		Transform Charger = null;
		
		if(ShootTimer > 0) ShootTimer -= Time.deltaTime;
		
		// Clamping to exactly 0 lets the final line re-arm the timer.
		if(ShootTimer < 0) ShootTimer = 0;
		
		if(ShootTimer < ShootTime && !Reload){
			PlayerAnim.AnimState("Shoot");
			
			ImShooting = true;
			
			// The int overload gives 0 to 5; Perlin noise at that x and the current time scales
			// the light between 0.2 and 1.5, so noise 0.5 gives 0.85.
			random = Random.Range(0, 6);
			
            float noise = Mathf.PerlinNoise(random, Time.time);
			
            LightShoot.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
			
             if(Time.time > LastShootTime + (1/ShootFrec))
             {
			
				Quaternion Rotacion = Quaternion.Euler(Random.Range(-Apam, Apam),Random.Range(-Apam, Apam), 0);
				
				LightShoot.enabled = true;
				
				 // The first inactive bullet is moved to IniShoot and fired; if every bullet is
				 // active, nothing fires, but LastShootTime still moves on.
				 for(int I = 0; I < Bullets.Length; I++)
				
				if(! Bullets[I].activeInHierarchy){
					
					HitPos.SetActive(true);
								Bullets[I].transform.position = IniShoot.transform.position;
								Bullets[I].transform.rotation = IniShoot.transform.rotation * Rotacion;
								Bullets[I].SetActive(true);
								
					if(GlobalStatics.IsBGMOn) HitImpactSound.PlaySound();
								
					BulletShoot += 1;
					
					
							break;
				}
				
				LastShootTime = Time.time;
			}
			else {
					// Between shots the flash and impact sound are turned off.
					HitPos.SetActive(false);
					LightShoot.enabled = false;
					if(GlobalStatics.IsBGMOn) HitImpactSound.AIsPlay = false;
				}
				
				
			if(BulletShoot > NumOfBullets){
				Reload = true;
				ChargerOut = true;
			}
				
		}
		else {
			HitPos.SetActive(false);
			LightShoot.enabled = false;
			if(Reload){
				PlayerAnim.AnimState("Charging");
				PlayerAnim.Anim["Charging"].wrapMode = WrapMode.ClampForever;
				if(GlobalStatics.IsBGMOn) ChargerSound.PlaySound();
				
				
					// ChargerOut limits the drop to once per reload, 0.36 s into "Charging"; it
					// moves the ChargerPrefab transform itself to ChargerStart, detaches it and
					// shows it.
					if(ChargerOut)
					if(PlayerAnim.Anim["Charging"].time > 0.36f){
						Charger = ChargerPrefab;
						
						((FadeAndHide)Charger.GetComponent(typeof(FadeAndHide))).Life = 5;
						((FadeAndHide)Charger.GetComponent(typeof(FadeAndHide))).MyParent = this.transform;
						Charger.position = ChargerStart.position;
						Charger.rotation = ChargerStart.rotation;
						Charger.parent = null;
						
						Charger.gameObject.SetActive(true);
						
						ChargerOut = false;
					}
				
				// Reload ends 0.1 s before the clip length, which resets the count and allows the
				// next drop.
				if(PlayerAnim.Anim["Charging"].time > PlayerAnim.Anim["Charging"].length - 0.1f){
					Reload = false;
					if(GlobalStatics.IsBGMOn) ChargerSound.AIsPlay = false;
					BulletShoot = 0;
					ChargerOut = true;
				}
			}
			else {
				PlayerAnim.AnimState("FightPose");
		
				HitPos.SetActive(false);
				LightShoot.enabled = false;
				
				ImShooting = false;
			}
			
		}
		
		// Re-arms the cycle once the countdown reaches zero.
		if(ShootTimer == 0) ShootTimer = ShootTime + ShootWait;
		
	}

	public virtual void FireHim(PlayerCharacter To){
		
		EntityAnimSys PlayerAnim = Target.PlayerAnimate;
		float Apam = 2;
		
		Transform Charger = null;
		
		if(ShootTimer > 0) ShootTimer -= Time.deltaTime;
		
		if(ShootTimer < 0) ShootTimer = 0;
		
		if(ShootTimer < ShootTime && !Reload){
			PlayerAnim.AnimState("Shoot");
			
			ImShooting = true;
			
			// Float overload: a random Perlin x in [0, 65535], used as in ShootHim.
			random = Random.Range(0f, 65535f);
			
            float noise = Mathf.PerlinNoise(random, Time.time);
			
            LightShoot.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
			
			// Starts the impact clip only when it is not already playing, so each call does not
			// restart it.
			if(GlobalStatics.IsBGMOn){
				HitImpactSound.ASource.clip = HitImpactSound.AClip;
				if(!HitImpactSound.ASource.isPlaying) HitImpactSound.ASource.Play();
			}
			
			// Unlike ShootHim, flame emission and light stay on for the whole firing phase, and no
			// reload happens.
			HitPos.transform.particleSystem.enableEmission = true;
			
			LightShoot.enabled = true;
			
			if(Time.time > LastShootTime + (1/ShootFrec))
			{
			
				Quaternion Rotacion = Quaternion.Euler(Random.Range(-Apam, Apam),Random.Range(-Apam, Apam), 0);
				
				 // Same pool reuse as ShootHim, without toggling HitPos or sound per shot.
				 for(int I = 0; I < Bullets.Length; I++)
				
				if(! Bullets[I].activeInHierarchy){
					
					Bullets[I].transform.position = IniShoot.transform.position;
					Bullets[I].transform.rotation = IniShoot.transform.rotation * Rotacion;
					Bullets[I].SetActive(true);

					BulletShoot += 1;
					
					break;
					
				}
				
				LastShootTime = Time.time;
			}
			
		}
		else {
			
			HitPos.transform.particleSystem.enableEmission = false;
			LightShoot.enabled = false;
			if(GlobalStatics.IsBGMOn) HitImpactSound.ASource.Pause();
			
			PlayerAnim.AnimState("FightPose");
			
			HitPos.transform.particleSystem.enableEmission = false;
			LightShoot.enabled = false;
			
			ImShooting = false;
			
		}
		
		// Re-arms the cycle once the countdown reaches zero.
		if(ShootTimer == 0) ShootTimer = ShootTime + ShootWait;
		
	}
}
