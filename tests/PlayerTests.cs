/*
 * Builds the sample chapters with Play.Scene and adds objects through the Scenes helpers: pickups,
 * a pistol with its pickup trigger and bullet pool, and mines. The player then drives them with
 * axes, button presses, joystick touches and HUD taps. Tests check the PlayerCharacter, its HUD
 * (MyGUI), camera, animation and GlobalStatics. Objects are added after Play.Scene and before the
 * first Run, so the scene's scripts wake with them in place. Within polls a condition frame by
 * frame, so tests can wait for timed states without fixing exact frame counts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J14-J20: the player (PlayerCharacter) in the sample level, with pickups, a gun, traps and finish lines built by
// the Scenes helpers, played through the frame loop with buttons, axes and the HUD's controls.
public class PlayerTests
{
	// The sample level; its enemy waits far behind the player unless a test wants it.
	static PlayerCharacter Level(string scene = "Chapter01", bool enemy = false)
	{
		Play.Scene(scene);
		if (!enemy)
			GameObject.FindWithTag("Enemy").transform.position = new Vector3(0, 1, -55);
		return Play.Get<PlayerCharacter>("Player");
	}

	static Animation Anim(PlayerCharacter p) { return p.MyAnimSkin.animation; }

	static void Walk(float h, float seconds)
	{
		// The axis is reset to zero afterwards, so the next step of a test starts with no
		// horizontal input.
		Input.SetAxis("Horizontal", h);
		Play.Run(seconds);
		Input.SetAxis("Horizontal", 0);
	}

	// Runs frames until cond holds; false if it never did within that time.
	static bool Within(float seconds, Func<bool> cond)
	{
		// Each step is one 0.02 s frame, so Within(1, …) runs 50 frames. The condition is checked
		// once more after the loop, so a state reached on the last frame still counts.
		for (float t = 0; t < seconds; t += 0.02f)
		{
			if (cond()) return true;
			Play.Run(0.02f);
		}
		return cond();
	}

	static UIButton HudButton(string image)
	{
		// This searches all toolkit objects, hidden ones included, unlike Play.Tap. That lets a
		// test read a HUD button's hidden flag.
		return UI.firstToolkit.objects.OfType<UIButton>().First(b => b.imageName == image);
	}

	static EntityGetting Pickup(ItemType type, float z, int value, int secret = 0)
	{
		// The pickup sits at x 0, y 1, on the line the player walks along z. GetThis is the amount
		// it gives, and MySecretIndex picks its slot in a level's secret array.
		GameObject go = Scenes.Render(Scenes.Obj(type + "Item", null, 0, 1, z), type.ToString());
		Scenes.Box(go, Vector3.one, true);
		Scenes.Add<AudioSource>(go);
		EntityGetting item = Scenes.Add<EntityGetting>(go);
		item.MyItem = type;
		item.GetThis = value;
		item.MySecretIndex = secret;
		item.GetSound = Scenes.Sound("Get");
		item.ParticleExplo = Scenes.Fx("GetFx", go.transform);
		return item;
	}

	// An ultra combo for those presses; it needs 0.9 of the power bar, its default.
	static UltraKeyCombo Tornado(params string[] buttons)
	{
		return Scenes.Filled(new UltraKeyCombo { ComboName = "Tornado", buttons = buttons,
			AnimClip = Scenes.Clip("Tornado", 1.5f), MakeParticleTime = 0.2f, EndParticleTime = 0.6f, DistMove = 1 });
	}

	// A pistol lying on the ground with its pickup trigger, and a pool of four bullets.
	static EntityPlayerShoot Gun(float z, int ammo)
	{
		GameObject gun = Scenes.Obj("Pistol", null, 0, 1, z);
		Scenes.Add<Rigidbody>(gun);
		Scenes.Add<Animation>(gun);
		Scenes.Add<AudioSource>(gun);
		EntityPlayerShoot shoot = Scenes.Add<EntityPlayerShoot>(gun);
		// BulletShoot is the pistol's ammo and counts down one per shot. The 4-wide pickup trigger
		// is crossed by a short walk along z.
		shoot.BulletShoot = ammo;
		shoot.GunRenderer = Scenes.Render(Scenes.Obj("GunBody", gun.transform), "Gun").renderer;
		shoot.GunDissolveMat = Scenes.Mat("Dissolve");
		shoot.LightShoot = Scenes.Add<Light>(Scenes.Obj("Flash", gun.transform));
		shoot.IniShoot = Scenes.Obj("Muzzle", gun.transform, 0, 0, 0.5f).transform;
		shoot.ObjToSelect = Scenes.Obj("Select", gun.transform);
		shoot.BulletSound.AClip = Scenes.Sound("Shot");
		shoot.EmptySound.AClip = Scenes.Sound("Empty");
		GameObject pick = Scenes.Obj("GunPickup", gun.transform);
		shoot.TriggerCollider = Scenes.Box(pick, new Vector3(4, 2, 1), true);
		Scenes.Add<AudioSource>(pick);
		EntityGetting item = Scenes.Add<EntityGetting>(pick);
		item.MyItem = ItemType.Weapon;
		item.IfItem = false;
		item.RootObj = gun.transform;
		item.ObjName = "Pistol";
		item.GetSound = Scenes.Sound("GunGet");
		item.PlayerAnimationSR = new[] { Scenes.Clip("Gun-Pistol", 0.3f), Scenes.Clip("Gun-Pistol-Idle", 1),
			Scenes.Clip("Gun-Pistol-Run", 0.6f), Scenes.Clip("Gun-Pistol-Walk", 1) };
		for (int i = 0; i < 4; i++)
		{
			// After the first shot, the test finds exactly one Bullet-tagged object by tag.
			GameObject b = Scenes.Obj("Bullet" + i);
			b.tag = "Bullet";
			Scenes.Add<SimpleBullet>(b);
		}
		return shoot;
	}

	// A mine that hits the player who steps off it with that PlayerAnimsHit name.
	static Trap Mine(float z, string hit)
	{
		GameObject go = Scenes.Obj("Mine", null, 0, 1, z);
		Scenes.Box(go, new Vector3(4, 2, 1), true);
		Trap trap = Scenes.Add<Trap>(go);
		trap.AnimPlay = hit;
		// Power 0.1 is the health a hit takes: the first mine leaves the bar between 0.85 and
		// 0.95.
		trap.Power = 0.1f;
		trap.MyRender = Scenes.Obj("MineBody", go.transform).transform;
		trap.ExploSound.ASource = Scenes.Add<AudioSource>(go);
		trap.ExploSound.AClip = Scenes.Sound("Blast");
		trap.ExploPrefab = Scenes.Fx("BlastFx", go.transform);
		trap.CraterPrefab = Scenes.Obj("Crater", go.transform).transform;
		return trap;
	}

	// ---- J14 Moving ----

	[Fact]
	public void AxesAndStickMoveAndTurnThePlayerWhoJumpsOncePerPressAndFeelsAWall()
	{
		PlayerCharacter p = Level();
		Transform t = p.transform;
		// This wall is solid (not a trigger) at z 7. The stick held right stops the player between
		// z 5.9 and 6.1, with FrontObstacle set.
		Scenes.Box(Scenes.Obj("Wall", null, 0, 1, 7), new Vector3(4, 2, 1), false);
		Play.Run(0.4f);

		Walk(1, 0.1f);
		Assert.True(t.position.z > 1);
		Walk(-1, 0.4f);
		Assert.True(t.position.z < 0);
		// Walking toward negative z turns the skin to about 180 degrees. DeltaAngle later maps a
		// yaw such as 350 to -10, so facing forward passes from either side of zero.
		Assert.InRange(p.MyAnimSkin.localEulerAngles.y, 170, 190);

		UIJoystick stick = UI.firstToolkit.objects.OfType<UIJoystick>().First();
		UI.firstToolkit.touchDown(stick.restScreenPoint + new Vector2(60, 0));
		Assert.True(Within(1, () => p.FrontObstacle));
		UI.firstToolkit.touchUp();
		Assert.InRange(t.position.z, 5.9f, 6.1f);
		Assert.InRange(Mathf.DeltaAngle(0, p.MyAnimSkin.localEulerAngles.y), -10, 10);
		Walk(-1, 0.1f);
		Play.Run(0.5f);
		Assert.False(p.FrontObstacle);

		// Holding jump gives a single jump: the player is back at y 1 within 0.9 s and stays there
		// while the button is held. A release of one frame allows the next jump.
		Input.SetButton("BtnJump", true);
		Play.Run(0.3f);
		Assert.True(t.position.y > 2);
		Play.Run(0.6f);
		Assert.Equal(1, t.position.y, 2);
		Play.Run(0.4f);
		Assert.Equal(1, t.position.y, 2);
		Input.SetButton("BtnJump", false);
		Play.Run(0.02f);
		Input.SetButton("BtnJump", true);
		Play.Run(0.3f);
		Assert.True(t.position.y > 2);
	}

	[Fact]
	public void APartPushOfTheStickMovesThePlayerInEveryDirection()
	{
		// Pushes of 30 pixels, half the 60 used above, in each of four directions. Each push gets
		// a fresh level.
		foreach (Vector2 push in new[] { new Vector2(30, 0), new Vector2(-30, 0), new Vector2(0, -30), new Vector2(0, 30) })
		{
			PlayerCharacter p = Level();
			Play.Run(0.4f);
			Vector3 from = p.transform.position;
			UIJoystick stick = UI.firstToolkit.objects.OfType<UIJoystick>().First();
			UI.firstToolkit.touchDown(stick.restScreenPoint + push);
			Play.Run(0.5f);
			UI.firstToolkit.touchUp();
			Assert.True(Vector3.Distance(from, p.transform.position) > 1, "push " + push);
		}
	}

	[Fact]
	public void OnlyAFallDeeperThanTheThresholdHurtsAndPlaysAHit()
	{
		foreach (float height in new[] { 8f, 20f })
		{
			PlayerCharacter p = Level();
			p.transform.position = new Vector3(0, 1 + height, 0);
			Play.Run(2);
			Assert.Equal(1, p.transform.position.y, 2);
			// The branch reads the player's own threshold, so the 8 and 20 falls are judged
			// against it. A hurting fall leaves health between 0.55 and 0.65, with E_FightA as the
			// hit.
			if (height < p.fallingDamageThreshold)
				Assert.Equal(1, p.MyGUI.HealthValue);
			else
			{
				Assert.InRange(p.MyGUI.HealthValue, 0.55f, 0.65f);
				Assert.Equal("E_FightA", p.PTypeAnimHitTo);
			}
		}
	}

	[Fact]
	public void GroundTaggedSlideCarriesThePlayerOffWithoutInput()
	{
		foreach (bool slide in new[] { false, true })
		{
			PlayerCharacter p = Level();
			p.slideOnTaggedObjects = slide;
			// The ramp's box is centred at y -0.25 and is 0.7 tall, under the player placed at z
			// 10. Only with sliding on does the player play Falling and drift below z 8 with no
			// input.
			GameObject ramp = Scenes.Obj("Ramp", null, 0, -0.25f, 10);
			ramp.tag = "Slide";
			Scenes.Box(ramp, new Vector3(4, 0.7f, 4), false);
			p.transform.position = new Vector3(0, 1.2f, 10);
			Play.Run(0.4f);
			if (slide)
				Assert.True(Anim(p).IsPlaying("Falling"));
			Play.Run(1);
			Assert.Equal(slide, p.transform.position.z < 8);
		}
	}

	[Fact]
	public void WalkingOffTheGroundsSideEdgeThePlayerFalls()
	{
		PlayerCharacter p = Level();
		p.slideOnTaggedObjects = true;
		Play.Run(0.4f);
		// The vertical axis moves the player along x. After 2.5 s the player is past |x| 10.5 and
		// below y -1, off the ground's side edge.
		Input.SetAxis("Vertical", 1);
		Play.Run(2.5f);
		Input.SetAxis("Vertical", 0);
		Assert.True(Math.Abs(p.transform.position.x) > 10.5f && p.transform.position.y < -1, "at " + p.transform.position);
	}

	// ---- J15 Combos and fighting ----

	[Fact]
	public void PressesPlayTheirCombosWhoseBlowsLandAndScoreWhenTheChainEnds()
	{
		PlayerCharacter p = Level(enemy: true);
		// At 50 life the enemy outlasts the chain, so the hit count keeps rising across all three
		// presses.
		GameObject.FindWithTag("Enemy").GetComponent<EntityHealth>().Life = 50;
		p.Combos = p.Combos.Append(Scenes.Filled(new KeyCombo { ComboName = "Uppercut", buttons = new[] { "BtnA", "BtnA" },
			AnimClip = Scenes.Clip("Uppercut", 0.6f), ThirdPunch = true, MakeParticleTime = 0.2f, DistMove = 1 })).ToArray();
		Play.Run(1.8f);
		Walk(1, 0.08f);

		Input.PressButton("BtnA");
		Play.Run(0.02f);
		Assert.Equal(new[] { "BtnA" }, p.buttons);
		Assert.True(Anim(p).IsPlaying("Punch"));
		Play.Run(0.26f);   // past the impact window, and a hit counts at most every 0.25 s
		Assert.Equal(1, p.MyGUI.HitNum);
		Assert.True(p.MyGUI.StaminaValue < 1);
		Assert.Equal(p.FightZoomCam, p.CameraComp.Zoom);

		Input.PressButton("BtnA");
		Play.Run(0.02f);
		Assert.Equal(new[] { "BtnA", "BtnA" }, p.buttons);
		Assert.True(Anim(p).IsPlaying("Uppercut"));
		Assert.True(Within(0.3f, () => p.CameraComp.Shake));
		Assert.Equal(2, p.MyGUI.HitNum);
		Assert.True(Within(1, () => !p.IsFighting));
		Play.Run(0.02f);
		// When the fight ends, the camera zoom returns from FightZoomCam to ZoomIni.
		Assert.Equal(p.CameraComp.ZoomIni, p.CameraComp.Zoom);

		Play.Run(0.4f);
		Input.PressButton("BtnA");
		// After the 0.4 s pause, the third press still adds to the same chain, shown as 3HITS. The
		// score rises only when the chain ends: three hits give 30.
		Assert.True(Within(0.4f, () => p.MyGUI.HitNum == 3));
		Assert.True(Play.Shows("3HITS"));
		Assert.Equal(0, GlobalStatics.Score);
		Assert.True(Within(2, () => GlobalStatics.Score == 30));
		Assert.True(Play.Shows("+30"));
	}

	[Fact]
	public void AnUltraComboNeedsThePowerBarAndSpendsIt()
	{
		foreach (float power in new[] { 0.5f, 1 })
		{
			PlayerCharacter p = Level();
			p.UltraCombos = new[] { Tornado("BtnA", "BtnB", "BtnA") };
			Play.Run(0.4f);
			p.MyGUI.PowerValue = power;
			foreach (string b in p.UltraCombos[0].buttons)
			{
				Input.PressButton(b);
				Play.Run(0.1f);
			}
			Assert.Equal(power == 1, p.UltraComboActive);
			Assert.Equal(power == 1, Anim(p).IsPlaying("Tornado"));
			// At 0.5 the bar is below the 0.9 an ultra needs, so nothing plays and the bar is
			// kept. From 1, the ultra spends 0.9 and leaves 0.1.
			Assert.Equal(power == 1 ? 0.1f : 0.5f, p.MyGUI.PowerValue, 3);
		}
	}

	[Fact]
	public void AnUltraAsTheFirstBlowHitsTheEnemy()
	{
		PlayerCharacter p = Level(enemy: true);
		p.UltraCombos = new[] { Tornado("AB", "BtnB", "BtnB") };
		Play.Run(1.8f);
		p.MyGUI.PowerValue = 1;
		// BtnA and BtnB are pressed on the same frame, which the combo's first entry "AB" expects.
		// Two more B presses complete the combo.
		Input.PressButton("BtnA");
		foreach (string b in new[] { "BtnB", "BtnB", "BtnB" })
		{
			Input.PressButton(b);
			Play.Run(0.1f);
		}
		Assert.True(p.UltraComboActive);
		Play.Run(1);
		Assert.True(p.MyGUI.HitNum >= 4);
	}

	// ---- J16 Guns ----

	[Fact]
	public void AWeaponPickupArmsThePlayerWhoFiresPooledBulletsUntilTheEmptyGunIsDropped()
	{
		PlayerCharacter p = Level();
		// A pistol at z 2 with two rounds. The player walks into its trigger, fires both shots,
		// and then gets the Empty sound.
		EntityPlayerShoot gun = Gun(2, 2);
		Play.Run(0.6f);
		Walk(1, 0.1f);
		Assert.True(p.IsHaveAGun);
		Assert.Equal(p.TargetEnemy, gun.transform.parent);
		Assert.True(Play.Shows("Pistol 100%"));

		Input.PressButton("BtnA");
		Play.Run(0.02f);
		Assert.True(Anim(p).IsPlaying("Gun-Pistol"));
		Assert.True(Within(0.2f, () => gun.BulletShoot == 1));
		GameObject bullet = GameObject.FindGameObjectsWithTag("Bullet").Single();
		Play.Run(0.1f);
		Assert.True(bullet.transform.position.z > gun.transform.position.z + 0.5f);
		Assert.True(Within(0.3f, () => gun.BulletShoot == 0));
		Assert.Equal(2, Engine.AudioLog.Count(l => l == "PlayOneShot Shot"));
		Play.Run(0.02f);
		Assert.True(Play.Shows("Pistol 0%"));

		Input.PressButton("BtnA");
		Play.Run(0.02f);
		Assert.True(Within(0.5f, () => Engine.AudioLog.Contains("PlayOneShot Empty")));
		// The lambda presses BtnA every 0.1 s until the gun is dropped. The shot count stays at
		// two, so presses on an empty gun fire nothing.
		Assert.True(Within(2, () => { Input.PressButton("BtnA"); Play.Run(0.1f); return !p.IsHaveAGun; }));
		Assert.Null(gun.transform.parent);
		Assert.False(Play.Shows("Pistol 0%"));
		Assert.Equal(2, Engine.AudioLog.Count(l => l == "PlayOneShot Shot"));
		Play.Run(3.2f);
		// Once dropped, the gun's renderer switches to an instance of the dissolve material within
		// 3.2 s.
		Assert.Equal("Dissolve (Instance)", gun.GunRenderer.sharedMaterial.name);
	}

	[Fact]
	public void BDropsAGunThatStillHasAmmoAndItCanBePickedUpAgain()
	{
		PlayerCharacter p = Level();
		// With ten rounds left, B throws the gun instead of kicking. About three seconds later its
		// trigger and selection marker are back on, so it can be collected.
		EntityPlayerShoot gun = Gun(2, 10);
		Play.Run(0.6f);
		Walk(1, 0.1f);
		Input.PressButton("BtnB");
		Play.Run(0.04f);
		Assert.False(p.IsHaveAGun);
		Assert.Contains("PlayOneShot GunThrow", Engine.AudioLog);
		Assert.False(Anim(p).IsPlaying("Kick"));
		Play.Run(3.1f);
		Assert.True(gun.TriggerCollider.enabled && gun.TriggerCollider.gameObject.activeSelf && gun.ObjToSelect.activeSelf);
		Assert.False(gun.IAMPlayerOwner);
		// The stand-in's bodies have no gravity: the thrown gun is brought back down to the player.
		gun.transform.position = p.transform.position;
		Play.Run(0.04f);
		Assert.True(p.IsHaveAGun);
		Assert.True(gun.IAMPlayerOwner);
	}

	// ---- J17 Being hit ----

	[Fact]
	public void HitsPlayTheirEntrysReactionAndAKnockDownWaitsForABOrC()
	{
		PlayerCharacter p = Level();
		// Mines at z 0, 4 and 8. The first, with E_FightA, pushes the player back without a
		// knock-down. Each E_HitExplo mine knocks the player down: one is cleared with A and B
		// together, the other with the HUD's C button.
		Mine(0, "E_FightA");
		Mine(4, "E_HitExplo");
		Mine(8, "E_HitExplo");
		Play.Run(0.4f);

		Input.SetAxis("Horizontal", 1);
		Assert.True(Within(1, () => p.PPlayerHurt));
		Input.SetAxis("Horizontal", 0);
		float z = p.transform.position.z;
		Assert.True(Anim(p).IsPlaying("E_FightA"));
		Assert.InRange(p.MyGUI.HealthValue, 0.85f, 0.95f);
		Assert.True(Within(1, () => !p.PPlayerHurt));
		Assert.False(p.IDown);
		Assert.True(p.transform.position.z < z - 0.1f);

		foreach (bool pressAB in new[] { true, false })
		{
			Input.SetAxis("Horizontal", 1);
			Assert.True(Within(1, () => p.IDown));
			Input.SetAxis("Horizontal", 0);
			Assert.True(Within(1.5f, () => Anim(p).IsPlaying("Down")));
			Play.Run(1);
			Assert.True(p.IDown);
			if (pressAB)
			{
				Input.PressButton("BtnA");
				Input.PressButton("BtnB");
			}
			else
				UI.firstToolkit.tap(HudButton("BtnCNormal.png").screenCenter);
			Play.Run(0.04f);
			Assert.True(Anim(p).IsPlaying("StandUp"));
			Assert.True(Within(1.5f, () => !p.IDown && !p.PPlayerHurt));
		}
	}

	// ---- J18 Death ----

	[Fact]
	public void AKillingBlowPlaysTheDeathClipThenTheGameOverScreen()
	{
		PlayerCharacter p = Level(enemy: true);
		// HitForce 100 makes the enemy's blows drain health fast. BeginContinues 2 is the count
		// the continue box then offers.
		GameObject.FindWithTag("Enemy").GetComponent<EntityFightSys>().HitForce = 100;
		GlobalStatics.BeginContinues = 2;
		Assert.True(Within(5, () => p.MyGUI.HealthValue <= 0));
		Play.Run(0.1f);
		Assert.True(Anim(p).IsPlaying("Death"));
		Assert.True(GlobalStatics.PlayerDeath);
		// PlayerDeath is set with the death clip, but the HUD's ImDeath follows only later.
		Assert.False(p.MyGUI.ImDeath);
		Assert.True(Within(1.5f, () => p.MyGUI.ImDeath));
		Play.Run(0.02f);
		Assert.Contains("PlayOneShot PlayerDeath", Engine.AudioLog);
		Assert.True(Within(1, () => Play.Shows("GAME OVER")));
		Assert.True(Within(2.5f, () => Play.Shows("Continues 2\n\nYES\tNO")));
	}

	// ---- J19 Pickups ----

	[Fact]
	public void PickupsFillTheHudAndScore50EachThenHideAndSwitchOff()
	{
		PlayerCharacter p = Level();
		EntityGetting[] items = { Pickup(ItemType.LifeFull, -2, 1), Pickup(ItemType.LifeHalf, -6, 2), Pickup(ItemType.Power, -8, 3),
			Pickup(ItemType.HiperPower, -10, 1), Pickup(ItemType.Medal, -12, 1), Pickup(ItemType.Secret, -14, 1, 2) };
		Play.Run(0.4f);
		// The six pickups lie behind the player at z -2 to -14, and one second of walking backward
		// collects them all.
		Walk(-1, 1);

		Assert.Equal(new[] { 1, 2, 3, 1, 1 }, new[] { p.MyGUI.LifeFullNum, p.MyGUI.LifeHalfNum, p.MyGUI.PowerNum, p.MyGUI.ContNum, p.MyGUI.SecretNum });
		Assert.Equal(1.02f, p.Force, 3);
		Assert.True(GlobalStatics.SecrectIDL1[2]);
		Assert.Equal(1, GlobalStatics.SecretsValue);
		Assert.Equal(7 * 50 + 100, GlobalStatics.Score);
		// The 450 points show zero-padded to ten digits.
		Assert.True(Play.Shows("Points: 0000000450"));
		// A collected item hides its renderer and collider at once. The secret stays active, and
		// all are switched off within three seconds.
		Assert.All(items, i => Assert.False(i.renderer.enabled || i.collider.enabled));
		Assert.True(items[5].gameObject.activeSelf);
		Play.Run(3);
		Assert.All(items, i => Assert.False(i.gameObject.activeSelf));
	}

	[Fact]
	public void ASecretSavedBeforeIsGreyedAndCannotBeTakenAgain()
	{
		PlayerCharacter p = Level("Chapter07");
		// Secret 2 of chapter 7 is marked as saved before the scene wakes. At wake it is counted
		// in SecretNum and set in SecrectIDL7, greyed and made untouchable. Only secret 3 is then
		// taken, for 50 points.
		GlobalStatics.RealSecrectIDL7[2] = true;
		EntityGetting saved = Pickup(ItemType.Secret, 2, 1, 2);
		Pickup(ItemType.Secret, 4, 1, 3);
		Play.Run(0.4f);
		Assert.Equal(1, p.MyGUI.SecretNum);
		Assert.False(saved.collider.enabled);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.2f), saved.renderer.material.GetColor("_TintColor"));
		Assert.True(GlobalStatics.SecrectIDL7[2]);

		Walk(1, 0.3f);
		Assert.Equal(2, p.MyGUI.SecretNum);
		Assert.True(GlobalStatics.SecrectIDL7[3]);
		Assert.Equal(50, GlobalStatics.Score);
		Assert.True(saved.renderer.enabled);
	}

	[Fact]
	public void InTheBonusLevelPickupsAlsoRaiseTheSavedScore()
	{
		Level("Bonus");
		GlobalStatics.RealScore = 1000;
		Play.Run(0.4f);
		Walk(-1, 0.4f);   // through the level's Coins pickup (100)
		Assert.Equal(150, GlobalStatics.Score);
		// RealScore rises by the same 150 as the level score: 1000 + 150 = 1150.
		Assert.Equal(1150, GlobalStatics.RealScore);
	}

	// ---- J20 End of level ----

	[Fact]
	public void AFullFinishLineEndsTheLevelWithStatsAndSavesItWithTheGoldStar()
	{
		PlayerCharacter p = Level();
		for (int i = 1; i <= 4; i++)
			Pickup(ItemType.Secret, 5 * i, 1, i);
		Play.Run(0.4f);
		p.MyGUI.HighestHit = 50;   // a 50-hit chain, given
		Input.SetAxis("Horizontal", 1);
		Assert.True(Within(3, () => GlobalStatics.EndLevel));
		Input.SetAxis("Horizontal", 0);
		Assert.Equal(5, p.MyGUI.SecretNum);
		Assert.True(Within(2.5f, () => Play.Shows("LEVEL COMPLETED!")));
		Assert.True(p.MyGUI.PauseGame);
		Play.Run(1);
		Assert.True(p.MyGUI.GoldStar);

		// The arrays are cleared before LoadProgress, so the checks that follow can only pass on
		// what the finished level wrote to the prefs.
		GlobalStatics.IsLevelDone = new bool[9];
		GlobalStatics.LevelGoldenStar = new bool[9];
		GlobalStatics.RealSecrectIDL1 = new bool[5];
		GlobalStatics.RealScore = 0;
		GlobalStatics.LoadProgress();
		Assert.True(GlobalStatics.IsLevelDone[0]);
		Assert.True(GlobalStatics.LevelGoldenStar[0]);
		Assert.DoesNotContain(false, GlobalStatics.RealSecrectIDL1);
		Assert.Equal(200, GlobalStatics.RealScore);
	}

	[Fact]
	public void AHalfFinishLineOffersCOnlyWhileThePlayerStandsInIt()
	{
		Func<GameObject> half = () =>
		{
			// An EndLevel item at z 5, 20 wide. The first scene shows it switched off at wake
			// while no level is done.
			GameObject go = Scenes.Obj("HalfEnd", null, 0, 1, 5);
			Scenes.Box(go, new Vector3(20, 4, 1), true);
			Scenes.Add<EntityGetting>(go).MyItem = ItemType.EndLevel;
			go.GetComponent<EntityGetting>().IfItem = false;
			return go;
		};
		Level();
		GameObject line = half();
		Play.Run(0.1f);
		Assert.False(line.activeSelf);   // not until the level was done once

		PlayerCharacter p = Level();
		GlobalStatics.IsLevelDone[0] = true;
		half();
		// The 70-point coins at z 2 are picked up on the way, and RealScore reads 120 once C is
		// tapped.
		Pickup(ItemType.Coins, 2, 70);
		Play.Run(0.5f);
		UIButton c = HudButton("BtnCNormal.png");
		// The C button is hidden until the player stands inside the line, and hidden again after
		// stepping back out.
		Assert.True(c.hidden);
		Walk(1, 0.25f);
		Play.Run(0.1f);
		Assert.False(c.hidden);
		Walk(-1, 0.2f);
		Play.Run(0.2f);
		Assert.True(c.hidden);

		Walk(1, 0.25f);
		Play.Run(0.1f);
		UI.firstToolkit.tap(c.screenCenter);
		Play.Run(0.1f);
		Assert.True(p.MyGUI.PauseGame);
		Assert.Equal(120, GlobalStatics.RealScore);
		Assert.True(Within(2, () => Play.Shows("Did you Collect all the Medals? Do you want to exit?\n\nNO\tYES")));
	}
}
