using System;
using UnityEngine;
using System.Runtime.CompilerServices;

[Serializable]
public class PatrolHere {
	public Transform PatrolPoint;
	public float TimeWaitHere;
}
