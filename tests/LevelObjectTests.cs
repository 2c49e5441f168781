/*
 * Tests level objects (traps, pooled bullets, turrets, lasers, props, surroundings and small
 * tools) that are built by hand with the Scenes helpers around a player moved to z = -40. Level
 * loads the scene and sets the static player field, which RunTo and the assertions read, so every
 * test calls it first and some call it twice. Each Build helper wires the fields its component
 * reads, and Fire places a pooled bullet as a shooter would. Tests then run frames and move the
 * player along x, and assert on health, active states, renderers, materials, the audio log and
 * Play.Lines.
 */
using UnityEngine;
using Xunit;
using static Scenes;

// J28-J33: traps, bullets, turrets and lasers, props, surroundings and small tools, in the sample
// level with the extra objects built as Scenes.Level builds things.
public class LevelObjectTests
{
	/// <summary>
	/// Reset by every call to Level, so it always refers to the player of the most recently loaded
	/// scene.
	/// </summary>
	static PlayerCharacter player;

	// The sample level with the player 40 units back, out of the enemy's sight.
	static void Level()
	{
		Play.Scene("Chapter01");
		player = Play.Get<PlayerCharacter>("Player");
		player.transform.position = new Vector3(0, 1, -40);
	}

	// Holds Vertical (the player runs along -x, or +x for -1) until the player passes x.
	static void RunTo(float x, float axis = 1)
	{
		Input.SetAxis("Vertical", axis);
		// Multiplying by axis flips the test: with 1 it runs while x is above the target, with -1
		// while below. It is capped at 100 steps of 0.02 s, that is 2 s, and stops without
		// failing.
		for (int i = 0; i < 100 && (player.transform.position.x - x) * axis > 0; i++)
			Play.Run(0.02f);
		Input.SetAxis("Vertical", 0);
	}

	// A trigger box of that size at (x, 1, -40).
	static GameObject Trigger(string name, float x, float size)
	{
		// Placed at z = -40, in the player's row, so RunTo moves the player through it.
		GameObject go = Obj(name, null, x, 1, -40);
		Box(go, Vector3.one * size, true);
		return go;
	}

	// A trap on the Ignore Raycast layer, so its own trigger does not stop its ground rays.
	static Trap BuildTrap(float x)
	{
		GameObject go = Trigger("Trap", x, 2);
		go.layer = 2;
		Trap trap = Add<Trap>(go);
		// A Power of 0.3 takes full health down to 0.7 in the tests.
		trap.Power = 0.3f;
		trap.MyRender = Render(Obj("Mine", go.transform), "Mine").transform;
		trap.ExploSound.ASource = Add<AudioSource>(go);
		trap.ExploSound.AClip = Sound("Blast");
		trap.ExploPrefab = Fx("Blast", go.transform);
		trap.CraterPrefab = Render(Obj("Crater", go.transform), "Crater").transform;
		return trap;
	}

	// A pool bullet: tagged "Bullet" and active at start (it switches itself off 0.5 s later).
	static SimpleBullet BuildBullet()
	{
		GameObject go = Render(Obj("Bullet", null, 0, -20, 0), "Bullet");
		go.tag = "Bullet";
		SimpleBullet b = Add<SimpleBullet>(go);
		b.BulletRender = go.renderer;
		// Mask 1 accepts only layer 0, Default.
		b.LayerAccept = 1;
		b.EnemyHitBullet.Ent_AnimName = "Punch";
		b.ParticleCollide = Fx("Spark", go.transform);
		return b;
	}

	// As the shooters do: a free pool bullet placed, turned and switched on.
	static void Fire(SimpleBullet b, float x, float z, float yaw)
	{
		// Yaw 180 points the bullet along -z, -90 along -x and 0 along +z.
		b.transform.position = new Vector3(x, 1, z);
		b.transform.rotation = Quaternion.Euler(0, yaw, 0);
		b.gameObject.SetActive(true);
	}

