/*
 * Moves a projectile forward each frame and sphere-casts ahead of it, then applies effects chosen
 * by the tag of whatever it hits. Player hits cost health and add power, while enemies, life boxes
 * and explosive objects take damage. After a hit, or once lifeTime or the distance budget runs
 * out, Restart deactivates the object. OnEnable caches the transform, the player and its
 * PlayerCharacter and records the spawn time. Start hides the renderer when IfBullet is false and
 * schedules a deactivation half a second later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Simple bullet.
/// </summary>
public class SimpleBullet : MonoBehaviour {

	
	public string AnimPlay="E_FightA";
	public EntityHitAnimsByGun EnemyHitBullet;
	
	public bool IfBullet=true;
	public Renderer BulletRender;
	
	public float speed = 10;
	public float lifeTime = 0.5F;
	public float dist = 10000;
	public float TempDist =10000;
	
	/// <summary>
	/// Damage to enemies. Life boxes take fifteen times this value and objects tagged CanExplo take
	/// four times it.
	/// </summary>
	public float PowerBullet= .1f;
	/// <summary>
	/// Subtracted from the player's health bar on each player hit, while GivePowerBar is added to
	/// the power bar.
	/// </summary>
	public float PowerBulletForPlayer =.01f;
	public float GivePowerBar=0.03f;
	
	private float spawnTime;
	private Transform tr;
	private Transform player;
	private PlayerCharacter PlayerComp;
	private int RandomHit;
	
	public float MinDist=1.5f;
	public float Height=.8f;
	
	public LayerMask LayerAccept;
	public ParticleSystem ParticleCollide;
	
	public void Start (){
		if(!IfBullet)
			BulletRender.enabled=false;
		
		if(ParticleCollide)
			ParticleCollide.transform.parent=transform.root.transform;
		StartCoroutine(StartBullet());
	}
	
	/// <summary>
	/// This deactivation runs half a second after Start, whatever lifeTime is set to.
	/// </summary>
	public IEnumerator StartBullet (){
		yield return new WaitForSeconds(.5f);
		gameObject.SetActive(false);
	}
	
	public void OnEnable (){
		tr=transform;
		player=GameObject.FindWithTag("Player").transform;
		PlayerComp=(PlayerCharacter)player.GetComponent(typeof(PlayerCharacter));
		spawnTime = Time.time;
	}
	
	public void Restart (){
		gameObject.SetActive(false);
		spawnTime = Time.time;
		// dist is restored from TempDist because Update counts it down by the distance travelled.
		dist = TempDist;
	}
	
	public void OnDrawGizmos(){
		if(IfBullet)
			Gizmos.color=Color.cyan;
		else
			Gizmos.color=Color.red;
			
		Gizmos.DrawWireSphere(transform.position,Height);
	}
	
	public void MakePlayerReact ( PlayerCharacter To ){
		// A reaction starts only while IsHitMe is false, so a hit during an ongoing reaction
		// leaves the current animation values in place.
		if(!To.IsHitMe){
			To.TempCurrentAnim = AnimPlay;
			To.PTypeAnimHitTo = AnimPlay;
			To.IsHitMe = true;
		}
	}
	
	
	public void Update (){
		if(gameObject.activeInHierarchy){
			tr.position = tr.position + tr.forward * speed * Time.deltaTime;
			dist -= speed * Time.deltaTime;
		
			RaycastHit hit= new RaycastHit();
			Vector3 fwd = transform.TransformDirection (Vector3.forward);
			
			// The sphere has radius MinDist and is cast forward up to Height units against
			// LayerAccept. Height is also the radius the gizmo draws.
			if(Physics.SphereCast(transform.position,MinDist, fwd, out hit,Height,LayerAccept))
			{
				 if(hit.collider.tag == "Player")
				 {
						if(IfBullet){
							 MakePlayerReact(PlayerComp);
						}else{
							 // The integer Random.Range excludes its maximum and returns 0 to 4,
							 // so a non-bullet shot makes the player react on about one hit in
							 // five.
							 RandomHit = Random.Range(0,5);
								
								if(RandomHit==0)
									MakePlayerReact(PlayerComp);
						}
						
						PlayerComp.MyGUI.HealthValue -= PowerBulletForPlayer;
						PlayerComp.MyGUI.PowerValue += GivePowerBar;
				        Restart();
				       
				        if(ParticleCollide){
				        	ParticleCollide.transform.position=hit.point;
				        	ParticleCollide.Play();
				        }
			     }
				
				 // Enemies take damage only while their EntityAnimSys reports PlayerHurt as false.
				 // Each hit then removes life, queues the gun hit animation and calls SeePlayerGo.
				 if(hit.collider.tag == "Enemy"&&
				 ((EntityAnimSys)hit.collider.GetComponent(typeof(EntityAnimSys))).PlayerHurt==false){
						
			        ((EntityHealth)hit.collider.GetComponent(typeof(EntityHealth))).Life-= PowerBullet;
			        ((EntityAnimSys)hit.collider.GetComponent(typeof(EntityAnimSys))).AddHitMeByGun(EnemyHitBullet);
			        
			     	((EntityCheckSys)hit.collider.GetComponent(typeof(EntityCheckSys))).SeePlayerGo((EntityMove)hit.collider.GetComponent(typeof (EntityMove)));
			     		
			     	Restart();
			     	
			          
			        if(ParticleCollide){
			        	ParticleCollide.transform.position=hit.point;
			        	ParticleCollide.Play();
			        }
			     
			     }
			     
			     if(hit.collider.tag == "LifeBox"){
			     	EntityBoxLife lifeBox=(EntityBoxLife)hit.collider.GetComponent(typeof(EntityBoxLife));
			     	
			     	if(lifeBox.IfHuman){
			     		lifeBox.AddHitMeByGun(EnemyHitBullet);
			     		
			     		lifeBox.ApplyDamage(PowerBullet*15);
			     	}else{
			     		 lifeBox.ObjShake();
			     		 lifeBox.ApplyDamage(PowerBullet*15);
			     		 if(lifeBox.Life<0)lifeBox.ReallyDestroyMe();
			     	}
			     	
			     }
			     
			     if(hit.collider.tag == "CanExplo"){
			     	EntityExploHit exploHit=(EntityExploHit)hit.collider.GetComponent(typeof(EntityExploHit));
			     	exploHit.AddHurt(PowerBullet*4);
			     	 
			     }
			     
			     // Any tag other than Player ends the projectile here, untagged geometry included.
			     // A Player hit has already called Restart above.
			     if(hit.collider.tag != "Player" ||hit.collider.tag =="Tree"){
			     	Restart();
			     	
			          if(ParticleCollide){
			        		ParticleCollide.transform.position=hit.point;
			        		ParticleCollide.Play();
			        	}
			     }

	 			
			}
			
			
			// The first limit reached ends the flight. With speed 10 and lifeTime 0.5, the
			// projectile covers about 5 units before time runs out, far short of the default dist
			// of 10000.
			if(Time.time > spawnTime + lifeTime || (dist<0))
		   		Restart();
		}
	}
	
}
