/*
 * A patrol waypoint: its Transform and seconds to wait there.
 */
using System;
using UnityEngine;

[Serializable]
public class PatrolHere {
	public Transform PatrolPoint;
	public float TimeWaitHere;
}
