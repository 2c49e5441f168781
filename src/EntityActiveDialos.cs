/*
 * A one-shot trigger: when the player enters, it makes the HUD (found by the HUDGUI tag in Start)
 * show dialog IndexOfDialog, then switches itself off after 0.05 seconds. As a checkpoint it also
 * shows a subtitle and moves the player's respawn position to this trigger.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EntityActiveDialos : MonoBehaviour
{
	public int IndexOfDialog;

	public bool IfCheckPoint;

	private GuiHud GUIGet;

	public virtual void Start()
	{
		if (!GUIGet)
		{
			GUIGet = (GuiHud)GameObject.FindWithTag("HUDGUI").GetComponent(typeof(GuiHud));
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			GUIGet.CurrentDialogIndex = IndexOfDialog;
			GUIGet.DialogsInGame();
			StartCoroutine(NoShow());
			if (IfCheckPoint)
			{
				// Run by the HUD: this object switches off before the subtitle is cleared.
				GUIGet.StartCoroutine(GUIGet.ShowSubTitle("CHECK POINT", 2f));
				((PlayerCharacter)other.collider.GetComponent(typeof(PlayerCharacter))).IniGamePos = transform.position;
			}
		}
	}

	public virtual IEnumerator NoShow()
	{
		yield return new WaitForSeconds(0.05f);
		gameObject.SetActive(false);
	}
}
