/*
 * 0.1 seconds after Start, deactivates every GameObject listed in ObjAppearAfter; an empty array
 * does nothing and a null entry throws.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EntityHiddeMultiple : MonoBehaviour
{
	public GameObject[] ObjAppearAfter;//objs to display on the stage
	
	
	public virtual void  Start()
	{
		StartCoroutine(HiddeSomeElements());
	}
	
	public virtual IEnumerator  HiddeSomeElements()
	{
		yield return new WaitForSeconds(0.1f);
		if (ObjAppearAfter.Length > 0)
		{
			for (int i = 0; i < ObjAppearAfter.Length; i++)
			{
				ObjAppearAfter[i].SetActive(false);
			}
		}
		
		
		
	}
}
