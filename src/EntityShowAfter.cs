/*
 * Shows ObjectToShow when the Player enters or leaves this trigger and the boss health read from
 * the HUD is below LifeTo, and hides it otherwise.
 */
using UnityEngine;

[System.Serializable]
public class EntityShowAfter : MonoBehaviour {
	public GameObject ObjectToShow;
	public float LifeTo;
	public bool IfByBossLife = true;
	
	private GuiHud GUIGet;
	
	public virtual  void  Start (){
		if (!GUIGet) {
			GUIGet = (GuiHud) GameObject.FindWithTag("HUDGUI").GetComponent(typeof(GuiHud));
		}
	}
	
	public virtual  void  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.tag == "Player" && IfByBossLife) {
			// The comparison is strict, so a health exactly equal to LifeTo hides the object. When
			// IfByBossLife is false, neither handler does anything.
			if (GUIGet.HealthBossValue < LifeTo) {
				ObjectToShow.SetActive(true);
			}else{
				ObjectToShow.SetActive(false);
			}
		}
	}
	
	public virtual  void  OnTriggerExit ( Collider other  ){
		if (other.gameObject.tag == "Player" && IfByBossLife) {
			if (GUIGet.HealthBossValue < LifeTo) {
				ObjectToShow.SetActive(true);
			}else{
				ObjectToShow.SetActive(false);
			}
		}
	}
}
