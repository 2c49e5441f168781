/*
 * Each frame, turns this object to face the object tagged Player on the horizontal plane only,
 * easing with Slerp at a rate of deltaTime times 20.
 */
using UnityEngine;

[System.Serializable]
public class EntityRotate : MonoBehaviour {
	private Transform Target;
	
	public virtual  void  Start (){
		Target = GameObject.FindWithTag("Player").transform;
	}
	
	public virtual  void  Update (){
		Vector3 Enemytarget = Target.position - transform.position; 
		Enemytarget.y = 0;
		Quaternion rotation =  Quaternion.LookRotation(Enemytarget);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 20);
	}
}
