using UnityEngine;
using System.Collections;

/// <summary>
/// The player's side of the cinematic triggers. TriggerCinematic fills CallCinematic, PlayCinematic,
/// TypeOfCinematic and StartPosSecuenceKinematics; once PlayerCharacter.IsCinematic is set, a Simple or IMove
/// cinematic plays the player's clip CallCinematic, and a Secuence runs the HUD's five-button prompt
/// and reports the result in WillEndKinematic or FailKinematic.
/// </summary>
[System.Serializable]
public class Cinematics : MonoBehaviour
{
	public string CallCinematic;
	public bool PlayCinematic;
	public TypeCinematic TypeOfCinematic;
	public Transform StartPosSecuenceKinematics;
	public bool WillEndKinematic;
	public bool FailKinematic;
	public float KinematicSpeed = 1;

	private PlayerCharacter PlayerComp;
	private bool IsSecuenceOn;

	public void Start () {
		PlayerComp = (PlayerCharacter)GetComponent(typeof(PlayerCharacter));
	}

	public void Update () {
		if (!PlayCinematic || !PlayerComp.IsCinematic)
			return;
		if (TypeOfCinematic != TypeCinematic.Secuence)
		{
			// PlayerCharacter does not animate the player during a cinematic, so its clip is played here.
			if (PlayerComp.MyAnimSkin.animation[CallCinematic])
				PlayerComp.MyAnimSkin.animation.CrossFade(CallCinematic);
			return;
		}
		GuiHud MyGUI = PlayerComp.MyGUI;
		if (!IsSecuenceOn)
		{
			if (StartPosSecuenceKinematics)
				transform.position = StartPosSecuenceKinematics.position;
			MyGUI.IsKinematic = true;
			MyGUI.MySecuence = new string[5];
			for (int i = 0; i < 5; i++)
				MyGUI.MySecuence[i] = Random.value < 0.5f ? "BtnA" : "BtnB";
			MyGUI.MyCurrentSecuence = new string[0];
			MyGUI.ShowSecuence = true;
			IsSecuenceOn = true;
		}
		if (WillEndKinematic || FailKinematic)
		{
			// A failed run gives the player back his moves, so he can walk out and the trigger
			// re-arms for another try.
			if (FailKinematic)
				PlayerComp.IsCinematic = false;
			return;
		}
		string Press = null;
		if (Input.GetButtonDown("BtnA") || MyGUI.BtnAIsPressed)
			Press = "BtnA";
		else if (Input.GetButtonDown("BtnB") || MyGUI.BtnBIsPressed)
			Press = "BtnB";
		if (Press != null)
		{
			string[] Pressed = new string[MyGUI.MyCurrentSecuence.Length + 1];
			MyGUI.MyCurrentSecuence.CopyTo(Pressed, 0);
			Pressed[Pressed.Length - 1] = Press;
			MyGUI.MyCurrentSecuence = Pressed;
			MyGUI.SetCurrentSecBtnsImage();
		}
		if (MyGUI.BadBtnSecuence || MyGUI.BadSecuence)
			FailKinematic = true;
		else if (MyGUI.MyCurrentSecuence.Length >= 5)
			WillEndKinematic = true;
	}

	/// <summary>
	/// Waits a frame, so the trigger that starts it still reads the result, then clears the prompt
	/// and the flags and gives the player back its moves.
	/// </summary>
	public IEnumerator Restart () {
		yield return null;
		GuiHud MyGUI = PlayerComp.MyGUI;
		MyGUI.ShowSecuence = false;
		MyGUI.IsKinematic = false;
		MyGUI.MyCurrentSecuence = new string[0];
		MyGUI.BadSecuence = false;
		MyGUI.BadBtnSecuence = false;
		WillEndKinematic = false;
		FailKinematic = false;
		IsSecuenceOn = false;
		PlayerComp.BlockFrontMove = false;
		PlayerComp.BlockSideMove = false;
	}
}