	static EntityBoxLife BuildBox(float x, float z)
	{
		GameObject go = Render(Obj("Box", null, x, 0.5f, z), "Box");
		// A solid box collider with a kinematic rigidbody, tagged LifeBox.
		go.tag = "LifeBox";
		Box(go, Vector3.one, false);
		Add<Rigidbody>(go).isKinematic = true;
		Add<EntitySimpleCheckSys>(go);
		EntityBoxLife box = Add<EntityBoxLife>(go);
		box.ParticleExplo = Fx("BoxFx", go.transform);
		box.ParticleExploSmoke = Fx("BoxSmoke", go.transform);
		return box;
	}

	static EntityExplo BuildBarrel(float x, float z)
	{
		GameObject go = Obj("Barrel", null, x, 0, z);
		EntityExplo ex = Add<EntityExplo>(go);
		ex.MyType = ExploType.OIL_BARREL;
		ex.AccepMask = 1;
		ex.AnimPlay = "E_HitExplo";
		// The hit body is a child one unit up, tagged CanExplo, and links back to its barrel
		// through EntityExploHit.
		GameObject body = Render(Obj("Body", go.transform, 0, 1, 0), "Barrel");
		body.tag = "CanExplo";
		Box(body, new Vector3(1, 2, 1), false);
		Add<EntityExploHit>(body).DadExplo = ex;
		ex.Exp_MainBase = body;
		ex.Exp_ShowSing = Obj("Sign", go.transform, 0, 3, 0);
		ex.Exp_Crater = Render(Obj("Crater", go.transform), "Crater");
		ex.Exp_Explosion = Fx("Blast", go.transform);
		ex.Exp_Sound.ASource = Add<AudioSource>(go);
		ex.Exp_Sound.AClip = Sound("BarrelBlast");
		return ex;
	}

	static EntityAutoShoot BuildTurret(float x, float range)
	{
		GameObject go = Obj("Turret", null, x, 1, -40);
		// FeelDistance is the sensing range; MinDistShoot is the closest distance at which the
		// turret fires.
		Add<EntitySimpleCheckSys>(go).FeelDistance = range;
		Add<LineRenderer>(go).sharedMaterial = Mat("Laser");
		EntityAutoShoot t = Add<EntityAutoShoot>(go);
		t.MinDistShoot = 1;
		t.HitImpactSound.ASource = Add<AudioSource>(go);
		t.HitImpactSound.AClip = Sound("TurretShot");
		return t;
	}

	// A laser at x looking along -x, sweeping along z from z1 to z2.
	static EntityLaser BuildLaser(float x, float z1, float z2, params EntityExplo[] barrels)
	{
		GameObject go = Obj("Laser", null, x, 1, z1);
		// Yaw -90 makes forward point along -x, across the player's row.
		go.transform.rotation = Quaternion.Euler(0, -90, 0);
		Add<LineRenderer>(go).sharedMaterial = Mat("Beam");
		EntityLaser l = Add<EntityLaser>(go);
		l.AccepMask = 1;
		l.Speed = 2;
		// The laser starts at z1 and moves between the two patrol points at speed 2.
		l.pointMove = new[] { new PatrolHere { PatrolPoint = Obj("P1", null, x, 1, z1).transform },
			new PatrolHere { PatrolPoint = Obj("P2", null, x, 1, z2).transform } };
		l.ObjToExplo = barrels;
		return l;
	}

	// A sequence cinematic trigger at x with a door prop that shows when it starts.
	static EntityKinematic BuildCinematicDoor(float x)
	{
		GameObject cine = Trigger("Cinematic", x, 3);
		Add<Animation>(cine);
		TriggerCinematic tc = Add<TriggerCinematic>(cine);
		tc.TypeOfCinematicTrigger = TypeCinematic.Secuence;
		tc.NeedApproved = tc.IfBegginOne = tc.SecuenceAutoPlay = true;
		// The door sits 2 units ahead of the trigger inside it and switches to the Dissolve
		// material.
		EntityKinematic door = Add<EntityKinematic>(Render(Obj("Door", cine.transform, 0, 0, 2), "Door"));
		door.IfChangeMat = true;
		door.MatTo = Mat("Dissolve");
		return door;
	}

