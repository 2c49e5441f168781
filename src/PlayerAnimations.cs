/*
 * Serializable settings for the player's animations. PAnimClips holds the idle, movement, fall,
 * stand-up and death clips. PAnimHitClip describes one hit reaction: its names, clip and speed,
 * whether it knocks down, its fly timing and strength, camera shake, and whether reaction is
 * allowed.
 */
using UnityEngine;

[System.Serializable]
public class PAnimClips {
	public AnimationClip PIdle;
	public AnimationClip PTiredIdle;
	public AnimationClip PDown;
	public AnimationClip PWalk;
	public AnimationClip PRun;
	public AnimationClip PDeath;
	public AnimationClip PDeathDown;
	public AnimationClip PStandUp;
	public AnimationClip PFall;
}

[System.Serializable]
public class PAnimHitClip {
	public string PAnimName;
	public string PAnimNameB;
	public string PAnimNameC;
	public AnimationClip PAnimClip;
	public float PAnimClipSpeed;
	public bool P_FallDown;
	public float P_FlyStart;
	public float P_FlyEnd;
	public float P_FlyStrong;
	public bool P_CamShake;
	public bool P_CanReact = true;
}
