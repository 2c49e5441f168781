/*
 * Serializable pair of a name and a button string, set in Inspector.
 */
using System;
using UnityEngine;

//combosyste¿

[Serializable]
public class ComboGroup
{
	[SerializeField] public string Name;
	[SerializeField] public string Btns;
}
