/*
 * Each frame, casts a ray along this object's local down, up to ShadowMinDist on LayerMaskTo. On a
 * hit it shows the shadow at the hit point, aligned to the surface normal and raised by
 * ShadowDepth. On a miss it hides the shadow. An Enemy's shadow is reparented to the root in
 * Start.
 */
using UnityEngine;

[System.Serializable]
public class EntityShadow : MonoBehaviour {
	public LayerMask LayerMaskTo;
	public Transform Shadow;
	public float ShadowDepth = 0.1f;
	public float ShadowMinDist = 10;
	
	public virtual void  Start (){
		if (!Shadow){
			Shadow = transform.Find("Shadow");
		}
		
		if (transform.tag == "Enemy") {
			Shadow.parent = transform.root.transform; 
		}
	}
	
	public virtual void  Update (){
		ShadowMat();
	}
	
	public virtual void ShadowMat () {
		RaycastHit hit; 
        Vector3 down = transform.TransformDirection(Vector3.down); 
        if (Physics.Raycast(transform.position, down, out hit, ShadowMinDist, LayerMaskTo)) { 
            //debug
            Debug.DrawRay(transform.position, down * hit.distance, Color.green);
			Shadow.gameObject.SetActive(true);
			Shadow.transform.localRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			Shadow.transform.position = hit.point;
			//move to depth of the surface
			Vector3 ShadowPos = Shadow.transform.position;
			ShadowPos.y = ShadowPos.y + ShadowDepth;
			Shadow.transform.position = ShadowPos;
			// Enemy and LifeBox shadows take their x and z from the object itself rather than from
			// the hit point, which differs when the object is tilted.
			if (transform.tag == "Enemy" || transform.tag == "LifeBox") {
				ShadowPos = Shadow.transform.position;
				ShadowPos.x = transform.position.x;
				ShadowPos.z = transform.position.z;
				Shadow.transform.position = ShadowPos;
			}
		}else{
			Shadow.gameObject.SetActive(false);
		}
	}
}