	[Fact]
	public void TrapHurtsThePlayerWhoLeavesItExplodesAndLeavesACrater()
	{
		Level();
		Trap trap = BuildTrap(-3);
		Play.Run(0.5f);
		// After half a second the trap has settled from y 1 to 0.1.
		Assert.Equal(0.1f, trap.transform.position.y, 3);
		Assert.False(trap.CraterPrefab.gameObject.activeSelf);

		RunTo(-3);
		// Entering the trap does no harm; it goes off only once the player has left its 2-unit
		// box.
		Assert.Equal(1f, player.MyGUI.HealthValue);
		RunTo(-4.6f);
		Play.Run(0.1f);

		// Health 1 minus the trap's Power of 0.3.
		Assert.Equal(0.7f, player.MyGUI.HealthValue, 3);
		Assert.True(player.MyAnimSkin.animation.IsPlaying("E_HitExplo"));
		Assert.False(trap.MyRender.gameObject.activeSelf);
		Assert.True(trap.ExploPrefab.isPlaying);
		Assert.Contains("PlayOneShot Blast", Engine.AudioLog);
		Assert.True(trap.CraterPrefab.gameObject.activeSelf);
		// The crater appears at the trap's settled spot.
		Assert.True(Vector3.Distance(new Vector3(-3, 0.1f, -40), trap.CraterPrefab.position) < 1e-4f);
	}

	[Fact]
	public void PooledBulletFliesHurtsPlayerEnemyBoxAndExplosiveAndReturnsToThePool()
	{
		Level();
		SimpleBullet b = BuildBullet();
		EntityBoxLife box = BuildBox(5, -30);
		box.Life = 0.02f;
		EntityExplo barrel = BuildBarrel(-5, -30);
		barrel.HitLife = 0.3f;
		EntityHealth enemy = Play.Get<EntityHealth>("Enemy");
		Play.Run(0.6f);   // the pool switches itself off
		Fire(b, 0, -46, 180);
		Play.Run(0.1f);
		// 0.1 s moved the bullet 1 unit along -z, which is 10 units per second.
		Assert.Equal(-47f, b.transform.position.z, 3);
		Play.Run(0.5f);
		Assert.False(b.gameObject.activeSelf);

		Fire(b, 4, -40, -90);
		Play.Run(0.3f);
		Assert.False(b.gameObject.activeSelf);
		// A hit on the player costs 0.01 health and leaves power at 0.03.
		Assert.Equal(0.99f, player.MyGUI.HealthValue, 4);
		Assert.Equal(0.03f, player.MyGUI.PowerValue, 4);
		Assert.True(player.MyAnimSkin.animation.IsPlaying("E_FightA"));

		Fire(b, 0, 5, 0);
		Play.Run(0.3f);
		// Fired along +z from z 5, the bullet reaches the enemy at z 10, lowering its life to 0.9
		// and making it see the player.
		Assert.Equal(0.9f, enemy.Life, 4);
		Assert.True(enemy.GetComponent<EntityCheckSys>().SeeEnemy);

		Fire(b, 5, -34, 0);
		Play.Run(0.3f);
		Assert.False(box.renderer.enabled);
		// The box's 0.02 life falls to the hit, hiding its renderer and adding 50 points.
		Assert.Equal(50, GlobalStatics.Score);

		Fire(b, -5, -34, 0);
		Play.Run(0.5f);
		Assert.False(barrel.Exp_MainBase.activeSelf);
		Assert.True(barrel.Exp_Crater.activeSelf);
		Assert.Contains("PlayOneShot BarrelBlast", Engine.AudioLog);
	}

