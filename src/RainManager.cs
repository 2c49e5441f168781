/*
 * Moves the child rain objects of a volume each frame and switches rain fog and sound on while the
 * player stays in this object's trigger. Start finds the player and scatters the children, and
 * Update keeps moving them. The trigger callbacks attach the sound to the main camera and later
 * detach it.
 */
using UnityEngine;

/// <summary>
/// Rain.
/// </summary>
public class RainManager : MonoBehaviour {
	
	public Transform RainBox;
	public ParticleEmitter RainFog;
	public Transform RainSound;
	
	public float MinDistShow=1f;
	public float MinPosY;
	public float MaxPosY;
	public float SpeedRain=3f;
	private Transform PlayerTo;
	
	public void OnDrawGizmos (){
		
		Gizmos.color=Color.blue;
		
		foreach(Transform Obj in RainBox){
			if(Obj.gameObject.activeInHierarchy){
				Gizmos.DrawWireCube(Obj.position,Obj.renderer.bounds.size);
			}
		}
		
	}
	
	public void Start (){
		PlayerTo=GameObject.FindWithTag("Player").transform;
		// The Inspector value is replaced here by the first Transform that GetComponentInChildren
		// finds, so Start and Update iterate that Transform's children.
		RainBox=(Transform)(GetComponentInChildren(typeof(Transform)));
		Vector3 oldPos;
		foreach(Transform Obj in RainBox){
			oldPos=Obj.position;
			// For a child at x = 10, the new x falls between 7 and 13, and the new y falls between
			// MinPosY and MaxPosY.
			Obj.position=new Vector3(Random.Range(oldPos.x-3,oldPos.x+3),Random.Range(MinPosY,MaxPosY),Random.Range(oldPos.z-3,oldPos.z+3));
		}
	
	}
	
	public void Update (){
		Vector3 oldPos;
		foreach(Transform Obj in RainBox){
			// A child below MaxPosY is moved to a y between MinPosY and twice MinPosY and turned
			// SpeedRain degrees about y. A child at or above MaxPosY sinks by SpeedRain units per
			// second.
			if(Obj.position.y<MaxPosY){
				oldPos=Obj.position;
				Obj.position=new Vector3(Random.Range(oldPos.x-3,oldPos.x+3),Random.Range(MinPosY,MinPosY*2),Random.Range(oldPos.z-3,oldPos.z+3));
				Vector3 angles = Obj.eulerAngles;
				angles.y += SpeedRain;
				Obj.eulerAngles=angles;
			}else{
				Vector3 pos= Obj.position;
				pos.y -= Time.deltaTime * SpeedRain;
				Obj.position=pos;
			}
		}
		
		if(GlobalStatics.EndLevel){
			RainSound.audio.mute=true;
		}
	}
	
	public void OnTriggerStay ( Collider Obj  ){
		
		if(Obj.tag=="Player"){
			if(RainFog)
			RainFog.emit=true;
			// While parented to the main camera, the sound follows the view. OnTriggerExit sets
			// the parent back to null.
			RainSound.parent=Camera.main.transform;
		}
		
	}
	
	public void OnTriggerExit ( Collider Obj  ){
		
		if(Obj.tag=="Player"){
			if(RainFog)
			RainFog.emit=false;
			RainSound.parent=null;
		}
	}

}
