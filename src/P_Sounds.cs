/*
 * Plays one clip on its own AudioSource, only when IsBGMOn, at most AFrec times per second (2
 * means 0.5 s apart).
 */
using UnityEngine;

[System.Serializable] 
public class P_Sounds
{

	public AudioSource ASource;
	public AudioClip AClip;
	public float AFrec = 2;
	private float lastPlayTime = -1;
	
	
	public virtual void PlaySound()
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
