/*
 * Plays AClip on its own ASource on every call, with no AIsPlay guard, whenever
 * GlobalStatics.IsBGMOn.
 */
using UnityEngine;

[System.Serializable] 
public class P_SelfSourceSounds
{

	public AudioSource ASource;
	public AudioClip AClip;
	
	public virtual void PlaySound()
	{
		if(GlobalStatics.IsBGMOn)
		{
			ASource.clip=AClip;
			ASource.PlayOneShot(AClip);
		}
	}
}
