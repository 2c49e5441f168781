/*
 * Plays AClip on the caller's source on every call, whenever GlobalStatics.IsBGMOn.
 */
using UnityEngine;

[System.Serializable] 
public class P_SelfSounds
{
	
	public AudioClip AClip;
	
	public virtual void PlaySound(AudioSource ASource)
	{
		if(GlobalStatics.IsBGMOn)
		{
			ASource.clip=AClip;
			ASource.PlayOneShot(AClip);
		}
	}
}