	[Fact]
	public void TurretAimsAndShootsThePlayerInRangeAndLaserSweepsIntoThePlayerAndSetsOffItsBarrel()
	{
		Level();
		// Three pooled bullets at speed 20 let the turret fire more than once.
		for (int i = 0; i < 3; i++) BuildBullet().speed = 20;
		EntityAutoShoot turret = BuildTurret(6, 8);
		Play.Run(3.5f);   // 3 s rest, then it fires
		LineRenderer line = turret.GetComponent<LineRenderer>();
		// The turret at x 6 has turned to face -x, toward the player at x 0.
		Assert.True(Vector3.Angle(turret.transform.forward, Vector3.left) < 1);
		Assert.True(line.enabled);
		Assert.Equal(5.5f, line.GetPosition(1).z, 3);
		Assert.Contains("PlayOneShot TurretShot", Engine.AudioLog);
		Assert.True(player.MyGUI.HealthValue < 1);
		Assert.Equal("E_FightA", player.PTypeAnimHitTo);

		Level();
		EntityExplo barrel = BuildBarrel(-2, -42);
		barrel.Power = 2;
		EntityLaser laser = BuildLaser(6, -46, -34, barrel);
		Play.Run(0.1f);
		Assert.True(laser.GetComponent<LineRenderer>().enabled);
		Assert.True(laser.transform.position.z > -45);
		Play.Run(1f);
		// Crossing the player's row trips the laser, which switches its beam off and sets off its
		// barrel.
		Assert.True(laser.IExploAll);
		Assert.False(laser.GetComponent<LineRenderer>().enabled);
		Assert.True(barrel.Exp_Crater.activeSelf);
		// A Power of 2 against 8 gives 1 - 0.25 = 0.75 health.
		Assert.Equal(1 - 2 / 8f, player.MyGUI.HealthValue, 3);
	}

	[Fact]
	public void PropsRevealPlayShowHideFadeAndChangeMaterial()
	{
		Level();
		GameObject reveal = Trigger("Reveal", -3, 2);
		Rigidbody plank = Add<Rigidbody>(Obj("Plank", reveal.transform, 0, 0, 1));
		plank.isKinematic = true;
		Add<EntityReveal>(reveal).UseHidde = true;
		EntityPlayAnimation gate = Add<EntityPlayAnimation>(Trigger("Gate", -3, 2));
		gate.AnimTo = Add<Animation>(Obj("GateSkin"));
		gate.AnimationStateTo = Clip("Open", 1);
		gate.TimeToUse = 0.5f;
		GameObject lamp = Obj("Lamp"), crate = Obj("Crate");
		lamp.SetActive(false);
		gate.ShowElements = new[] { lamp };
		gate.HideElements = new[] { crate };
		EntityShowAfter boss = Add<EntityShowAfter>(Trigger("BossRoom", -3, 2));
		boss.ObjectToShow = Obj("BossDoor");
		boss.ObjectToShow.SetActive(false);
		boss.LifeTo = 0.5f;
		// A boss life of 0.3, below the 0.5 LifeTo, should show the boss door.
		player.MyGUI.HealthBossValue = 0.3f;
		EntityKinematic door = BuildCinematicDoor(-8);
		GameObject smoke = Obj("Smoke");
		Add<EntityHiddeAfter>(smoke);
		GameObject[] later = { Obj("Bridge"), Obj("Ladder") };
		Add<EntityHiddeMultiple>(Obj("Hider")).ObjAppearAfter = later;
		Transform gun = Obj("Gun").transform;
		FadeAndHide mag = Add<FadeAndHide>(Obj("Magazine", gun));
		Renderer wall = Render(Obj("Wall"), "Wall").renderer;
		EntityMaterial glass = Add<EntityMaterial>(wall.gameObject);
		glass.ObjRender = wall;
		glass.ToMaterial = Mat("Glass");
		glass.IsFrontCamera = true;

		Play.Run(0.1f);
		Assert.True(smoke.activeSelf);
		Assert.False(later[0].activeSelf || later[1].activeSelf || mag.gameObject.activeSelf || door.renderer.enabled);
		Play.Run(0.4f);
		Assert.False(smoke.activeSelf);
		// While IsFrontCamera holds, the wall's shared material is the Glass material itself, at
		// alpha 0.2.
		Assert.Same(glass.ToMaterial, wall.sharedMaterial);   // one copy, not a new one each frame
		Assert.Equal(0.2f, wall.sharedMaterial.color.a, 3);
		// As a reloading enemy drops its magazine.
		mag.Life = 1;
		mag.MyParent = gun;
		mag.transform.parent = null;
		mag.gameObject.SetActive(true);

		// Entering the reveal trigger frees the plank, which moves along -z and is then hidden.
		RunTo(-3);
		Assert.False(plank.isKinematic);
		Assert.True(plank.velocity.z < 0);
		Assert.False(plank.gameObject.activeSelf);
		Assert.True(gate.AnimTo.IsPlaying("Open"));
		Assert.True(boss.ObjectToShow.activeSelf);   // boss life 0.3 < 0.5
		player.MyGUI.HealthBossValue = 0.8f;
		RunTo(-6);
		// Going on to x -6 brings the plank back, hides the boss door at boss life 0.8, and shows
		// the dropped magazine.
		Assert.True(plank.gameObject.activeSelf);
		Assert.False(boss.ObjectToShow.activeSelf);  // boss life 0.8 >= 0.5
		Assert.True(mag.gameObject.activeSelf);
		Play.Run(0.5f);
		Assert.True(door.renderer.enabled);
		Assert.True(lamp.activeSelf);
		Assert.False(crate.activeSelf);

		// Entering the cinematic's button sequence plays it out.
		foreach (string btn in player.MyGUI.MySecuence) Play.Press(btn);
		Play.Run(1.1f);
		// The door's material is an instance of Dissolve, at half alpha after 1.1 s; the door is
		// hidden 2 s later.
		Assert.Equal("Dissolve (Instance)", door.renderer.sharedMaterial.name);
		Assert.Equal(0.5f, door.renderer.sharedMaterial.color.a, 3);
		Assert.True(door.gameObject.activeSelf);
		Play.Run(2f);
		Assert.False(door.gameObject.activeSelf);
		Assert.False(mag.gameObject.activeSelf);
		// Once faded, the magazine is hidden and reparented to the gun.
		Assert.Same(gun, mag.transform.parent);
		glass.IsFrontCamera = false;
		Play.Run(0.2f);
		// With IsFrontCamera off, the wall gets an instance of its own material back.
		Assert.Equal("Wall (Instance)", wall.material.name);
	}

