/*
 * Trigger volume that, when the player enters, unfreezes and pushes every Rigidbody in its
 * hierarchy and, if UseHidde is set, deactivates its direct children, activating them again on
 * exit. Start looks up the player by tag.
 */
using UnityEngine;

[System.Serializable]
public class EntityReveal : MonoBehaviour {
	private Transform PlayerTarget;
	public bool UseRigidBody=true;
	public float ForceApply=2;
	public bool UseHidde=false;
	
	public void OnDrawGizmos()
	{
		Gizmos.color=new Color(1,0,1,0.6f);
		if(this.GetComponent(typeof(BoxCollider)))
		{
			BoxCollider getCollider=(BoxCollider)this.GetComponent(typeof(BoxCollider));
			
			// Unit scale keeps the drawn box in the collider's own units, placed by position and
			// rotation only.
			Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
            Gizmos.matrix = cubeTransform;
            Gizmos.DrawCube( getCollider.center + Vector3.zero, getCollider.size);
		}
	}
	
	public void Start () {
		PlayerTarget=GameObject.FindWithTag("Player").transform;
	}
	
	public void PlayPyshics()
	{
		if(UseRigidBody)
		{
		// This includes a Rigidbody on this object itself; with the default ForceApply of 2 each
		// body gets 200 along its local backward axis.
		Component[] bodies=this.GetComponentsInChildren(typeof(Rigidbody));
		Vector3 PlayerForce=(this.transform.position-PlayerTarget.position).normalized;
		foreach(Component body in bodies)
		{
		(body as Rigidbody).isKinematic=false;
		(body as Rigidbody).AddRelativeForce( -Vector3.forward*100*ForceApply);
		}
		}
	}
	public void PlayHiding(bool ShowHide)
	{
		if(UseHidde)
		{
		// The direct children, hidden ones included; the trigger itself stays on, so the player's
		// exit can show them again.
		foreach(Transform child in transform)
		{
		child.gameObject.SetActive(ShowHide);
		}
		}
	}
	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{		
		PlayPyshics();
		PlayHiding(false);
		}
	}
	public void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
		PlayHiding(true);
		}
	}
}
