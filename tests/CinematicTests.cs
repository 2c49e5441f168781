/*
 * Builds a cinematic trigger around the player's start in Chapter01 and checks how the player, the
 * HUD and an animated prop respond to sequence and simple cinematics. Trigger makes the box, its
 * Open clip, a start point and the prop with its Fall clip. Secuence adds the flags that start the
 * sequence without a press, and steps half a second so the sequence is already showing when a test
 * begins. Tests then press buttons through Play.Press or Input and step time to reach each
 * outcome.
 */
using UnityEngine;
using Xunit;

// J22: TriggerCinematic with the player's Cinematics.
public class CinematicTests
{
	/// <summary>
	/// Resolved by name on every read, so it always refers to the current scene's player.
	/// </summary>
	static PlayerCharacter Player { get { return Play.Get<PlayerCharacter>("Player"); } }

	// A trigger around the player's start, with an animated prop under it that starts hidden.
	static TriggerCinematic Trigger(TypeCinematic type, out EntityKinematic prop)
	{
		GameObject go = Scenes.Obj("Cinematic", null, 0, 1, 0);
		Scenes.Box(go, new Vector3(6, 4, 6), true);
		Scenes.Add<Animation>(go).clip = Scenes.Clip("Open", 4);
		TriggerCinematic trigger = Scenes.Add<TriggerCinematic>(go);
		trigger.TypeOfCinematicTrigger = type;
		// StartPos is 1 along z under a trigger at (0, 1, 0), so a started sequence is expected to
		// put the player at (0, 1, 1).
		trigger.StartPosSecuence = Scenes.Obj("StartPos", go.transform, 0, 0, 1).transform;
		GameObject propObj = Scenes.Render(Scenes.Obj("Prop", go.transform, 2, 0, 0), "Prop");
		Scenes.Add<Animation>(propObj).clip = Scenes.Clip("Fall", 4);
		prop = Scenes.Add<EntityKinematic>(propObj);
		prop.IfUseAnimation = true;
		prop.UseTime = 1;
		return trigger;
	}

	static TriggerCinematic Secuence(out EntityKinematic prop)
	{
		TriggerCinematic trigger = Trigger(TypeCinematic.Secuence, out prop);
		// The BtnC-started test sets only IfBegginOne; these three flags together let the sequence
		// appear after the half-second run with no press.
		trigger.NeedApproved = true;
		trigger.IfBegginOne = true;
		trigger.SecuenceAutoPlay = true;
		Play.Run(0.5f);
		return trigger;
	}

	[Fact]
	public void ASecuencePlayedRightEndsItsCinematicAndStaysOff()
	{
		Play.Scene("Chapter01");
		EntityKinematic prop;
		TriggerCinematic trigger = Secuence(out prop);
		GuiHud hud = Player.MyGUI;
		Assert.True(hud.ShowSecuence && hud.IsKinematic && Player.IsCinematic);
		Assert.True(prop.renderer.enabled && prop.animation.isPlaying);
		Assert.Equal(new Vector3(0, 1, 1), Player.transform.position);

		// Pressing every button of MySecuence in order is the right entry; afterwards the
		// trigger's collider is off, so it cannot start again.
		foreach (string button in hud.MySecuence)
			Play.Press(button);
		Play.Run(0.5f);

		Assert.False(trigger.collider.enabled);
		Assert.False(Player.IsCinematic || hud.ShowSecuence || hud.IsKinematic);
		Play.Run(3);
		// Three seconds after a right entry the prop has been deactivated.
		Assert.False(prop.gameObject.activeSelf);
	}

	[Fact]
	public void ASecuencePlayedWrongFailsAndRestartsItsProps()
	{
		Play.Scene("Chapter01");
		EntityKinematic prop;
		TriggerCinematic trigger = Secuence(out prop);
		GuiHud hud = Player.MyGUI;

		// Presses whichever of BtnA and BtnB differs from the first expected button, so the first
		// press is wrong whatever the sequence is.
		Play.Press(hud.MySecuence[0] == "BtnA" ? "BtnB" : "BtnA");
		Play.Run(0.1f);
		Assert.True(hud.BadBtnSecuence);
		Assert.True(Player.GetComponent<Cinematics>().FailKinematic);

		// The timings: 2.2 s after the failure the prop's animation has stopped, and a second
		// later it is hidden and the collider is back on for a retry.
		Play.Run(2.2f);
		Assert.False(prop.animation.isPlaying);
		Play.Run(1);
		Assert.False(prop.renderer.enabled);
		Assert.True(trigger.collider.enabled);
	}

