/*
 * Groups the player's walk, run, hit, gun throw and death sound settings for the inspector.
 */
using UnityEngine;

[System.Serializable]
public class PSounds {
	public P_SoundsFrec PWalk;
	public P_SoundsFrec PRun;
	public P_OnceSounds PHit;
	public P_SelfSounds PGunThrow;
	public P_OnceSelfSounds PDeathSound;
}
