using UnityEngine;

[System.Serializable] 
public class P_OnceSounds
{

	public AudioSource ASource;
	public AudioClip AClip;
	public bool AIsPlay;
	
	public virtual void PlaySound()
	{
		// Plays once; a caller sets AIsPlay back to false to allow the next play.
		if(GlobalStatics.IsBGMOn && !AIsPlay)
		{
			ASource.clip=AClip;
			ASource.PlayOneShot(AClip);
			AIsPlay=true;
		}
	}
}
