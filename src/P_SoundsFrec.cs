/*
 * Same rate-limited playback as P_Sounds, except the caller passes the AudioSource on each call to
 * PlaySound.
 */
using UnityEngine;

[System.Serializable] 
public class P_SoundsFrec
{
	
	public AudioClip AClip;
	public float AFrec = 2;
	private float lastPlayTime = -1;
	
	
	public virtual void PlaySound(AudioSource ASource)
	{
		if(GlobalStatics.IsBGMOn)
		{
			if(Time.time > lastPlayTime + 1/AFrec)
			{
				ASource.clip=AClip;
				ASource.PlayOneShot(AClip);
				lastPlayTime=Time.time;
			}
		}
	}
	
	}