	[Fact]
	public void SurroundingsRainRiverSpritesLodFollowRotateShadowAndSoundCooldown()
	{
		Level();
		// The rain box is 6 wide around x 0, so the player starts inside it.
		RainManager rain = Add<RainManager>(Trigger("Rain", 0, 6));
		Transform drop = Obj("Drop", rain.transform).transform;
		rain.MinPosY = 10;
		rain.SpeedRain = 30;
		rain.RainFog = Add<ParticleEmitter>(Obj("Fog"));
		rain.RainSound = Add<AudioSource>(Obj("RainSound")).transform;
		River river = Add<River>(Render(Obj("Water"), "Water"));
		river.IsGameObject = river.renderer;
		river.IfMoveText = true;
		river.TextToAnimMove = "_BumpMap";
		TextureAnim neon = Add<TextureAnim>(Render(Obj("Neon"), "Neon"));
		Transform props = Obj("Props").transform;
		GameObject near = Obj("Near", props, 0, 1, -40), ahead = Obj("Ahead", props, -200, 1, -40),
			behind = Obj("Behind", props, 200, 1, -40), far = Obj("Far", props, -600, 1, -40);
		Add<LODManager>(props.gameObject);
		GameObject dog = Obj("Dog", null, 6, 1, -40);
		NavMeshAgent agent = Add<NavMeshAgent>(dog);
		Add<Follow>(dog).PlayerTarget = player.transform;
		Transform statue = Obj("Statue", null, 0, 1, -30).transform;
		Add<EntityRotate>(statue.gameObject);
		GameObject bird = Obj("Bird", null, 30, 3, -40);
		GameObject birdShadow = Obj("Shadow", bird.transform);
		Add<EntityShadow>(bird).LayerMaskTo = 1;
		PlaySoundOnCooldown wind = Add<PlaySoundOnCooldown>(Obj("Wind"));
		wind.ThisAudioSource = true;
		Add<AudioSource>(wind.gameObject);
		wind.sound = Sound("Wind");

		Play.Run(0.28f);   // frame 2 of a 4x4 sheet at 10 fps
		// 0.28 s at 10 fps is frame 2; on a 4x4 sheet that is column 2/4 = 0.5 on the top row,
		// where the offset is 1 - 0.25 = 0.75.
		Assert.Equal(new Vector2(0.5f, 0.75f), neon.renderer.material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.5f, 0.75f), river.renderer.material.GetTextureOffset("_MainTex"));
		// The bump map scrolls 0.05 per second, giving 0.014 after 0.28 s.
		Assert.Equal(0.28f * 0.05f, river.renderer.material.GetTextureOffset("_BumpMap").x, 4);
		Assert.True(rain.RainFog.emit);
		Assert.Same(Camera.main.transform, rain.RainSound.parent);
		// A drop falls 0.6 a frame until it is below 0, then it is scattered up to 10..20.
		for (int i = 0; i < 40; i++)
		{
			float y = drop.position.y;
			Play.Run(0.02f);
			if (drop.position.y > y) break;
			Assert.Equal(y - 0.6f, drop.position.y, 3);
		}
		Assert.InRange(drop.position.y, 10, 20);

