/*
 * Places a one-shot ground trap and fires it when the player leaves its trigger. Start hides the
 * crater, waits briefly, randomizes the crater's scale and snaps the trap onto the ground below
 * it. The first time the player exits the trigger, the trap cuts the player's health, starts a hit
 * animation and runs Explosion. Explosion plays the sound and particles, hides the trap mesh and
 * shows the crater snapped to the ground.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///Enemy 
/// </summary>
public class Trap : MonoBehaviour {
	
	public string AnimPlay="E_HitExplo";
	public float Power=10f;
	public Transform MyRender;
	public P_Sounds ExploSound;
	public ParticleSystem ExploPrefab;
	public Transform CraterPrefab;
	public bool EnemyAffect=false;
	
	private float RangeA=300;
	private float RangeB=500;
	public float Depth = .1f;
	
	public float MinDistShow=100;
	/// <summary>
	/// Cleared on the first trigger, so the trap fires once.
	/// </summary>
	private bool Explo=true;
	
	
	public IEnumerator Start (){
		CraterPrefab.gameObject.SetActive(false);
		yield return new WaitForSeconds(.1f);
		// Each axis is drawn separately between 300 and 500, so the crater may come out stretched
		// unevenly.
		CraterPrefab.localScale=new Vector3(Random.Range(RangeA,RangeB),Random.Range(RangeA,RangeB),Random.Range(RangeA,RangeB));
		ShadowMat(transform);
	}
	
	public void OnDrawGizmos (){
		
		Gizmos.color=Color.green;
		Gizmos.DrawWireSphere(transform.position,1.5f);
		
	}
	
	public void ShadowMat ( Transform Obj ){
        RaycastHit hit = new RaycastHit();
		Vector3 DirAim = Obj.transform.TransformDirection (Vector3.down);
		
		// The ray runs along the object's own down direction for up to 10 units. With no hit, the
		// object stays where it is.
		if (Physics.Raycast(Obj.transform.position, DirAim, out hit, 10))
		{
			Debug.DrawRay(Obj.transform.position, DirAim * hit.distance, Color.green);		
				// Turns the object's up axis to the surface normal, moves it to the hit point,
				// then raises it Depth units in world y.
				Obj.transform.localRotation=Quaternion.FromToRotation(Vector3.up,hit.normal);
				Obj.transform.position=hit.point;
				
				Vector3 tempPos = Obj.transform.position;
				tempPos.y += Depth;
				Obj.transform.position = tempPos;
			
		}
	
	}
	
	public void OnTriggerExit ( Collider other  ){
		if(Explo){
			if(other.gameObject.tag=="Player"){
				PlayerCharacter player=(PlayerCharacter)other.GetComponent(typeof(PlayerCharacter));
				player.TempCurrentAnim=AnimPlay;
				player.IsHitMe=true;
				player.MyGUI.HealthValue-=Power;
				
				
					StartCoroutine(Explosion());
					Explo=false;
			}
		}
	}
	
	
	public IEnumerator Explosion (){
		
		if(GlobalStatics.IsBGMOn)ExploSound.PlaySound();
		
		ExploPrefab.transform.position=transform.position+new Vector3(0,10,0);
		// The crater starts 2 units above the trap so that ShadowMat's downward ray can reach the
		// ground beneath it.
		CraterPrefab.transform.position=transform.position+new Vector3(0,2,0);
		// Even this tiny wait suspends the coroutine until a later frame.
		yield return new WaitForSeconds(0.0000000000001f);
		ExploPrefab.Play(true);
		MyRender.gameObject.SetActive(false);
		CraterPrefab.gameObject.SetActive(true);
		ShadowMat(CraterPrefab.transform);
		
	}
	
}
