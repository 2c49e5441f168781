/*
 * Plays a full-screen movie at start on a black background, and any input cancels it.
 */
using UnityEngine;

[System.Serializable]
public class PlayMovie : MonoBehaviour {
	public virtual void  Start (){
		Handheld.PlayFullScreenMovie("Cinematica1.mp4", Color.black,FullScreenMovieControlMode.CancelOnInput);
	}
}
