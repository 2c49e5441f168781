/*
 * Each frame, sends a NavMeshAgent toward PlayerTarget. Pressing BtnA stops the agent and pushes
 * it along world -Z until TimeToGo seconds pass, after which the speed returns to 20. A path over
 * the named nav mesh layers is computed and drawn for debugging.
 */
using UnityEngine;

[System.Serializable]
public class Follow : MonoBehaviour {
	public Transform PlayerTarget;
	private NavMeshAgent NavMeshAgentTo;
	public float Strong = 2f;
	public float TimeToGo =  2f;
	
	private float TimeToWait;
	public bool GoAway = false;
	public string[] layerNames;	
	
	public virtual  void  Start (){
		NavMeshAgentTo = (NavMeshAgent) GetComponent(typeof(NavMeshAgent));		
	}
	
	public virtual  void  Update (){
		NavMeshAgentTo.destination = PlayerTarget.position;
		if (Input.GetButtonDown("BtnA")) {
			GoAway =  true;
			TimeToWait =  Time.time;
			NavMeshAgentTo.speed = 0;
		}else if (Time.time > TimeToWait +  TimeToGo){
			NavMeshAgentTo.speed = 20.0f;
			GoAway =  false;
		}
		if (GoAway ==  true) {
			NavMeshAgentTo.Move(-Vector3.forward * Strong * Time.deltaTime );
		}	
		int walkableMask = WalkableMaskFromNames();
		NavMeshPath path = new NavMeshPath();
		NavMesh.CalculatePath(transform.position, PlayerTarget.position, walkableMask, path);
		int cornerCount = path.corners.Length;
		for (int i = 1; i < cornerCount; i++) {
			Debug.DrawLine(path.corners[i - 1], path.corners[i], Color.green);
		}
	}
	
	/// <summary>
	/// An empty name list returns -1, meaning every layer. Unknown names are skipped, so if none
	/// resolve the mask is 0. For example, layers 0 and 3 give a mask of 9.
	/// </summary>
	public virtual int WalkableMaskFromNames (){
		int mask=0;
		if (layerNames.Length == 0)
				return -1;
			foreach (string layerName in layerNames)
			{
				int layer = NavMesh.GetNavMeshLayerFromName(layerName);
				if (layer >= 0)
					mask |= 1 << layer;
			}
			return mask;
	}
}
