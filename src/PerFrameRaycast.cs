/*
 * Casts a ray forward every frame and keeps the latest hit for GetHitInfo. The reset before each
 * cast means a miss returns an empty hit with a null collider rather than a stale one.
 */
using UnityEngine;

[System.Serializable]
public class PerFrameRaycast : MonoBehaviour {
	private RaycastHit hitInfo;
	private Transform tr;
	
	public virtual  void  Awake (){
		tr = transform;
	}
	
	public virtual  void  Update (){
		hitInfo = new RaycastHit();
		Physics.Raycast (tr.position, tr.forward, out hitInfo);
	}
	
	public virtual RaycastHit GetHitInfo(){
		return hitInfo;
	}
}
