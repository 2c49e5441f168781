/*
 * Serializable fight-animation record of a name, clip, speed, float array and flag; data only.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityFightAnims
{
	public string Ent_AnimName;

	public AnimationClip Ent_AnimClip;

	public float Ent_AnimSpeed;

	public float[] Ent_MakeParticle;

	public bool Ent_PasteMyTime;
}
