using UnityEngine;

[System.Serializable]
[AddComponentMenu("Player-Control/ Play Sounds")]
public class PlaySoundOnCooldown : MonoBehaviour {
	public AudioSource audioSource = null;
	public bool ThisAudioSource = false;
	public AudioClip sound = null;
	
	private float lastPlayTime = -1; // last time the sound was played
	public float frequency = 2; // max sounds per second
	
	public virtual void  PlaySound (){
		// A frequency of 2 allows one sound per 0.5 s. Calls inside the window are dropped, not
		// queued.
		if (Time.time > (lastPlayTime + (1 / frequency))) {
			// When false, audioSource must be assigned on the inspector.
			if (ThisAudioSource){
				audio.clip=sound;
				audio.PlayOneShot(sound);
			}else{
				audioSource.clip=sound;
				audioSource.PlayOneShot(sound);
			}
			lastPlayTime = Time.time;  // update last play time
		}
	}
}
