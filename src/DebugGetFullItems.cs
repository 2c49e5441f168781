/*
 * Exposes five medal flags, a score and a Leon flag as public fields, and looks up the GuiHud on
 * the object tagged HUDGUI.
 */
using System;
using UnityEngine;

[Serializable]
public class DebugGetFullItems : MonoBehaviour
{
	public bool Medalla1;

	public bool Medalla2;

	public bool Medalla3;

	public bool Medalla4;

	public bool Medalla5;

	public float Score;

	public bool Leon;

	private GuiHud GUIGet;

	public virtual void Start()
	{
		if (!GUIGet)
		{
			// An object tagged HUDGUI must exist, since FindWithTag returns null otherwise.
			GUIGet = (GuiHud)GameObject.FindWithTag("HUDGUI").GetComponent(typeof(GuiHud));
		}
		// Deactivates itself as soon as it starts, after caching the HUD.
		gameObject.SetActive(false);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
		}
	}
}
