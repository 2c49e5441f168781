// Plain stand-in for the IOSPostEffects plug-in (a camera post-effect renderer, outside code that can't be had): it keeps its settings and renders nothing.
using UnityEngine;

public class IOSPostEffects : MonoBehaviour {
	public bool UseIOSPostEffects;
	public RenderTexture cameraRenderTexture;
	public Material cameraBlitMat;
}
