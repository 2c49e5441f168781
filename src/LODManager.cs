/*
 * From Awake on, each frame enables or disables each direct child of Obj by its distance and angle
 * from the main camera.
 */
using UnityEngine;

[System.Serializable]
public class LODManager : MonoBehaviour {
	private Transform Obj;
	public float MinDistShow = 100f;
	public float MaxDistShow = 500f;
	
	private bool StartPerformance;
	
	public virtual void Start () {
		// GetComponentInChildren checks this object first, so Obj is this object's own Transform.
		Obj = (Transform) GetComponentInChildren(typeof(Transform));
	}
	
	public virtual void Awake () {
		StartPerformance =  true;
	}
	
	public virtual void Update () {
		if (StartPerformance) {
			foreach(Transform ObjTo in Obj){
				Performance(ObjTo);
			}
		}
	}
	
	public virtual void Performance (Transform ObjTo) {
		Vector3 forward =  Camera.main.transform.TransformDirection(Vector3.forward);
		Vector3 targetDirection = ( ObjTo.transform.position - Camera.main.transform.position );
		float angle = Vector3.Angle(targetDirection, forward);	
		float distObj = Vector3.Distance(Camera.main.transform.position, ObjTo.transform.position);
		// Nearer than MinDistShow is always shown and beyond MaxDistShow is always hidden. In
		// between, a child is shown only if its angle off the camera's forward is at most
		// fieldOfView: with a field of view of 60, an object 70 degrees off forward is hidden.
		if (distObj < MinDistShow) {
			ObjTo.gameObject.SetActive (true); 
		}else if(distObj > MaxDistShow) {
			ObjTo.gameObject.SetActive (false); 
		}else if(angle <= Camera.main.fieldOfView) {
			ObjTo.gameObject.SetActive (true); 
		}else{
			ObjTo.gameObject.SetActive (false); 
		}
	}
}
