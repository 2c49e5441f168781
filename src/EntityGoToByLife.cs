/*
 * Inspector-editable pair: a target Transform and its ChanceByLife value.
 */
using UnityEngine;
[System.Serializable]
public class EntityGoToByLife 
{
	
	public Transform PointToGo;
	public float ChanceByLife;
	
}