		wind.PlaySound();
		Play.Run(0.2f);
		wind.PlaySound();
		Play.Run(0.4f);
		wind.PlaySound();
		// Calls at 0, 0.2 and 0.6 s give two plays, so the cooldown is longer than 0.2 s but no
		// longer than 0.6 s.
		Assert.Equal(2, Engine.AudioLog.FindAll(l => l == "PlayOneShot Wind").Count);

		Play.Run(1.5f);
		// Relative to the player near x 0, props 200 ahead stay on, while those 200 behind or 600
		// ahead are switched off.
		Assert.Equal(new[] { true, true, false, false }, new[] { near.activeSelf, ahead.activeSelf, behind.activeSelf, far.activeSelf });
		Assert.True(Vector3.Angle(statue.forward, Vector3.back) < 1);
		Assert.False(birdShadow.activeSelf);
		// The enemy's shadow sits on the ground below it, while the bird's shadow is hidden.
		Assert.True(Vector3.Distance(new Vector3(0, 0.1f, 10), Play.Get<EntityShadow>("Enemy").Shadow.position) < 1e-4f);
		Assert.True(Vector3.Distance(dog.transform.position, player.transform.position) < 0.1f);
		Play.Press("BtnA");
		Play.Run(1f);
		// After the player attacks, the dog stops and falls more than 1.5 units behind, then
		// catches up at speed 20.
		Assert.Equal(0, agent.speed);
		Assert.True(dog.transform.position.z < player.transform.position.z - 1.5f);
		Play.Run(1.5f);
		Assert.Equal(20, agent.speed);
		Assert.True(Vector3.Distance(dog.transform.position, player.transform.position) < 0.1f);

