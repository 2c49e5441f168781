/*
 * Stores an object's local pose, kinematic flag and material at start, lets other code unfreeze,
 * push, animate, fade and deactivate it, and later puts it back through a timed restart coroutine.
 * Start must run before Restart so the saved values exist, and each If flag decides both what is
 * saved and what is restored. Restart waits in stages, so with every flag on and UseTime 2 the
 * renderer is switched off about 9 seconds (2+4+1+2) after the call.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EntityKinematic : MonoBehaviour {
	public bool IfUseTransform;
	private Vector3 IniPos;
	private Quaternion IniRot;
	public bool IfUseRigidBody;
	public float ForceApply=5;
	private bool IniKinematic;
	public bool IfSee=true;
	public float UseTime=2;
	public bool IfUseAnimation;
	public string AnimationUse;
	public bool IfChangeMat;
	private Material IniMat;
	private Color SetDissolve=Color.white;
	public Material MatTo;
	
	// Use this for initialization
	public void Start () {
		if(IfUseTransform)
		{
		IniPos=transform.localPosition;
		IniRot=transform.localRotation;
		}
		if(IfUseRigidBody)
		IniKinematic=rigidbody.isKinematic;
		if(IfChangeMat)
		IniMat=renderer.material;
		// With IfSee set the renderer starts disabled, and the restart path ends the same way
		// through SeeWork.
		if(IfSee && renderer)
		renderer.enabled=false;
	}
	public void Restart()
	{
		StartCoroutine(RestartObjTo());
	}
	public IEnumerator RestartObjTo()
	{
		if(IfChangeMat)
		renderer.material=IniMat;
		SetDissolve=Color.white;
		if(IfUseAnimation)
		{
		// Speed 0 freezes every animation state in place before it is stopped two seconds later.
		UseAnimationSpeedWork(0);
		yield return new WaitForSeconds(2);
		animation.Stop();
		}
		if(IfUseRigidBody)
		{
		yield return new WaitForSeconds(4);
		rigidbody.isKinematic=IniKinematic;
		}
		if(IfUseTransform)
		{
		yield return new WaitForSeconds(1);
		transform.localPosition=IniPos;
		transform.localRotation=IniRot;
		}
		if(IfSee)
		{
			yield return new WaitForSeconds(UseTime);
		SeeWork();
		}
	}
	public IEnumerator AfterOkKinematic()
	{
		if(IfChangeMat)
		{
		renderer.material=MatTo;
		// SetDissolve goes back to white when the object restarts.
		SetDissolve.a-=0.1f;
		renderer.material.SetColor("_Color",SetDissolve);
		yield return new WaitForSeconds(0.2f);
		SetDissolve.a-=0.1f;
		renderer.material.SetColor("_Color",SetDissolve);
		yield return new WaitForSeconds(0.2f);
		SetDissolve.a-=0.1f;
		renderer.material.SetColor("_Color",SetDissolve);
		yield return new WaitForSeconds(0.2f);
		SetDissolve.a-=0.1f;
		renderer.material.SetColor("_Color",SetDissolve);
		yield return new WaitForSeconds(0.2f);
		SetDissolve.a-=0.1f;
		renderer.material.SetColor("_Color",SetDissolve);
		yield return new WaitForSeconds(0.2f);
		}
	}

	public IEnumerator IsOkKinematic()
	{
		StartCoroutine(AfterOkKinematic());
		// The fade ends after about one second, well inside this three-second wait, before the
		// object is deactivated.
		yield return new WaitForSeconds(3);
		ReallyEndWork();
	}
	public void SeeWork()
	{
		if(renderer)
		renderer.enabled=false;
	}
	public void HiddeWork(bool Hidde)
	{
		if(renderer)
		renderer.enabled=Hidde;
	}
	public void ReallyEndWork()
	{
		gameObject.SetActive(false);
	}
	public IEnumerator RigidBodyForceWork(Vector3 Target)
	{
		rigidbody.isKinematic=false;
		yield return new WaitForSeconds(0.1f);
		Vector3 PlayerForce =(transform.position-Target).normalized;
		// The push runs along the object's own local backward axis at 100 times ForceApply, which
		// is 500 with the default of 5.
		rigidbody.AddRelativeForce(-Vector3.forward*100*ForceApply);
	}
	public void UseAnimationWork()
	{
		animation.Stop();
		animation.Play();
	}
	public void UseAnimationSpeedWork(float Speed)
	{
		foreach(AnimationState animState in animation)
		{
		animState.speed=Speed;
		}
	}
}
