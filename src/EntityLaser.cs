/*
 * Moves a laser beam along a loop of patrol points and animates its LineRenderer with a scrolling
 * texture and a pulsing width. Each unpaused frame, Update animates the beam, steps MoveSys, then
 * raycasts forward up to LaserDist against AccepMask. A hit on a collider tagged "Player" triggers
 * every listed EntityExplo and sets IExploAll here and on each laser in LasersGroup, which hides
 * those beams from then on. A coroutine started in Start slowly drifts the scroll factor and the
 * minimum width.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EntityLaser : MonoBehaviour {
	private Transform EnemyTarget;
	private PlayerCharacter PlayerComp;
	private LineRenderer lRenderer;
	public float scrollSpeed = 0.5f;
	public float pulseSpeed = 1.5f;
	public float maxWidth = 0.5f;
	public float minWidth = 0.2f;
	private float aniTime;
	private float aniDir = 1;
	public PatrolHere[] pointMove;
	public float MinDist = 0.1f;
	public float LaserDist = 15.2f;
	public float Speed = 1;
	private int IndexToMove;
	public EntityExplo[] ObjToExplo;
	public EntityLaser[] LasersGroup;
	public LayerMask AccepMask;
	public bool IExploAll;
	private float TimeChagePointPatrol;
	public virtual void Start () {
		// Needs an object tagged "Player" carrying a PlayerCharacter component, or Start throws.
		if (!EnemyTarget) EnemyTarget = GameObject.FindWithTag("Player").transform;
		PlayerComp = (PlayerCharacter)EnemyTarget.GetComponent( typeof(PlayerCharacter) );
		lRenderer = gameObject.GetComponent( typeof(LineRenderer) ) as LineRenderer;
	
		aniTime = 0;
		StartCoroutine(ChoseNewAnimationTargetCoroutine());
	}
	
	public virtual void Update () {
		// The first else belongs to the pointMove check and the second to IExploAll, so the beam
		// is hidden when there are no patrol points or after an explosion; while paused it is left
		// as it was.
		if (!IExploAll)
		if (pointMove.Length > 0 ) {
			if (!GlobalStatics.OnPause) {
				lRenderer.enabled = true;
				var dt = Time.deltaTime;
				var offset = renderer.material.mainTextureOffset.x + dt * aniDir * scrollSpeed;
				renderer.material.mainTextureOffset = new Vector2(offset, renderer.material.mainTextureOffset.y);
				renderer.material.SetTextureOffset("_NoiseTex", new Vector2(-Time.time * aniDir * scrollSpeed, 0));
				// PingPong cycles 0→1→0; with minWidth 0.2 and maxWidth 0.5 the width swings
				// between 0.1 and 0.5.
				var width = Mathf.PingPong(Time.time * pulseSpeed, 1);
				width = Mathf.Max(minWidth, width) * maxWidth;
				lRenderer.SetWidth(width, width);
				
				MoveSys();
				
				RaycastHit hit;
				var forward = transform.TransformDirection (Vector3.forward);
				if (Physics.Raycast (transform.position, forward, out hit, LaserDist, AccepMask)) {
					Debug.DrawRay(transform.position, forward * LaserDist, Color.green);
					if (hit.collider.tag == "Player") {
						Debug.DrawRay(transform.position, forward * LaserDist, Color.blue);
						// With an empty ObjToExplo a hit does nothing and the laser keeps running.
						if (ObjToExplo.Length > 0) {
							ExploAll();
							IExploAll = true;
						}
					}
				}
	
			}
		} else {
			lRenderer.enabled = false;
		}
		else {
			lRenderer.enabled = false;
		}
	}
	
	public virtual void ExploAll () {
		for (var i = 0; i < ObjToExplo.Length; i++) {
			StartCoroutine(ObjToExplo[i].ExploNow());
		}
		if (LasersGroup.Length > 0) {
			for (var j = 0; j < LasersGroup.Length; j++) {
				LasersGroup[j].IExploAll = true;
			}
		}
	}
	
	public virtual void MoveSys () {
		transform.position = Vector3.Slerp(transform.position, pointMove[IndexToMove].PatrolPoint.position, Time.deltaTime*Speed);
		var Dist = Vector3.Distance(transform.position, pointMove[IndexToMove].PatrolPoint.position);
		if (Dist <= MinDist) {
			// The last point wraps to index 0 as soon as it is reached, without waiting its
			// TimeWaitHere.
			if (IndexToMove >= pointMove.Length-1) {
				IndexToMove = 0;
				return;
			}
			if (Time.time > TimeChagePointPatrol + pointMove[IndexToMove].TimeWaitHere) {
				IndexToMove ++;
			}
		} else {
			// Refreshed every frame while away from the point, so it holds the arrival time that
			// the wait is measured from.
			TimeChagePointPatrol = Time.time;
		}
	}
	
	public virtual IEnumerator ChoseNewAnimationTargetCoroutine () {
		for (; ; ) {
			// Blends in 10% of a random value from 0.5–1.5, so starting at 1, aniDir stays in that
			// range and the scroll never reverses.
			aniDir = aniDir * 0.9f + UnityEngine.Random.Range( 0.5f, 1.5f ) * 0.1f;
			yield return null;
			minWidth = minWidth * 0.8f + UnityEngine.Random.Range( 0.1f, 1 ) * 0.2f;
			// Waits between 0 and 2 seconds.
			yield return new WaitForSeconds( 1 + UnityEngine.Random.value * 2 - 1 );
		}
	}
}
