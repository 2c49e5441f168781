/*
 * Data for a camera repositioning and for a combo move. The combo's Check reports whether a
 * pressed button sequence matches its buttons.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class CameraNewPos {
	public float Height;
	public float Distance;
	public float ZOffset;
}

[System.Serializable]
public class KeyCombo {
	public string ComboName;
	public string ComboSubTitle;
	public float ForceHit;
	public float GivePower;
	public string[] buttons;
	public bool ifFull;
	public float MakeParticleTime;
	public bool ThirdPunch;
	public bool IsMoveAffter;
	public float MoveAffter;
	public float DistMove;
	public AnimationClip AnimClip;
	public float AnimSpeed = 1.5f;
	public P_SelfSounds SoundHit;

	public virtual bool  Check ( string[] Press  ){
		// Returns true for the same array, for both null, or for equal elements in the same order.
		// For example, A,B against B,A is false, and one null side is false.
		if (buttons == Press || (buttons != null && Press != null && buttons.SequenceEqual(Press))) {
			return true;
		}else{
			return false;
		}
	}
}
