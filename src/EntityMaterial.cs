/*
 * Switches a renderer between its own material and a translucent copy of ToMaterial according to
 * IsFrontCamera, moving alpha at 8 per second and restoring the original once alpha is back at 1.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityMaterial : MonoBehaviour {
	public Renderer ObjRender;
	public Material ToMaterial;
	private Material CurrentMaterial;
	public bool IsFrontCamera;
	private int fadeSpeed = 8;
	private float alpha = 1;
	private int fadeDir = -1;
	public virtual void Start () {
		alpha = 1;
		CurrentMaterial = ObjRender.material;
		// Its own copy, whose alpha is set each frame without making a new material.
		ToMaterial = new Material(ToMaterial);
	}
	
	public virtual void fadeIn () {
		fadeDir = -1;
	}
	
	public virtual void fadeOut () {
		fadeDir = +1;
	}
	
	public virtual void Update () {
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		if (IsFrontCamera) {
			fadeIn();
			ObjRender.material = ToMaterial;
			var TheColor = ToMaterial.color;
			// In front, alpha falls to 0, so the copy settles at 0.2 opacity.
			TheColor.a = alpha + 0.2f;
			ToMaterial.color = TheColor;
		}
		else {
			fadeOut();
			// From 0, alpha takes 0.125 s to reach 1 before the original material returns.
			if (alpha >= 1) {
				ObjRender.material = CurrentMaterial;
			} else {
				ObjRender.material = ToMaterial;
				var TheColor = ToMaterial.color;
				TheColor.a = alpha - 0.5f;
				ToMaterial.color = TheColor;
				}
		}
	}
}
