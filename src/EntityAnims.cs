/*
 * Inspector-editable pair of an animation clip and the speed to play it at.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityAnims
{
	public AnimationClip Ent_AnimClip;

	public float Ent_AnimSpeed;
}
