/*
 * A pickup gun that, while its owner holds it, fires pooled bullet objects found by tag, at a
 * capped rate, with flash, light, particle and sound effects. Start gathers the pool, hides the
 * effects, records the starting ammo and runs IniRestartGun so the gun begins ready to be picked
 * up. Update calls Shoot only while IAMPlayerOwner is true. ImShoot acts as a single shot request
 * that Shoot clears once a bullet leaves. After the gun is released, RestartGun either makes it
 * pickable again or swaps in the dissolve material, and Update then fades the gun out until it
 * deactivates.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EntityPlayerShoot : MonoBehaviour {
	public Renderer GunRenderer;
	public Material GunDissolveMat;
	
	public Light LightShoot;
	public Transform FlashGun;
	public Transform ParticleGun;
	public Transform IniShoot;
	/// <summary>
	/// Remaining ammo. It keeps falling below zero, by one for each trigger pull on an empty gun.
	/// </summary>
	public int BulletShoot = 0;
	
	[HideInInspector]
	public int IniBulletShoot;
	
	private float ShootTimer = 0;
	
	public P_SelfSounds BulletSound = null;
	public P_SelfSounds EmptySound = null;
	public AudioClip BulletSoundFull;
	
	private GameObject[] Bullets = null;
	
	private float minIntensity = 0.2f;
	private float maxIntensity = 1.5f;
	private float random; 
	
	private float LastShootTime = -1;
	
	/// <summary>
	/// Shots per second: 7 gives at least 1/7, about 0.143 s, between gated steps in Shoot.
	/// </summary>
	public float ShootFrec = 7;
	
	/// <summary>
	/// Largest random spread in degrees, applied to both pitch and yaw of each bullet.
	/// </summary>
	public float coneAngle = 2;
	
	public bool ImShoot = false;
	
	public Collider TriggerCollider;
	
	private bool DissolveMe;
	private Color SetDissolve = Color.grey;
	
	public GameObject ObjToSelect;
	
	public string BulletsGet = "Bullet";
	
	[HideInInspector]
	public bool IAMPlayerOwner = false;
	
	public virtual  void  Start (){
		Bullets = GameObject.FindGameObjectsWithTag(BulletsGet);
		if (FlashGun){
			FlashGun.gameObject.SetActive(false);
		}
		if (ParticleGun) {
			ParticleGun.particleSystem.enableEmission =  false;
		}
		LightShoot.enabled = false;
		IniBulletShoot = BulletShoot;
		if (BulletSoundFull) {
			audio.clip = BulletSoundFull;
		}
		StartCoroutine(IniRestartGun());
	}
	
	public virtual  void  Update (){
		if (IAMPlayerOwner) {
			Shoot();
		}
		if (DissolveMe) {
			GunRenderer.renderer.material.SetColor("_Color",SetDissolve);
			// Alpha drops 0.1 per second, so starting from grey's alpha of 1 the fade takes about
			// 10 s before the object is deactivated.
			if (SetDissolve.a > 0) {
				SetDissolve.a -= 0.1f * Time.deltaTime;
			}else{
				gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void Shoot () {
		// The integer overload returns 0 to 5, which picks the noise row sampled against time for
		// the flicker.
		random = Random.Range (0,6);
		float perlinNoise = Mathf.PerlinNoise(random, Time.time);
		LightShoot.intensity = Mathf.Lerp(minIntensity, maxIntensity, perlinNoise);
		if (FlashGun) {
			// The integer Random.Range excludes its maximum, so the flash scale is 3 or 4.
			FlashGun.localScale = Vector3.one * Random.Range(3, 5);
			Vector3 FlashGunRotEu = FlashGun.eulerAngles;
			FlashGunRotEu.z = Random.Range(0, 360);
			FlashGun.eulerAngles = FlashGunRotEu;
		}
		
		// LastShootTime is reset whenever this gate passes, whether or not a shot is fired.
		if (Time.time > LastShootTime + (1 / ShootFrec)) {
			if (ImShoot) {
				if (BulletShoot > 0) {
					
					if (BulletSoundFull) {
						if (!audio.isPlaying) {
							audio.Play();
						}
					}
					if (ParticleGun) {
						ParticleGun.particleSystem.enableEmission =  true;
					}
					if (FlashGun) {
						FlashGun.gameObject.SetActive(true);
					}
					LightShoot.enabled = true;
					Quaternion coneRandomRotation = Quaternion.Euler(Random.Range(-coneAngle, coneAngle), Random.Range(-coneAngle, coneAngle), 0);
					// The first inactive bullet in the pool is reused. If every bullet is active,
					// nothing fires, ammo stays the same and ImShoot stays true for the next gated
					// step.
					foreach (GameObject Bullet in Bullets) {
						if (!Bullet.activeInHierarchy) {
							Bullet.transform.position = IniShoot.transform.position;
							Bullet.transform.rotation = IniShoot.transform.rotation * coneRandomRotation;
							Bullet.SetActive(true);
							BulletSound.PlaySound(audio);
							BulletShoot += -1;
							ImShoot = false;
							break;
						}
					}
				}else{
					// On an empty gun the click plays for three pulls only (ammo -1, -2, -3) and
					// goes quiet at -4.
					BulletShoot += -1;
					if (BulletShoot > -4) {
						EmptySound.PlaySound(audio);
					}
					if (FlashGun) {
						FlashGun.gameObject.SetActive(false);
					}
					LightShoot.enabled = false;
				}
			}else{
				if (FlashGun) {
					FlashGun.gameObject.SetActive(false);
				}
				LightShoot.enabled = false;
			}
			LastShootTime = Time.time;
		}else{
			// Between gated steps every effect is switched off, so the flash lasts a single frame
			// for each shot.
			if (FlashGun) {
				FlashGun.gameObject.SetActive(false);
			}
			if (ParticleGun) {
				ParticleGun.particleSystem.enableEmission =  false;
			}
			LightShoot.enabled = false;
		}
	}
	
	public virtual void RestartShoot (){
		if (FlashGun) {
			FlashGun.gameObject.SetActive(false);
		}
		if (ParticleGun) {
			ParticleGun.particleSystem.enableEmission =  false;
		}
		LightShoot.enabled = false;
	}
	
	/// <summary>
	/// Runs after the gun is released: it stops the loop sound and particles, waits 3 s, then
	/// branches on the ammo left.
	/// </summary>
	public virtual IEnumerator RestartGun (){
		if (BulletSoundFull) {
			if (audio.isPlaying) {
				audio.Stop();
			}
		}
		if (ParticleGun) {
			ParticleGun.particleSystem.enableEmission =  false;
		}
		yield return new WaitForSeconds (3);
		// With ammo left the gun becomes selectable again, and its rigidbody turns kinematic 2 s
		// later.
		if (BulletShoot > 0) {
			animation.enabled =  true;
			TriggerCollider.enabled =  true;
			TriggerCollider.gameObject.SetActive(true);
			ObjToSelect.SetActive(true);
			IAMPlayerOwner = false;
			yield return new WaitForSeconds (2);
			rigidbody.isKinematic =  true;
		}else{
			GunRenderer.renderer.material = GunDissolveMat;
			DissolveMe = true;
		}
	}
	
	/// <summary>
	/// The same pickup setup as RestartGun without the ammo check, used once from Start.
	/// </summary>
	public virtual IEnumerator IniRestartGun (){
		animation.enabled =  true;
		TriggerCollider.enabled =  true;
		TriggerCollider.gameObject.SetActive(true);
		ObjToSelect.SetActive(true);
		IAMPlayerOwner = false;
		yield return new WaitForSeconds (3);
		rigidbody.isKinematic =  true;
	}
}
