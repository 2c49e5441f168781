/*
 * Deactivates its own GameObject 0.4 seconds after Start when HiddeAfter is true; when it is false
 * the object stays active.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EntityHiddeAfter : MonoBehaviour
{
	public bool HiddeAfter = true;
	
	
	public virtual void  Start()
	{
		if (HiddeAfter == true)
			StartCoroutine(AfterIs());
	}
	
	public virtual IEnumerator  AfterIs()
	{
		yield return new WaitForSeconds(0.4f);//wait seconds
		this.gameObject.SetActive(false);//to hidde
	}
}
