/*
 * Serializable per-level record: name, completion flag, two counters, story toggle.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StateLevel{
	public string LevelName;
	public bool IsDone;
	public int NeedTo;
	public int CurrentTo;
	public bool UseStory;
}