		// Leaving the rain box at x -4 stops the fog and detaches the rain sound from the camera.
		RunTo(-4);
		Play.Run(0.1f);
		Assert.False(rain.RainFog.emit);
		Assert.Null(rain.RainSound.parent);
	}

	[Fact]
	public void SmallToolsFpsReadoutMovieFinalBlitAndDebugItems()
	{
		Level();
		GameObject readout = Obj("Fps");
		Add<GUIText>(readout);
		Add<fps>(readout);
		Add<PlayMovie>(Obj("Movie"));
		IOSPostEffects post = Add<IOSPostEffects>(Camera.main.gameObject);
		post.UseIOSPostEffects = true;
		post.cameraRenderTexture = new RenderTexture(1280, 720, 24) { name = "CameraRT" };
		post.cameraBlitMat = Mat("Blit");
		GameObject blit = Obj("FinalBlitCamera");
		Add<Camera>(blit);
		Add<IOSPostEffectsFinalBlit>(blit);
		GameObject debug = Trigger("DebugItems", 0, 2);
		Add<DebugGetFullItems>(debug);

		Play.Run(0.4f);
		Assert.Equal("", readout.guiText.text);
		Play.Run(0.2f);
		// "50.00" is one over the 0.02 s frame, and 30 blits in 0.6 s is one per frame.
		Assert.Equal("50.00", readout.guiText.text);
		Assert.Contains("Handheld.PlayFullScreenMovie Cinematica1.mp4", Play.Lines);
		Assert.Equal(30, Play.Lines.FindAll(l => l == "Graphics.Blit CameraRT pass 3").Count);
		// A debug trigger the player stands in switches itself off.
		Assert.False(debug.activeSelf);
	}

	// ---- rules the jobs rest on ----

	[Fact]
	public void TrapFiresOnlyOnce()
	{
		Level();
		Trap trap = BuildTrap(-3);
		// This reaction leaves the player standing, so the player can walk back over the spot.
		trap.AnimPlay = "E_FightA";   // a reaction that leaves the player standing
		Play.Run(0.5f);
		RunTo(-6);
		Play.Run(1f);
		RunTo(0, -1);
		Play.Run(0.1f);
		Assert.True(player.transform.position.x > -1);
		// Crossing the spot twice still costs only the first 0.3.
		Assert.Equal(0.7f, player.MyGUI.HealthValue, 3);
	}

	[Fact]
	public void TurretHoldsFireWhenThePlayerIsOutOfRangeOrTooClose()
	{
		Level();
		BuildBullet();
		// The first turret senses only 4 units and the player is 6 away; the second stays silent
		// because 6 is inside its 7-unit minimum.
		EntityAutoShoot far = BuildTurret(6, 4);
		EntityAutoShoot near = BuildTurret(-6, 8);
		near.MinDistShoot = 7;
		Play.Run(4f);
		Assert.DoesNotContain("PlayOneShot TurretShot", Engine.AudioLog);
		foreach (EntityAutoShoot t in new[] { far, near })
		{
			Assert.False(t.GetComponent<LineRenderer>().enabled);
			// Neither turret turns from its starting +z heading.
			Assert.Equal(Vector3.forward, t.transform.forward);
		}
	}

	[Fact]
	public void LaserWithoutExplosivesKeepsSweepingAndATrippedLaserStopsItsGroup()
	{
		Level();
		EntityLaser idle = BuildLaser(6, -46, -34);
		EntityExplo barrel = BuildBarrel(-4, -47);
		EntityLaser trip = BuildLaser(5, -46, -34, barrel);
		EntityLaser partner = BuildLaser(6, -20, -10);
		// Tripping this laser also stops its partner, which is far from the player.
		trip.LasersGroup = new[] { partner };
		Play.Run(1f);
		Assert.True(idle.transform.position.z > -40);
		Assert.False(idle.IExploAll);
		Assert.True(idle.GetComponent<LineRenderer>().enabled);
		Assert.True(barrel.Exp_Crater.activeSelf);
		Assert.True(partner.IExploAll);
		Assert.False(partner.GetComponent<LineRenderer>().enabled);
		// The barrel at z -47 is out of reach of the player at -40, so health stays full.
		Assert.Equal(1f, player.MyGUI.HealthValue);   // out of the barrel's reach
	}

	[Fact]
	public void FpsWithoutAGUITextTurnsOffAndFinalBlitWaitsForThePostEffects()
	{
		Level();
		fps readout = Add<fps>(Obj("Fps"));
		// UseIOSPostEffects is left off, so the final blit camera never blits.
		Add<IOSPostEffects>(Camera.main.gameObject);
		GameObject blit = Obj("FinalBlitCamera");
		Add<Camera>(blit);
		Add<IOSPostEffectsFinalBlit>(blit);
		Play.Run(0.6f);
		// Without a GUIText the readout logs its message and disables itself.
		Assert.False(readout.enabled);
		Assert.Contains("FramesPerSecond needs a GUIText component!", Play.Lines);
		Assert.DoesNotContain(Play.Lines, l => l.StartsWith("Graphics.Blit"));
	}
}
