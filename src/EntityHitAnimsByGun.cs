/*
 * Serializable gun-hit reaction holding one animation name, two float values and a fall-down flag.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityHitAnimsByGun
{
	public string Ent_AnimName;

	public float Ent_AnimEndHurt;

	public float Ent_AnimFlyAwayDist;

	public bool Ent_WillFallDown;
}