	[Fact]
	public void AfterAFailedSecuenceThePlayerWalksOutAndBackAndCStartsANewOne()
	{
		Play.Scene("Chapter01");
		EntityKinematic prop;
		TriggerCinematic trigger = Trigger(TypeCinematic.Secuence, out prop);
		trigger.IfBegginOne = true;
		GuiHud hud = Player.MyGUI;
		Play.Run(0.5f);
		// The first attempt is failed on purpose, then the player steps out and back (axis -1 then
		// 1, 0.6 s each); the second attempt only checks that BtnC opened a fresh, empty sequence
		// and breaks before any press.
		for (int attempt = 0; attempt < 2; attempt++)
		{
			Input.SetButton("BtnC", true);
			Play.Run(0.1f);
			Input.SetButton("BtnC", false);
			Assert.True(hud.ShowSecuence && Player.IsCinematic);
			Assert.Empty(hud.MyCurrentSecuence);
			if (attempt == 1)
				break;
			Play.Press(hud.MySecuence[0] == "BtnA" ? "BtnB" : "BtnA");
			Play.Run(0.2f);
			foreach (float h in new[] { -1f, 1f })
			{
				Input.SetAxis("Horizontal", h);
				Play.Run(0.6f);
			}
			Input.SetAxis("Horizontal", 0);
			Play.Run(0.1f);
			Assert.False(hud.ShowSecuence);
		}
		foreach (string button in hud.MySecuence)
			Play.Press(button);
		Play.Run(0.5f);
		Assert.False(trigger.collider.enabled || Player.IsCinematic);
	}

	[Fact]
	public void TheCountdownFailsASecuenceLeftUnfinished()
	{
		Play.Scene("Chapter01");
		EntityKinematic prop;
		Secuence(out prop);
		// Only the first right button is pressed; 3 s without the rest is expected to end in
		// BadSecuence.
		Play.Press(Player.MyGUI.MySecuence[0]);
		Play.Run(3);
		Assert.True(Player.MyGUI.BadSecuence);
		Assert.True(Player.GetComponent<Cinematics>().FailKinematic);
	}

	[Fact]
	public void ASimpleCinematicPlaysThePlayersClipAndReleasesHimAtDestroyAt()
	{
		Play.Scene("Chapter01");
		EntityKinematic prop;
		TriggerCinematic trigger = Trigger(TypeCinematic.Simple, out prop);
		trigger.CinematicPlay = "Dance";
		trigger.AnimTo = trigger.transform;
		trigger.AnimName = "Open";
		trigger.DestroyAffterAnim = true;
		trigger.DestroyAt = 1;
		// AddClip registers the trigger's own clip under AnimName, and the Dance clip on the
		// player's skin is the one CinematicPlay names.
		trigger.AnimTo.animation.AddClip(trigger.AnimTo.animation.clip, "Open");
		trigger.SoundTo.ASource = Scenes.Add<AudioSource>(trigger.gameObject);
		trigger.SoundTo.AClip = Scenes.Sound("Door");
		Player.MyAnimSkin.animation.AddClip(Scenes.Clip("Dance", 3), "Dance");
		Play.Run(1);
		Assert.False(Player.IsCinematic);

		Input.SetButton("BtnC", true);
		Play.Run(0.1f);
		Input.SetButton("BtnC", false);
		Assert.True(Player.IsCinematic);
		Assert.True(Player.MyAnimSkin.animation.IsPlaying("Dance"));
		// Exactly one log entry may record the door sound, so starting the cinematic plays it
		// once.
		Assert.Single(Engine.AudioLog, "PlayOneShot Door");

		// With DestroyAt = 1, the 1.2 s run passes that point: the player is released and the
		// trigger is switched off.
		Play.Run(1.2f);
		Assert.False(Player.IsCinematic);
		Assert.False(trigger.collider.enabled);
		Assert.False(Player.GetComponent<Cinematics>().PlayCinematic);
	}
}
