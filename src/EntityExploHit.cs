/*
 * Passes damage and chain blasts from a hit part to its parent EntityExplo.
 */
using UnityEngine;

[System.Serializable]
public class EntityExploHit : MonoBehaviour
{
	public EntityExplo DadExplo;
	
	public virtual void AddHurt (float Power)
	{
		DadExplo.HitLife = DadExplo.HitLife - Power;
		DadExplo.AddExplo();
	}
	
	public virtual void AddExplo ()
	{
		DadExplo.IsExploByOther = true;
		StartCoroutine(DadExplo.ExploNow());	
	}
}
