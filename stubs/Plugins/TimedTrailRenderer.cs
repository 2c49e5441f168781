// Plain stand-in for the TimedTrailRenderer plug-in (a trail renderer, outside code that can't be had): it keeps `emit` and draws nothing.
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour {
	public bool emit = true;
}
