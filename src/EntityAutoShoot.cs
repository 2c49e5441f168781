/*
 * Fires pooled bullets at the Player-tagged target and draws an animated laser. Each Update asks
 * EntitySimpleCheckSys for the player's distance. Inside FeelDistance but beyond MinDistShoot, the
 * entity turns toward the target, calls ShootHim and stretches the laser to the PerFrameRaycast
 * hit. ShootHim alternates ShootTime seconds of fire with ShootWait seconds of pause, reactivating
 * the first inactive pooled bullet at this object's position. A coroutine slowly varies aniDir and
 * minWidth for the laser. Out of range, the laser hides and rotation snaps back to the rotation
 * recorded at Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(PerFrameRaycast))]
public class EntityAutoShoot : MonoBehaviour
{
	
	private Transform EnemyTarget;
	private PlayerCharacter PlayerComp;
	private EntitySimpleCheckSys PlayerSearch;
	
	public float ShootTime = 3.0f;
	public float ShootWait = 3.0f;
	private float ShootTimer;
	
	public P_OnceSounds HitImpactSound;
	
	private GameObject IniShoot;
	private GameObject[] Bullets;
	
	public float MinDistShoot;
	
	public float RootSpeed = 10.0f;
	
	//Laser
	
	public float scrollSpeed = 0.5f;
	public float pulseSpeed = 1.5f;
	public float noiseSize = 1.0f;
	public float maxWidth = 0.5f;
	public float minWidth = 0.2f;
	public GameObject pointer;
	private LineRenderer lRenderer;
	private float aniTime = 0;
	private float aniDir = 1.0f;
	private PerFrameRaycast raycast;
	private Quaternion LastRot;
	
	public bool IfRotForEnemy = true;
	
	public bool IfUserLaser = true;
	
	public bool IfUseParticle = false;
	
	public string BulletName = "Bullet";
	
	public ParticleSystem UseParticles;
	
	private bool ImShooting = false;
	private int BulletShoot;
	
	private bool ChargerOut = false;
	private float LastShootTime = -1;
	
	public float ShootFrec = 7;
	
	public float coneAngle = 2;
	public bool  IfUseRotate = true;
	
	
	
	
	public virtual void Start()
	{
		// If no target is set, the object tagged Player is used.
		if(!EnemyTarget)
			EnemyTarget = GameObject.FindWithTag("Player").transform;
		
		PlayerComp = EnemyTarget.GetComponent(typeof(PlayerCharacter)) as PlayerCharacter;
		PlayerSearch = GetComponent(typeof(EntitySimpleCheckSys)) as EntitySimpleCheckSys;
		PlayerSearch.EnemyTargetDir = PlayerComp.TargetDir.transform;
		
		// FindGameObjectsWithTag returns only active objects, so pooled bullets must be active at
		// Start to join the pool.
		Bullets = GameObject.FindGameObjectsWithTag(BulletName);
		IniShoot = this.gameObject;
		
		PlayerSearch = transform.GetComponent(typeof(EntitySimpleCheckSys)) as EntitySimpleCheckSys;
		
		//Laser
		
		lRenderer = this.gameObject.GetComponent(typeof(LineRenderer)) as LineRenderer;
		aniTime = 0;
		if(IfUserLaser)
			StartCoroutine(ChoseNewAnimationTargetCoroutine());
		raycast = GetComponent<PerFrameRaycast>();
		LastRot = transform.rotation;
		if(IfUseParticle)
			UseParticles.enableEmission = false;
			
	}
	
	public virtual void Update()
	{
		if(!GlobalStatics.PlayerDeath)
		{
			PlayerSearch.CheckPlayer(EnemyTarget.transform);
			
			// With a FeelDistance of 20 and a MinDistShoot of 5, firing happens past 5 and up to
			// 20 units.
			if(PlayerSearch.DistancePlayer <= PlayerSearch.FeelDistance && PlayerSearch.DistancePlayer > MinDistShoot)
			{
				if(IfRotForEnemy)
				{
					Vector3 targetDir = EnemyTarget.position - transform.position;
					Quaternion targetRotation = Quaternion.LookRotation(targetDir);
					// Slerp by deltaTime times RootSpeed turns the entity gradually instead of
					// snapping.
					transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * RootSpeed);
				}
				if(!GlobalStatics.OnPause)
				ShootHim();
				
				//Laser
				if(IfUserLaser)
				{
					lRenderer.enabled = true;
					// The laser texture and its _NoiseTex scroll in opposite directions at aniDir
					// times scrollSpeed.
					Vector2 offset = renderer.material.mainTextureOffset;
					offset.x = renderer.material.mainTextureOffset.x + Time.deltaTime * aniDir * scrollSpeed;
					renderer.material.mainTextureOffset = offset;
					renderer.material.SetTextureOffset("_NoiseTex",new Vector2(-Time.time * aniDir * scrollSpeed, 0.0f));
					
					// PingPong gives a value from 0 to 1. It is floored at minWidth and scaled by
					// maxWidth, so the defaults give widths from 0.1 to 0.5.
					float w = Mathf.PingPong(Time.time * pulseSpeed, 1.0f);
					w = Mathf.Max(minWidth, w);
					w = w * maxWidth;
					
					lRenderer.SetWidth(w, w);
					
					RaycastHit hitTemp = raycast.GetHitInfo();
					
					if (hitTemp.transform) {
						// The end point sits at the hit distance along forward. A texture scale of
						// 0.1 per unit keeps the tiling in proportion to the beam's length.
						lRenderer.SetPosition (1, hitTemp.distance * Vector3.forward);
						Vector2 scale = renderer.material.mainTextureScale;
						scale.x = 0.1f * hitTemp.distance;
						renderer.material.mainTextureScale = scale;
						renderer.material.SetTextureScale("_NoiseTex",new Vector2((0.1f * hitTemp.distance) * noiseSize, noiseSize));
						if (pointer)
						{
							pointer.renderer.enabled = true;
							// The pointer sits 1% of the way back from the hit point toward the
							// shooter and faces along the surface normal.
							pointer.transform.position = hitTemp.point + (transform.position - hitTemp.point) * 0.01f;
							pointer.transform.rotation = Quaternion.LookRotation(hitTemp.normal, transform.up);
						}
					}
					else {
						if (pointer)
							pointer.renderer.enabled = false;
						// With no hit, the beam is drawn 200 units long.
						float distance = 200.0f;
						lRenderer.SetPosition (1, distance * Vector3.forward);
						Vector2 scale = renderer.material.mainTextureScale;
						scale.x = 0.1f * distance;
						renderer.material.mainTextureScale = scale;
						renderer.material.SetTextureScale("_NoiseTex",new Vector2((0.1f * distance) * noiseSize, noiseSize));
					}
				}else
					lRenderer.enabled = false;
				
			}else
			{
				lRenderer.enabled = false;
				transform.rotation = LastRot;
			}
		}
					
	}
	
	//ShootHim
	public virtual void ShootHim( )
	{
		
		// ShootTimer starts at 0, so the first call fires and refills it to ShootTime + ShootWait.
		// With 3 and 3 it then stays silent until it drops below 3, then fires for 3 seconds.
		if(ShootTimer > 0)
			ShootTimer -= Time.deltaTime;
		
		if(ShootTimer < 0)
			ShootTimer = 0;
		
		Quaternion rnd = default(Quaternion);	//  random bullet direction
		
		if(ShootTimer < ShootTime){
			
			ImShooting = true;
			
			// At most one shot per 1/ShootFrec seconds. A ShootFrec of 7 gives about 0.14 seconds
			// between shots.
			if(Time.time > LastShootTime + 1 / ShootFrec)
			{
				if(IfUseRotate){
					rnd = Quaternion.Euler( Random.Range( -coneAngle, coneAngle ), Random.Range( -coneAngle, coneAngle ), 0 );	// pick random direction
				}
				// If every pooled bullet is active, nothing fires, but LastShootTime still
				// advances.
				for(int i = 0;i<Bullets.Length;i++)
					{
						if(!Bullets[i].activeInHierarchy){
							Bullets[i].transform.position = IniShoot.transform.position;
							if(IfUseRotate)
								Bullets[i].transform.rotation = IniShoot.transform.rotation * rnd;
							Bullets[i].SetActive(true);
							
							HitImpactSound.PlaySound();
							BulletShoot +=1;
							break;
						}
					}
				LastShootTime = Time.time;
			}else
				HitImpactSound.AIsPlay = false;
		}else{
			ImShooting = false;
		}
		
		if(IfUseParticle)
		{
			if(ImShooting)
				UseParticles.enableEmission = true;
			else
				UseParticles.enableEmission = false;
		}
		
		
		// Refilling at zero starts the next wait-then-fire cycle.
		if(ShootTimer == 0)
			ShootTimer = ShootTime + ShootWait;
		
	}

	//Laser SysEntities
	public virtual IEnumerator ChoseNewAnimationTargetCoroutine() {
	  while (true) {
	    // Each pass keeps 90% of aniDir and mixes in 10% of a random value from 0.5 to 1.5, so
	    // starting from 1 it stays in that range. minWidth blends the same way at 80/20 toward 0.1
	    // to 1.0.
	    aniDir = aniDir * 0.9f + Random.Range(0.5f, 1.5f) * 0.1f;
	    yield return null;
	    minWidth = minWidth * 0.8f + Random.Range(0.1f, 1.0f) * 0.2f;
	
	    // The wait is random, between 0 and 2 seconds.
	    yield return new WaitForSeconds(1.0f + Random.value * 2f - 1f);
	  }
	}
}
