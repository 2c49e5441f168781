// The game's scenes, built in code the way Unity would load them from scene files: only the objects,
// tags and inspector values that the scripts look up, with blank placeholder art (named textures,
// materials, sounds and animation clips with a length). Used by the host and by the tests.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public static readonly string[] Levels = { "Chapter01", "Chapter02", "Chapter03", "Chapter04", "Chapter05",
		"Chapter06", "Chapter07", "Chapter08", "Chapter09", "Bonus", "Bonus2", "FinalGame" };

	/// <summary>The scene built last.</summary>
	public static string Current;

	/// <summary>Builds the named scene (Engine.SceneBuilder); an unknown name throws.</summary>
	public static void Build(string name)
	{
		Current = name;
		if (name == "IntroGame") IntroScene();
		else if (name == "MainMenu") MenuScene();
		else if (name == "Credits") CreditsScene();
		else if (Array.IndexOf(Levels, name) >= 0) Level(name);
		else throw new ArgumentException("No scene named " + name);
	}

	/// <summary>CameraMove.MyLevel of a level scene: Chapter0N gives "LevelN", Bonus and Bonus2 "Bonus",
	/// FinalGame "Level9".</summary>
	public static string LevelId(string scene)
	{
		if (scene.StartsWith("Bonus")) return "Bonus";
		if (scene == "FinalGame") return "Level9";
		return "Level" + int.Parse(scene.Substring(7));
	}

	/// <summary>Two splash pages, then IntroGame loads MainMenu.</summary>
	public static GameObject IntroScene()
	{
		GameObject go = Obj("IntroGame");
		Add<AudioSource>(go);
		IntroGame intro = Add<IntroGame>(go);
		intro.myGUITexture = Add<GUITexture>(go);
		intro.TimeAfterShow = 0.5f;
		intro.Intros = new[] { Page("Studio"), Page("Title") };
		return go;
	}

	static SetIntro Page(string name)
	{
		return new SetIntro { PageName = name, PageImage = Tex(name), PageAudio = Sound(name), PageTimeShow = 1.5f };
	}

	/// <summary>The main menu with its music source on the root, the nine levels and the tips.</summary>
	public static GameObject MenuScene()
	{
		GameObject go = Obj("MainMenu");
		Add<AudioSource>(go);
		MainMenu menu = Add<MainMenu>(go);
		string[] panels = { "PanelMain", "PanelOptions", "PanelContinue", "PanelShop", "PanelLoad" };
		menu.PanelPos = new Transform[panels.Length];
		for (int i = 0; i < panels.Length; i++)
			menu.PanelPos[i] = Obj(panels[i], go.transform).transform;
		menu.StartBtnSound = Sound("StartBtn");
		menu.ExitBtnSound = Sound("ExitBtn");
		string[] names = { "Downtown", "The Docks", "Chinatown", "The Subway", "The Factory", "The Harbour",
			"The Tower", "The Airport", "The Fortress" };
		int[] needs = { 0, 0, 2, 4, 6, 8, 10, 12, 14 };
		for (int i = 0; i < 9; i++)
			menu.LevelsStates[i] = new StateLevel { LevelName = names[i], NeedTo = needs[i] };
		menu.TipsLevel = new[] { "Press A to punch and B to kick.", "Guarding enemies give you power.",
			"Find the medals hidden in each level." };
		return go;
	}

	/// <summary>The credits: two textured planes that scroll down with two stops, then Next.</summary>
	public static GameObject CreditsScene()
	{
		GameObject go = Obj("Credits");
		Credits credits = Add<Credits>(go);
		credits.CreditSource = new[] { Tex("Credits1"), Tex("Credits2") };
		credits.GetPlanes = new[] { Render(Obj("Plane1", go.transform), "Plane1"), Render(Obj("Plane2", go.transform), "Plane2") };
		credits.WaitPos = new[] { -3f, -9f };
		credits.TimeToWait = new[] { 1.5f, 1.5f };
		credits.Speed = 3;
		return go;
	}

	/// <summary>A sample level: ground, the HUD (tag HUDGUI), the main camera with CameraMove, the player
	/// (tag Player), one enemy (tag Enemy), a Coins pickup named "Coins" behind the player and a full
	/// finish line named "EndLevel" past the enemy. Returns the player.</summary>
	public static GameObject Level(string scene)
	{
		string id = LevelId(scene);
		Box(Obj("Ground", null, 0, -0.5f, 0), new Vector3(20, 1, 120), false);

		GameObject hud = Obj("HUD");
		hud.tag = "HUDGUI";
		Add<AudioSource>(hud);
		GuiHud gui = Add<GuiHud>(hud);
		gui.PauseSound = Sound("Pause");
		gui.UseSound = Sound("Use");
		gui.OkSound = Sound("Ok");
		gui.LevelCompletedSound = Sound("LevelCompleted");
		gui.GoldStarSound = Sound("GoldStar");
		gui.ChangeScreenSound = Sound("ChangeScreen");
		gui.CounterSound = Sound("Counter");
		gui.HealthValue = 1;
		gui.StaminaValue = 1;
		gui.HealthBossValueFull = 1;
		gui.MyCombosListA = new[] { new ComboGroup { Name = "Punch", Btns = "A" } };
		gui.MyCombosListB = new[] { new ComboGroup { Name = "Kick", Btns = "B" } };
		gui.DialogCam = Add<Camera>(Obj("DialogCam", hud.transform)).transform;
		gui.TimeAttack = gui.IfBonusLevel = id == "Bonus";
		gui.TimeAttackNum = 90;
		gui.SeePlayerVoices = new[] { "There he is!", "Get him!" };

		GameObject cam = Obj("Main Camera", null, 16, 5, 0);
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		CameraMove camMove = Add<CameraMove>(cam);
		camMove.MyLevel = id;
		camMove.AngleCam = -90;
		camMove.HeightCam = 5;
		camMove.DistanceCam = 16;

		GameObject pl = Obj("Player", null, 0, 1, 0);
		pl.tag = "Player";
		PlayerCharacter player = Add<PlayerCharacter>(pl);
		Add<Cinematics>(pl);
		AudioSource voice = Add<AudioSource>(pl);
		Transform skin = Obj("Skin", pl.transform).transform;
		Add<Animation>(skin.gameObject);
		player.MyAnimSkin = skin;
		player.MyGUI = gui;
		player.NameMe = IAM.SRodriguez;
		player.TargetDir = Obj("TargetDir", skin, 0, 0, 1).transform;
		player.TargetEnemy = Obj("TargetEnemy", skin, 0, 0, 1.8f).transform;
		player.HitImpactPos = Obj("HitImpactPos", skin, 0, 0.5f, 1).transform;
		player.TargetCameraDir = Obj("CameraTarget", pl.transform, 0, 1, 0).transform;
		player.TargetCameraDirFight = Obj("CameraTargetFight", pl.transform, 0, 1, 1).transform;
		player.HitPrefab = Fx("HitFx", pl.transform);
		player.HitPrefabFull = Fx("HitFxFull", pl.transform);
		player.HitPrefabUltra = Fx("HitFxUltra", pl.transform);
		player.PlayerAnims = new PAnimClips { PIdle = Clip("Idle", 1), PTiredIdle = Clip("TiredIdle", 1), PDown = Clip("Down", 1),
			PWalk = Clip("Walk", 1), PRun = Clip("Run", 0.6f), PDeath = Clip("Death", 1.5f), PDeathDown = Clip("DeathDown", 1.5f),
			PStandUp = Clip("StandUp", 1), PFall = Clip("Falling", 0.5f) };
		player.Combos = new[] { Combo("Punch", "BtnA", 0.6f, 1), Combo("Kick", "BtnB", 0.9f, 1.5f) };
		player.PlayerAnimsHit = new[] { PlayerHit("E_FightA", false), PlayerHit("E_FightDown", false), PlayerHit("E_HitExplo", true) };
		player.PlayerSounds.PWalk.AClip = Sound("Step");
		player.PlayerSounds.PRun.AClip = Sound("Step");
		player.PlayerSounds.PHit.ASource = voice;
		player.PlayerSounds.PHit.AClip = Sound("Hit");
		player.PlayerSounds.PGunThrow.AClip = Sound("GunThrow");
		player.PlayerSounds.PDeathSound.AClip = Sound("PlayerDeath");

		GameObject en = Obj("Enemy", null, 0, 1, 10);
		en.tag = "Enemy";
		en.transform.eulerAngles = new Vector3(0, 180, 0);
		Box(en, new Vector3(1, 2, 1), false);
		AudioSource enVoice = Add<AudioSource>(en);
		NavMeshAgent nav = Add<NavMeshAgent>(en);
		nav.speed = 6;
		nav.stoppingDistance = 1;
		Add<EntityCheckSys>(en);
		EntityHealth health = Add<EntityHealth>(en);
		health.DeathSound.AClip = Sound("EnemyDeath");
		GameObject enSkin = Obj("Skin", en.transform);
		GameObject body = Render(Obj("Body", enSkin.transform), "Enemy");
		Obj("Shadow", en.transform);
		EntityAnimSys anim = Add<EntityAnimSys>(en);
		anim.MyAnimSkin = Add<Animation>(enSkin);
		anim.ImpactOnFloor = Fx("ImpactOnFloor", en.transform);
		anim.ImpactOnFloorSound.AClip = Sound("Floor");
		anim.PIdle = EnemyClip("Idle", 1);
		anim.PRun = EnemyClip("Run", 0.6f);
		anim.PWalk = EnemyClip("Walk", 1);
		anim.PPoseFight = EnemyClip("FightPose", 1);
		anim.PStandUp = EnemyClip("StandUp", 1);
		anim.PGuard = EnemyClip("Guard", 1);
		anim.PFightDown = EnemyClip("FightDown", 1);
		anim.PFight = new[] { new EntityFightAnims { Ent_AnimName = "FightA", Ent_AnimClip = Clip("FightA", 1), Ent_AnimSpeed = 1,
			Ent_MakeParticle = new[] { 0.5f } } };
		anim.PHit = new[] { EnemyHit("Punch", "F_A", 0.8f, 0.2f, false), EnemyHit("Kick", "", 1.2f, 0.3f, true) };
		EntityFightSys fight = Add<EntityFightSys>(en);
		fight.IAm = EntityType.Normal;
		fight.MinDistAttack = 3;
		fight.MinDistToMe = 1;
		fight.TimeChangeAttack = 2;
		fight.HitForce = 5;
		fight.HitPos = Obj("HitPos", enSkin.transform, 0, 0.5f, 1);
		fight.HitParticle = Fx("HitParticle", en.transform);
		fight.HitImpactSound.ASource = enVoice;
		fight.HitImpactSound.AClip = Sound("EnemyHit");
		Add<EntityShadow>(en).LayerMaskTo = 1;
		EntityMove move = Add<EntityMove>(en);
		move.EntityRender = body.renderer;
		move.ObjToRender = body;
		move.DeadMaterial = Mat("Dead");

		GameObject coin = Render(Obj("Coins", null, 0, 1, -4), "Coin");
		Box(coin, Vector3.one, true);
		Add<AudioSource>(coin);
		EntityGetting item = Add<EntityGetting>(coin);
		item.MyItem = ItemType.Coins;
		item.GetThis = 100;
		item.GetSound = Sound("Coin");
		item.ParticleExplo = Fx("CoinFx", coin.transform);

		GameObject end = Obj("EndLevel", null, 0, 1, 40);
		Box(end, new Vector3(20, 4, 1), true);
		EntityGetting finish = Add<EntityGetting>(end);
		finish.MyItem = ItemType.EndLevel;
		finish.EndGameFull = true;
		finish.IfItem = false;
		return pl;
	}

	static KeyCombo Combo(string name, string button, float length, float force)
	{
		KeyCombo k = Filled(new KeyCombo { ComboName = name, buttons = new[] { button }, AnimClip = Clip(name, length),
			ForceHit = force, GivePower = 0.2f, MakeParticleTime = 0.2f, DistMove = 1 });
		k.SoundHit.AClip = Sound(name);
		return k;
	}

	static PAnimHitClip PlayerHit(string name, bool fallDown)
	{
		return Filled(new PAnimHitClip { PAnimName = name, PAnimClip = Clip(name, 0.8f), PAnimClipSpeed = 1, P_FallDown = fallDown,
			P_FlyStart = 0.1f, P_FlyEnd = 0.2f, P_FlyStrong = fallDown ? 3 : 1, P_CamShake = fallDown });
	}

	static EntityAnims EnemyClip(string name, float length)
	{
		return new EntityAnims { Ent_AnimClip = Clip(name, length), Ent_AnimSpeed = 1 };
	}

	static EntityHitAnims EnemyHit(string name, string nameB, float length, float hurt, bool fallDown)
	{
		return Filled(new EntityHitAnims { Ent_AnimName = name, Ent_AnimNameB = nameB, Ent_AnimClip = Clip(name, length),
			Ent_AnimEndHurt = hurt, Ent_AnimFlyAwayDist = 0.1f, Ent_WillFallDown = fallDown });
	}

	// ---- helpers for building objects ----

	/// <summary>A new object at (x, y, z), local to parent when one is given, turned as its parent.</summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	/// <summary>The object's component T (added if missing), with the values Unity's serializer gives a
	/// scene object's fields: empty strings and arrays, and instances of [Serializable] classes.</summary>
	public static T Add<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		if (c == null) c = go.AddComponent<T>();
		return Filled(c);
	}

	/// <summary>Fills o's serialized fields that are null the way Unity's serializer does.</summary>
	public static T Filled<T>(T o, int depth = 0)
	{
		if (depth > 7) return o;
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.DeclaringType.Assembly == typeof(GameObject).Assembly
				|| !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
				continue;
			Type t = f.FieldType;
			object v = f.GetValue(o);
			if (t == typeof(string) && v == null)
				f.SetValue(o, "");
			else if (t.IsArray && Serialized(t.GetElementType()))
			{
				Array a = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
				for (int i = 0; i < a.Length; i++)
					if (Plain(t.GetElementType()))
						a.SetValue(Filled(a.GetValue(i) ?? Activator.CreateInstance(t.GetElementType()), depth + 1), i);
				f.SetValue(o, a);
			}
			else if (Plain(t))
				f.SetValue(o, Filled(v ?? Activator.CreateInstance(t), depth + 1));
		}
		return o;
	}

	// A [Serializable] class of the game: Unity keeps an instance of it in every serialized field.
	static bool Plain(Type t)
	{
		return t.IsClass && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
			&& !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
	}

	static bool Serialized(Type t)
	{
		return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t) || Plain(t);
	}

	/// <summary>Gives go a BoxCollider of that size, centred on it.</summary>
	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>Gives go a MeshRenderer with a blank material of that name.</summary>
	public static GameObject Render(GameObject go, string material)
	{
		Add<MeshRenderer>(go).sharedMaterial = Mat(material);
		return go;
	}

	/// <summary>A particle system on a new object under parent.</summary>
	public static ParticleSystem Fx(string name, Transform parent)
	{
		return Add<ParticleSystem>(Obj(name, parent));
	}

	public static AnimationClip Clip(string name, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	public static AudioClip Sound(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = 0.5f;
		return clip;
	}

	public static Texture2D Tex(string name)
	{
		Texture2D tex = new Texture2D(4, 4);
		tex.name = name;
		return tex;
	}

	public static Material Mat(string name)
	{
		Material mat = new Material();
		mat.name = name;
		return mat;
	}
}
