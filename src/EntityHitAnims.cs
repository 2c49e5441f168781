/*
 * Serializable hit-animation record of three animation names, a clip, two float values and a
 * fall-down flag, with no logic.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityHitAnims
{
	public string Ent_AnimName;

	public string Ent_AnimNameB;

	public string Ent_AnimNameC;

	public AnimationClip Ent_AnimClip;

	public float Ent_AnimEndHurt;

	public float Ent_AnimFlyAwayDist;

	public bool Ent_WillFallDown;
}
