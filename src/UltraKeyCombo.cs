/*
 * Data for a power combo: buttons, force, power bar requirement, particle timings, sounds and a
 * camera position. Check matches a pressed sequence against buttons.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class UltraKeyCombo {
	public string ComboName;
	public string ComboSubTitle;
	public float ForceHit;
	public string[] buttons;
	public float DistMove;
	public AnimationClip AnimClip;
	public float AnimSpeed =1.5f;
	public float Fail = 1f;
	public float NeedPowerBar = 0.9f;
	public float MakeParticleTime;
	public float EndParticleTime;
	public P_SelfSounds SoundBegginHit;
	public P_SelfSounds SoundHit;
	public CameraNewPos CameraCombo;

	public virtual bool  Check ( string[] Press  ){
		// Returns true for the same array, for both null, or for an ordered element-wise match.
		if (buttons == Press || (buttons != null && Press != null && buttons.SequenceEqual(Press))) {
			return true;
		}else{
			return false;
		}
	}
}
