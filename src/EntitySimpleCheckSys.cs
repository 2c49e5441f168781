/*
 * Records the distance to a given target and flags whether this object lies in front of or behind
 * EnemyTargetDir. CheckPlayer must be called by other code, with EnemyTargetDir already assigned.
 */
using UnityEngine;

[System.Serializable]
public class EntitySimpleCheckSys : MonoBehaviour {
	[HideInInspector]
	public Transform EnemyTargetDir;
	public float DistancePlayer;
	public bool FeelEnemy = true;
	public float FeelDistance = 2;
	public int AngleMin = 45;
	public int AngleMax = 155;
	[HideInInspector]
	public bool FrontEnemy;
	[HideInInspector]
	public bool BackEnemy;
	
	public virtual  void  CheckPlayer ( Transform Target  ){
		DistancePlayer = Vector3.Distance( Target.position, transform.position);	
		if (FeelEnemy)
		{
			Vector3 forward =  EnemyTargetDir.TransformDirection(Vector3.forward);
			// The angle is measured to this object's position, not the target's. When FeelEnemy is
			// false, both flags keep their last values.
			Vector3 targetDirection = ( transform.position - EnemyTargetDir.position ).normalized;
			float angle = Vector3.Angle(targetDirection, forward);	
			// Angles from AngleMin to AngleMax inclusive set neither flag: with the defaults, 90
			// degrees leaves both false.
			if (angle < AngleMin) {
				//debug
				Debug.DrawRay(Target.position, targetDirection, Color.black);
				FrontEnemy = true;
			}else{
				FrontEnemy = false;
			}							
			if (angle > AngleMax) {
				//debug
				Debug.DrawRay(Target.position, targetDirection, Color.white);
				BackEnemy = true;
			}else{
				BackEnemy = false;
			}				
		}
	}	
}
