/*
 * Exercises enemy behaviour in a loaded level: chasing and striking, patrols, group alerts,
 * guarding and knock-downs, sleeping at distance, shooting, boss phases, breakable crates and
 * humans, and explosives. Level reloads the scene and seeds Random, then returns the tagged enemy,
 * which Gunner and Boss reshape in place. Until is the stepping loop most assertions wait on.
 * Crate and Barrel build new objects beside it. The helpers read the current scene's player, HUD
 * and enemy, so they must run after Level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J23-J27 in the sample level (its enemy at z=10 faces the player at z=0), with the extra objects built
// with the Scenes helpers: armed, fire and boss enemies made from its enemy, crates, humans, explosives.
public class EnemyTests
{
	static GameObject Level(string scene = "Chapter01")
	{
		Play.Scene(scene);
		// Seeding right after the load makes the random picks that follow repeat on each run, so
		// the timed assertions see the same choices.
		Random.InitState(8);
		return GameObject.FindWithTag("Enemy");
	}

	/// <summary>
	/// Both are resolved by name on every read, so they always refer to the scene loaded last.
	/// </summary>
	static GuiHud Hud { get { return Play.Get<GuiHud>("HUDGUI"); } }
	static PlayerCharacter Player { get { return Play.Get<PlayerCharacter>("Player"); } }

	// Steps frames until done or the time is up, pressing the button (if any) every `every` frames.
	static bool Until(float seconds, System.Func<bool> done, string button = null, int every = 20)
	{
		// At 50 frames a second this is seconds * 50 frames; with every = 20 the button goes down
		// on frames 0, 20, 40 and so on, one press per 0.4 s. The condition is checked before each
		// frame and once more for the result, so one that already holds returns true at once with
		// no press.
		for (int f = 0; f < seconds * 50 && !done(); f++)
		{
			if (button != null && f % every == 0) Input.PressButton(button);
			Play.Run(0.02f);
		}
		return done();
	}

	/// <summary>
	/// A one-second clip at speed 1, named after the argument.
	/// </summary>
	static EntityAnims Anim(string name) { return new EntityAnims { Ent_AnimClip = Scenes.Clip(name, 1), Ent_AnimSpeed = 1 }; }

	static EntityFightAnims Attack(string name, float length, float hit)
	{
		// Ent_MakeParticle holds just the one value passed as hit.
		return new EntityFightAnims { Ent_AnimName = name, Ent_AnimClip = Scenes.Clip(name, length), Ent_AnimSpeed = 1, Ent_MakeParticle = new[] { hit } };
	}

	static SimpleBullet Bullet(Vector3 at, Vector3 to, string tag = "Bullet")
	{
		var go = Scenes.Obj(tag, null, at.x, at.y, at.z);
		go.tag = tag;
		// Faces the bullet along to - at; the two points must differ for LookRotation to give a
		// direction.
		go.transform.rotation = Quaternion.LookRotation(to - at);
		var b = Scenes.Add<SimpleBullet>(go);
		b.speed = 30;
		b.MinDist = 0.3f;
		b.LayerAccept = 1;
		b.EnemyHitBullet.Ent_AnimName = "Punch";
		return b;
	}

	// An Armed or Fire enemy at z=5 with its pool of four, as an inspector would make it: muzzle light,
	// muzzle, magazine with FadeAndHide, a flame on HitPos, and the "Shoot" and "Charging" clips.
	static EntityFightSys Gunner(GameObject en, EntityType type, string pool)
	{
		var fight = en.GetComponent<EntityFightSys>();
		var skin = en.transform.Find("Skin");
		fight.IAm = type;
		fight.MinDistAttack = 10;
		fight.ShootTime = 1;
		fight.ShootWait = 0.5f;
		fight.NumOfBullets = 3;
		fight.LightShoot = Scenes.Add<Light>(Scenes.Obj("Flash", skin, 0, 0.5f, 1.5f));
		fight.IniShoot = Scenes.Obj("Muzzle", skin, 0, 0.5f, 1.5f);
		Scenes.Add<ParticleSystem>(fight.HitPos);
		fight.ChargerPrefab = Scenes.Add<FadeAndHide>(Scenes.Render(Scenes.Obj("Magazine", skin, 0, 0.4f, 0.2f), "Magazine")).transform;
		fight.ChargerStart = Scenes.Obj("MagazineOut", skin, 0.3f, 0.4f, -0.2f).transform;
		fight.ChargerSound.ASource = en.GetComponent<AudioSource>();
		fight.ChargerSound.AClip = Scenes.Sound("Reload");
		en.GetComponent<EntityAnimSys>().PFight = new[] { Attack("Shoot", 0.5f, 0), Attack("Charging", 1, 0) };
		en.transform.position = new Vector3(0, 1, 5);
		// The four pooled bullets are parked at y = -50, under the level, which is why the tests
		// count a bullet as fired only when it is active above y = 0.
		for (int i = 0; i < 4; i++) Bullet(new Vector3(0, -50, 0), new Vector3(0, -50, 1), pool);
		return fight;
	}

	// A boss: a Tired clip, FightA while its life is above 0.5 then FightB, three voices with subtitles.
	static EntityBossVoices Boss(GameObject en)
	{
		var fight = en.GetComponent<EntityFightSys>();
		fight.IAm = EntityType.Boss;
		fight.MinDistAttack = 4;
		// An Ent_ByLife of -1 on the second entry covers any life the first one's 0.5 leaves, so
		// sequence 1 takes over once life drops to 0.5 or less.
		fight.BossAttackSys = new[] { Scenes.Filled(new EntityBossFightSys { Ent_ByLife = 0.5f, Ent_Secuences = new[] { 0 } }),
			Scenes.Filled(new EntityBossFightSys { Ent_ByLife = -1, Ent_Secuences = new[] { 1 } }) };
		en.GetComponent<EntityAnimSys>().PTired = Anim("Tired");
		en.GetComponent<EntityAnimSys>().PFight = new[] { Attack("FightA", 1, 0.5f), Attack("FightB", 0.8f, 0.3f) };
		en.GetComponent<EntityHealth>().StaminaLost = 1.5f;
		Hud.StaminaBossValue = 1;
		var voices = Scenes.Add<EntityBossVoices>(en);
		voices.VoiceSounds = new[] { Scenes.Sound("Voice0"), Scenes.Sound("Voice1"), Scenes.Sound("Voice2") };
		voices.VoiceSubtitles = new[] { "You again?", "Come here!", "Is that all?" };
		// Equal minimum and maximum of 0.05 s keep the voices coming fast enough for all three to
		// appear within the boss test.
		voices.MinFrecTime = voices.MaxFrecTime = 0.05f;
		return voices;
	}

	// A crate (tag LifeBox): trigger around it, kinematic body, a medkit inside; a human one instead
	// gets its clips, agent and shadow. The player's combos no longer step forward into it.
	static EntityBoxLife Crate(float z, float life, bool human = false)
	{
		foreach (KeyCombo k in Player.Combos) k.DistMove = 0;
		var box = Scenes.Render(Scenes.Obj("Crate", null, 0, 1, z), "Crate");
		box.tag = "LifeBox";
		Scenes.Box(box, new Vector3(3, 2, 6), true);
		Scenes.Add<Rigidbody>(box).isKinematic = true;
		Scenes.Add<EntitySimpleCheckSys>(box);
		var crate = Scenes.Add<EntityBoxLife>(box);
		crate.Life = life;
		crate.ParticleExplo = Scenes.Fx("Splinters", box.transform);
		crate.ParticleExploSmoke = Scenes.Fx("Smoke", box.transform);
		// This index is what the dropped item later reports as MySecretIndex.
		crate.Index = 2;
		if (human)
		{
			crate.IfHuman = true;
			crate.IfPlayerSpeaks = false;
			Scenes.Add<AudioSource>(box);
			Scenes.Add<NavMeshAgent>(box);
			crate.MyAnimSkin = Scenes.Add<Animation>(Scenes.Obj("Skin", box.transform));
			crate.EntityRender = box.renderer;
			crate.DeadMaterial = Scenes.Mat("Dead");
			crate.ImpactOnFloor = Scenes.Fx("Impact", box.transform);
			crate.PIdle = crate.PHidde = crate.PRun = crate.PStandUp = Anim("Idle");
			crate.PHit = new[] { Scenes.Filled(new EntityHitAnims { Ent_AnimName = "Punch", Ent_AnimClip = Scenes.Clip("Hurt", 0.5f), Ent_AnimEndHurt = 0.2f }) };
			Scenes.Obj("Shadow", box.transform);
			Scenes.Add<EntityShadow>(box).LayerMaskTo = 1;
			return crate;
		}
		var item = Scenes.Render(Scenes.Obj("Medkit"), "Medkit");
		Scenes.Box(item, Vector3.one, true);
		Scenes.Add<AudioSource>(item);
		Scenes.Add<EntityGetting>(item).ParticleExplo = Scenes.Fx("MedkitFx", item.transform);
		// The medkit is turned into a prefab, so the crate drops a clone that the tests find as
		// Medkit(Clone).
		crate.ItemPrefab = Engine.MakePrefab(item).transform;
		return crate;
	}

	// An explosive: body (tag CanExplo, EntityExploHit), a lid, the blast, the warning sign and a crater.
	static EntityExplo Barrel(ExploType type, float x, float z)
	{
		var root = Scenes.Obj("Barrel", null, x, 0, z);
		var explo = Scenes.Add<EntityExplo>(root);
		explo.MyType = type;
		explo.AccepMask = 1;
		explo.Power = 2;
		explo.HitLife = 0.3f;
		explo.Life = 1;
		explo.AnimPlay = "E_HitExplo";
		explo.AffectEnemies = true;
		explo.EnemyHitExplo.Ent_AnimName = "Kick";
		explo.Exp_Sound.ASource = Scenes.Add<AudioSource>(root);
		explo.Exp_Sound.AClip = Scenes.Sound("Blast");
		var body = Scenes.Render(Scenes.Obj("Body", root.transform, 0, 1, 0), "Barrel");
		body.tag = "CanExplo";
		Scenes.Box(body, new Vector3(1, 2, 1), false);
		Scenes.Add<EntityExploHit>(body).DadExplo = explo;
		explo.Exp_MainBase = body;
		// The lid sits at 2.1, just above the 2-high body.
		explo.Exp_Bases = new[] { Scenes.Render(Scenes.Obj("Lid", root.transform, 0, 2.1f, 0), "Lid") };
		explo.Exp_Explosion = Scenes.Fx("Blast", root.transform);
		explo.Exp_ShowSing = Scenes.Render(Scenes.Obj("Sign", root.transform, 0, 3, 0), "Sign");
		explo.Exp_Crater = Scenes.Render(Scenes.Obj("Crater", root.transform), "Crater");
		var crater = Scenes.Add<Crater>(explo.Exp_Crater);
		crater.MyBase = explo;
		crater.AccepMask = 1;
		return explo;
	}

	[Fact]
	public void J23_EnemyChasesHitsTakesCombosAndDiesWithScoreHealthAndADialogue()
	{
		var en = Level();
		var health = en.GetComponent<EntityHealth>();
		// A quarter of full life, so the button-mashing loop below can finish the enemy within its
		// 4 s.
		health.Life = 0.25f;
		var move = en.GetComponent<EntityMove>();
		move.ActivateDialogAfterDeath = true;
		move.ObjAppearAfterDeath = new[] { Scenes.Obj("Drop", null, 0, 1, 8) };
		Hud.SetObjs = new[] { new DialogueGroupUsed { PersoName = "Rodriguez", PosOfSee = "C", Focus = Player.gameObject, IfSetImg = false } };
		Hud.TheDialogues = new[] { new DialogueGroup { DialogsTo = new[] { new DialogueGroup.SelfDialogueGroup { CurrentDialog = "One down." } } } };

		Play.Run(2.7f);
		// In 2.7 s the enemy has come from z 10 to between 2.5 and 3.1 and landed its blow.
		Assert.InRange(en.transform.position.z, 2.5f, 3.1f);
		Assert.True(Hud.HealthValue == 0.9f && Player.IsHitMe);   // one blow of 5 in one 0.02 s frame
		Assert.False(move.ObjAppearAfterDeath[0].activeSelf);
		float before = 0;
		// The lambda stores the HUD health on every check, so when it returns true, before holds
		// the value from the frame of the kill; one more frame then adds the 0.035 reward.
		Assert.True(Until(4, () => { before = Hud.HealthValue; return health.IDeath; }, "BtnA"));
		Play.Run(0.02f);
		Assert.True(GlobalStatics.Score == 100 && Hud.DefeatedEnemies == 1);
		Assert.Equal(before + 0.035f, Hud.HealthValue, 4);
		Assert.True(move.ObjAppearAfterDeath[0].activeSelf);
		// The material captured right after death must still be the same object 2.1 s later.
		Material dead = move.EntityRender.sharedMaterial;
		Play.Run(2.1f);
		Assert.Same(dead, move.EntityRender.sharedMaterial);
		Assert.True(Play.Shows("Rodriguez\n\nOne down.") && Hud.PauseGame);
		Play.Run(3);
		Assert.False(en.activeSelf);
	}

	[Fact]
	public void PatrolWaitsAtAPointAndLoopsFromTheLastToTheFirst()
	{
		var en = Level();
		// A vision range of 5 keeps the player at z 0 unseen while the enemy patrols beyond z 12.
		en.GetComponent<EntityCheckSys>().DistanceVision = 5;
		var move = en.GetComponent<EntityMove>();
		move.Patrol = new[] { new PatrolHere { PatrolPoint = Scenes.Obj("P0", null, 0, 1, 14).transform, TimeWaitHere = 1 },
			new PatrolHere { PatrolPoint = Scenes.Obj("P1", null, 0, 1, 24).transform } };
		Play.Run(1);
		Assert.True(move.WaitPatrol);
		// After one second it waits short of P0 (z 12 to 13). Sampling every 0.1 s for 2 s then
		// finds a furthest z of 22 to 23.1 near P1. By the end it waits again at 15.5 to 16 on the
		// way back, which shows the loop from the last point to the first.
		Assert.InRange(en.transform.position.z, 12, 13);
		float far = 0;
		for (int i = 0; i < 20; i++) { Play.Run(0.1f); far = Mathf.Max(far, en.transform.position.z); }
		Assert.InRange(far, 22, 23.1f);
		Assert.True(move.WaitPatrol);
		Assert.InRange(en.transform.position.z, 15.5f, 16);
		Assert.False(en.GetComponent<EntityCheckSys>().SeeEnemy);

		// Seen on its way to P1, it chases the player, who hides in a hut behind it; once it has lost
		// him it walks on to P1.
		Until(2, () => !move.WaitPatrol);
		Play.Run(0.3f);
		// Placing the player 3 ahead makes it see him; he is then moved 8 behind it and covered by
		// a box, and it must lose him and pass z 19.
		Player.transform.position = en.transform.position + new Vector3(0, 0, 3);
		Assert.True(Until(1, () => en.GetComponent<EntityCheckSys>().SeeEnemy));
		Player.transform.position = en.transform.position - new Vector3(0, 0, 8);
		Scenes.Box(Scenes.Obj("Hut", null, 0, 1, Player.transform.position.z), new Vector3(3, 3, 3), false);
		Assert.True(Until(8, () => !en.GetComponent<EntityCheckSys>().SeeEnemy && en.transform.position.z > 19));
	}

	[Fact]
	public void SeeingThePlayerAlertsItsGroupOnly()
	{
		var en = Level();
		// Both clones share the original's group until one is moved to group 1, so only the mate
		// joins the chase.
		var mate = (GameObject)Object.Instantiate(en, new Vector3(8, 1, 40), Quaternion.identity);
		var other = (GameObject)Object.Instantiate(en, new Vector3(-8, 1, 40), Quaternion.identity);
		other.GetComponent<EntityMove>().Group = 1;
		Play.Run(1);
		Assert.True(mate.GetComponent<EntityCheckSys>().SeeEnemy && mate.transform.position.z < 35);
		Assert.False(other.GetComponent<EntityCheckSys>().SeeEnemy);
		Assert.Equal(40, other.transform.position.z, 3);
		// Exactly one of the HUD's see-player voice lines may be on screen, even with two enemies
		// in the group.
		Assert.True(Hud.SeePlayerVoices.Count(Play.Shows) == 1);
	}

	[Fact]
	public void GuardGivesPowerNotLifeAndAKickFellsAnEnemyUntilItStandsUp()
	{
		var en = Level();
		en.GetComponent<EntityAnimSys>().Guard = true;
		Play.Run(2);
		// A condition that never holds turns Until into a timed button masher: BtnA every 20
		// frames for 1 s.
		Until(1, () => false, "BtnA");
		Assert.Equal(1, en.GetComponent<EntityHealth>().Life);
		Assert.True(Hud.PowerValue > 0);
		Assert.Equal("Guard", en.GetComponent<EntityAnimSys>().TypeAnimTo);

		en = Level();
		var anim = en.GetComponent<EntityAnimSys>();
		Play.Run(2);
		// The kick reaches the enemy only past its hurt point (0.3 s), and fells it at once.
		Vector3 close = en.transform.position;
		// Moving the enemy 3 away while the kick winds up keeps the early frames from reaching it;
		// it is put back once the fight timer passes 0.3.
		en.transform.position += new Vector3(0, 0, 3);
		Input.PressButton("BtnB");
		Assert.True(Until(1, () => Player.TempAnimationFight >= 0.3f));
		en.transform.position = close;
		Assert.True(Until(0.1f, () => anim.PlayerHurt || anim.SimpleHurt));
		Assert.True(anim.PlayerHurt && !anim.SimpleHurt && anim.WillFallDown && en.GetComponent<EntityHealth>().Life < 1);
		Play.Run(0.7f);
		Assert.True(en.GetComponent<EntityHealth>().IOnFloor && anim.ImpactOnFloor.isPlaying);
		Play.Run(2.5f);
		Assert.False(anim.PlayerHurt || en.GetComponent<EntityHealth>().IOnFloor);
	}

	[Fact]
	public void FarEnemiesSleepUntilNearAndOnesOutOfViewAreHidden()
	{
		var en = Level();
		var move = en.GetComponent<EntityMove>();
		Play.Run(0.5f);
		// At z 230 the enemy is expected to sleep: agent, shadow and model off, and its position
		// unchanged.
		en.transform.position = new Vector3(0, 1, 230);
		Play.Run(0.5f);
		Assert.False(move.NavAgent.enabled || move.PlayerShadow.Shadow.gameObject.activeSelf || move.ObjToRender.activeSelf);
		Assert.Equal(230, en.transform.position.z, 3);
		// Back at z 12 it wakes and starts closing in, to below z 11 within half a second.
		en.transform.position = new Vector3(0, 1, 12);
		Play.Run(0.5f);
		Assert.True(move.NavAgent.enabled && move.PlayerShadow.Shadow.gameObject.activeSelf && move.ObjToRender.activeSelf);
		Assert.True(en.transform.position.z < 11);
		en.transform.position = new Vector3(30, 1, 0);   // behind the camera
		Play.Run(0.1f);
		Assert.True(move.NavAgent.enabled && !move.ObjToRender.activeSelf);
	}

	[Fact]
	public void J24_ArmedShootsPooledBulletsAndReloadsDroppingItsMagazineFireBurns()
	{
		var en = Level();
		var fight = Gunner(en, EntityType.Armed, "Bullet");
		var mag = fight.ChargerPrefab;
		var pool = GameObject.FindGameObjectsWithTag("Bullet");
		// A bullet counts as fired once any pooled one is active above ground.
		Assert.True(Until(3, () => pool.Any(b => b.activeSelf && b.transform.position.y > 0)));
		Assert.True(fight.LightShoot.enabled && fight.HitPos.activeSelf);
		Play.Run(0.2f);
		Assert.True(Hud.HealthValue < 1);
		Assert.True(Until(3, () => mag.gameObject.activeSelf));
		// On reload the magazine is unparented and placed at ChargerStart, within 0.01.
		Assert.True(mag.parent == null && Vector3.Distance(fight.ChargerStart.position, mag.position) < 0.01f);
		// A bullet of power 1 from the player's side, aimed at the enemy.
		Bullet(new Vector3(0, 1, 1.5f), en.transform.position).PowerBullet = 1;
		Play.Run(16);   // it dies, and the magazine fades in 5 x 3 s
		Assert.True(en.GetComponent<EntityHealth>().IDeath && !mag.gameObject.activeSelf && mag.parent == en.transform);

		en = Level();
		fight = Gunner(en, EntityType.Fire, "FireBall");
		pool = GameObject.FindGameObjectsWithTag("FireBall");
		var flame = fight.HitPos.particleSystem;
		Play.Run(1);
		// The flame is off one second in and must switch on within the next two, with light and
		// sound playing.
		Assert.False(flame.enableEmission);
		Assert.True(Until(2, () => flame.enableEmission));
		Assert.True(flame.isPlaying && fight.LightShoot.enabled && fight.HitImpactSound.ASource.isPlaying);
		Assert.True(Until(0.2f, () => pool.Any(b => b.activeSelf && b.transform.position.y > 0)));
	}

	[Fact]
	public void J25_BossBarEveryVoiceWithItsSubtitleTiringAndHitsOnlyWhenTired()
	{
		var en = Level();
		var voices = Boss(en);
		var health = en.GetComponent<EntityHealth>();
		Play.Run(0.5f);
		Assert.True(Hud.HiddeBossBar && Hud.HealthBossValueFull == 1 && Hud.StaminaBossValue < 0.8f);
		string said = Engine.AudioLog.Last(l => l.StartsWith("PlayOneShot Voice"));
		// The final character of the last voice logged, a digit, indexes the subtitles; for
		// example, PlayOneShot Voice2 gives 2, the third subtitle.
		Assert.True(Play.Shows(voices.VoiceSubtitles[said[said.Length - 1] - '0']));
		Assert.True(Until(2, () => health.EntityTired));
		for (int i = 0; i < 3; i++) Assert.Contains("PlayOneShot Voice" + i, Engine.AudioLog);   // each can be picked
		float z = en.transform.position.z;
		Play.Run(0.3f);
		// While tired the boss stays put: its z is unchanged after 0.3 s.
		Assert.Equal(z, en.transform.position.z, 3);

		Input.SetAxis("Horizontal", 1);
		// The player walks right until he is within 1.5 of the boss before attacking.
		Until(1, () => z - Player.transform.position.z < 1.5f);
		Input.SetAxis("Horizontal", 0);
		Until(2, () => false, "BtnA");
		Assert.True(health.Life < 0.5f);
		// The boss bar follows the boss's life exactly.
		Assert.Equal(health.Life, Hud.HealthBossValue);
		Assert.True(Until(4, () => !health.EntityTired));
		float life = health.Life;
		Until(1, () => false, "BtnA");
		Assert.InRange(life - health.Life, 0, 0.021f);   // at most the first frame lands, then it guards
		Assert.True(en.GetComponent<EntityAnimSys>().ImGuard);
	}

	[Fact]
	public void BossAttacksWithTheSequenceOfItsLifeRange()
	{
		var en = Level();
		Boss(en);
		// At z 3.5 the boss is within its MinDistAttack of 4 from the player, so it attacks
		// without moving.
		en.transform.position = new Vector3(0, 1, 3.5f);
		var fight = en.GetComponent<EntityFightSys>();
		Play.Run(4);
		Assert.Equal("FightA", fight.CurrentAttackAnim);
		// A 0.6-power hit takes life from 1 to 0.4, below the 0.5 boundary, so the attack changes
		// to FightB.
		Bullet(new Vector3(0, 1, 1.5f), en.transform.position).PowerBullet = 0.6f;
		Play.Run(0.1f);
		Assert.Equal(0.4f, en.GetComponent<EntityHealth>().Life, 4);
		Assert.True(Until(6, () => fight.CurrentAttackAnim == "FightB"));
	}

	[Fact]
	public void J26_PunchedCrateShakesBreaksOnAThirdPunchDropsItsItemAndScores()
	{
		// The sample enemy is moved to z 300, out of the test's way.
		Level().transform.position = new Vector3(0, 1, 300);
		Player.Combos[1].ThirdPunch = true;
		var crate = Crate(2, 0.5f);
		Vector3 at = crate.transform.position;
		Play.Run(0.5f);
		Assert.Null(GameObject.Find("Medkit(Clone)"));
		// Pressing every 100 frames in 0.6 s (30 frames) gives just the press on frame 0.
		Until(0.6f, () => false, "BtnA", 100);
		Assert.True(crate.Life < 0.5f);
		Assert.NotEqual(at, crate.transform.position);
		Until(1.2f, () => crate.Life < 0.1f, "BtnA", 25);
		Play.Run(0.6f);
		Assert.False(crate.IfAlreadyFinish);
		// BtnB is the finishing blow; breaking the crate adds 50 to the score.
		Assert.True(Until(1, () => crate.IfAlreadyFinish, "BtnB", 100));
		Assert.Equal(50, GlobalStatics.Score);
		Assert.True(crate.ParticleExplo.isPlaying && !crate.renderer.enabled && !crate.collider.enabled);
		var item = GameObject.Find("Medkit(Clone)");
		// The clone is dropped free of the crate, carrying the crate's index 2.
		Assert.True(item.transform.parent == null && item.GetComponent<EntityGetting>().MySecretIndex == 2);
		Play.Run(3);
		Assert.True(!crate.gameObject.activeSelf && item.activeSelf);
	}

	[Fact]
	public void ATimeAttackHumanBoxSetsTheClockAndReactsDiesAndCountsAsDefeated()
	{
		Level("Bonus").transform.position = new Vector3(0, 1, 300);
		var human = Crate(2, 0.3f, true);
		human.WorkTime = true;
		human.PointToGo = new[] { new EntityGoToByLife { PointToGo = human.transform } };
		Hud.HealthValue = 0.5f;
		Play.Run(1);
		Assert.True(Hud.PauseTimeAttack);
		Assert.Equal(120, Hud.TimeAttackNum);
		bool reacted = false;
		float before = 0;
		// As in the chase test, the lambda keeps the health from the kill frame in before and
		// records any hurt reaction along the way.
		Assert.True(Until(3, () => { reacted |= human.SimpleHurt; before = Hud.HealthValue; return human.IDeath; }, "BtnA", 25));
		Assert.True(reacted);
		Play.Run(0.1f);
		// Killing the human adds 500 to the score and 0.05 to health and counts one defeat, while
		// the clock stays at 120.
		Assert.True(GlobalStatics.Score == 500 && Hud.DefeatedEnemies == 1 && Hud.TimeAttackNum == 120);
		Assert.Equal(before + 0.05f, Hud.HealthValue, 4);
		Material dead = human.EntityRender.sharedMaterial;
		Play.Run(1);
		Assert.Same(dead, human.EntityRender.sharedMaterial);
		Play.Run(4);
		Assert.False(human.gameObject.activeSelf);
	}

	[Fact]
	public void J27_ShotBarrelBlastsPlayerEnemyCrateChainsAndLeavesACrater()
	{
		var en = Level();
		// Enemy at (3, 1, 9) facing +z, barrels at (0, 0, 6) and (-3, 0, 7), crate at (-1, 1, 9),
		// all around the first barrel.
		en.transform.position = new Vector3(3, 1, 9);
		en.transform.eulerAngles = Vector3.zero;
		var barrel = Barrel(ExploType.OIL_BARREL, 0, 6);
		var other = Barrel(ExploType.OIL_BARREL, -3, 7);
		var crate = Crate(9, 1);
		crate.transform.position = new Vector3(-1, 1, 9);
		Play.Run(0.1f);
		Assert.True(barrel.Exp_ShowSing.activeSelf);
		// Fired from z 3 at the barrel body's height.
		Bullet(new Vector3(0, 1, 3), barrel.transform.position + Vector3.up);
		Play.Run(0.3f);
		Assert.False(barrel.Exp_MainBase.activeSelf || barrel.Exp_Bases[0].activeSelf || barrel.Exp_ShowSing.activeSelf);
		Assert.True(barrel.Exp_Explosion.isPlaying && barrel.Exp_Crater.activeSelf);
		Assert.Equal(new Vector3(0, 0.1f, 6), barrel.Exp_Crater.transform.position);
		Assert.Contains("PlayOneShot Blast", Engine.AudioLog);
		// The blast is expected to take 2/36 off the player and 2/18 * 1.3 off the enemy, that is
		// about 0.0556 and 0.1444.
		Assert.Equal(1 - 2f / 36, Hud.HealthValue, 4);
		Assert.True(Player.IsHitMe && Player.TempCurrentAnim == "E_HitExplo");
		Assert.Equal(1 - 2f / 18 * 1.3f, en.GetComponent<EntityHealth>().Life, 4);
		Assert.True(en.GetComponent<EntityAnimSys>().PlayerGunHurt && en.GetComponent<EntityCheckSys>().SeeEnemy);
		Assert.True(crate.IfAlreadyFinish);
		// The second barrel is set off by the first, not by a shot.
		Assert.True(other.IsExplo && other.IsExploByOther);
		Play.Run(0.2f);
		Assert.True(other.Exp_Crater.activeSelf);
		Assert.Equal(1 - 2f / 36, Hud.HealthValue, 4);   // a chained blast hurts no one
	}

	[Fact]
	public void GrenadeBlowsAfterItsFuseAndResetsItsPartsWhenItsCraterLeavesTheView()
	{
		Level().transform.position = new Vector3(0, 1, 300);
		var grenade = Barrel(ExploType.GRENADES, 2, 9);
		Vector3 body = grenade.Exp_MainBase.transform.localPosition, lid = grenade.Exp_Bases[0].transform.localPosition;
		Play.Run(1);
		// After one second the grenade is inactive, so the test activates it by hand.
		Assert.False(grenade.gameObject.activeSelf);
		grenade.gameObject.SetActive(true);   // thrown: no thrower is in the code
		grenade.Exp_MainBase.transform.position += new Vector3(-1, 0, -2);   // as the throw's physics would
		grenade.Exp_Bases[0].transform.position += new Vector3(-1, 1, -2);
		// The fuse runs out between 0.9 and 1.3 s after activation.
		Play.Run(0.9f);
		Assert.False(grenade.IsExplo);
		Play.Run(0.4f);
		Assert.True(grenade.IsExplo && grenade.Exp_Crater.activeSelf);
		// The blast is placed 2 + ExploPosY above the moved body, so it follows where the throw
		// left it.
		Assert.Equal(grenade.Exp_MainBase.transform.position + new Vector3(0, 2 + grenade.ExploPosY, 0), grenade.Exp_Explosion.transform.position);
		Input.SetAxis("Horizontal", -1);
		// Walking left until the grenade turns itself off; by then it must have put back its
		// parts, flags and local positions.
		Assert.True(Until(3, () => !grenade.gameObject.activeSelf));
		Input.SetAxis("Horizontal", 0);
		Assert.False(grenade.IsExplo || grenade.Exp_Crater.activeSelf);
		Assert.True(grenade.Exp_MainBase.activeSelf && grenade.Exp_Bases[0].activeSelf && grenade.Exp_ShowSing.activeSelf);
		Assert.Equal(body, grenade.Exp_MainBase.transform.localPosition);
		Assert.Equal(lid, grenade.Exp_Bases[0].transform.localPosition);
	}
}
