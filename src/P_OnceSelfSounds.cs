using UnityEngine;

[System.Serializable] 
public class P_OnceSelfSounds
{
	
	public AudioClip AClip;
	public bool AIsPlay;
	
	public virtual void PlaySound(AudioSource ASource)
	{
		// Plays once on the caller's source; a caller sets AIsPlay back to false to allow the next play.
		if(GlobalStatics.IsBGMOn && !AIsPlay)
		{
			ASource.clip=AClip;
			ASource.PlayOneShot(AClip);
			AIsPlay=true;
		}
	}
}
