/*
 * Counts Life down at a third of real time, so 2.25 lasts 6.75 s, then deactivates the object and
 * reparents it to MyParent. Start hides it at once, and Life is never reset.
 */
using UnityEngine;

[System.Serializable]
public class FadeAndHide : MonoBehaviour  {
	public float Life = 2.25f;
	public Transform MyParent;
 	
	public virtual void Start () {
		gameObject.SetActive(false);
 	}
 	
	public virtual void Update () {
		ShadowMat();
  	}
  	
	public virtual void ShadowMat ()   {
		if  (Fade())   {
			gameObject.SetActive(false);
			transform.parent = MyParent;	
		}
  	}
  	
	public virtual bool Fade ()   {
		if  (Life > 0)   Life -= Time.deltaTime / 3;
		return  Life <= 0 ? true : false;
  	}
}
