/*
 * Keeps an explosion's crater mark on the ground beneath it and reacts when the mark leaves the
 * main camera's view. Update first runs Performance, which resets IsExplo once the mark is out of
 * view. It then re-snaps the mark with ShadowMat: every frame for grenades, otherwise only while
 * IsExplo is false.
 */
using System;
using UnityEngine;

[Serializable]
public class Crater : MonoBehaviour
{
	public float CraterDepth = 0.1f;

	private bool IsExplo;

	public EntityExplo MyBase;

	public LayerMask AccepMask;

	public virtual void ShadowMat()
	{
		RaycastHit raycastHit = default(RaycastHit);
		Vector3 direction = transform.TransformDirection(Vector3.down);
		// Only surfaces in AccepMask within 40 units count. On a miss the transform is left as it
		// is, but IsExplo still becomes true, so non-grenade marks stop retrying.
		if (Physics.Raycast(transform.position, direction, out raycastHit, 40f, AccepMask))
		{
			Debug.DrawRay(transform.position, direction * raycastHit.distance, Color.green);
			transform.localRotation = UnityEngine.Quaternion.FromToRotation(Vector3.up, raycastHit.normal);
			transform.position = raycastHit.point;
			Vector3 position = transform.position;
			position.y += CraterDepth;
			transform.position = position;
		}
		IsExplo = true;
	}

	public virtual void Update()
	{
		Performance();
		if (MyBase)
		{
			if (MyBase)
			{
				switch (MyBase.MyType)
				{
				case ExploType.GRENADES:
					ShadowMat();
					break;
				case ExploType.OIL_BARREL:
				case ExploType.TRAPS:
					if (!IsExplo)
					{
						ShadowMat();
					}
					break;
				}
			}
		}
		else if (!IsExplo)
		{
			ShadowMat();
		}
	}

	public virtual void Performance()
	{
		Vector3 from = Camera.main.transform.TransformDirection(Vector3.forward);
		Vector3 to = transform.position - Camera.main.transform.position;
		float angle = Vector3.Angle(to, from);
		// Vector3.Angle returns 0 to 180 degrees; with fieldOfView 60, a mark 70 degrees off the
		// camera's forward counts as out of view.
		if (!(angle < Camera.main.fieldOfView))
		{
			if (MyBase)
			{
				switch (MyBase.MyType)
				{
				case ExploType.GRENADES:
					MyBase.RestartHidde();
					break;
				case ExploType.OIL_BARREL:
				case ExploType.TRAPS:
					gameObject.SetActive(false);
					break;
				}
			}
			IsExplo = false;
		}
	}
}
