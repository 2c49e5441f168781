using UnityEngine;
using System.Collections;

[System.Serializable]
public class EntityPlayAnimation : MonoBehaviour {
	public Animation AnimTo;
	public AnimationClip AnimationStateTo;
	public GameObject[] ShowElements; // this elements will be showing after OnTriggerEnter
	public GameObject[] HideElements; // this elements will be hiding after OnTriggerEnter
	public float TimeToUse=5; // the time between start animation and use showing elements.
	/// <summary>
	/// Sets the active state of every object in ObjTo to ShowFlag after TimeToUse seconds.
	/// </summary>
	public IEnumerator HiddeSomeElements(GameObject[] ObjTo,bool ShowFlag)
	{
		yield return new WaitForSeconds(TimeToUse);
		if(ObjTo.Length>0)
		{
		for(int i = 0;i<ObjTo.Length;i++)
		ObjTo[i].SetActive(ShowFlag);
		}
	}
	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag=="Player")
		{
		// The clip is assigned before Play, so Play starts this clip.
		AnimTo.clip=AnimationStateTo;
	    AnimTo.Play();
		StartCoroutine(HiddeSomeElements(ShowElements,true));
		// Both lists use the same delay, so shows and hides happen together.
		StartCoroutine(HiddeSomeElements(HideElements,false));	
		}
	}
}
