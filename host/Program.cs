// The program's start: builds a scene (IntroGame unless named), runs the engine's frame loop in real
// time, follows the scene loads and reads one command a line from standard input (see Run).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Engine.SceneBuilder = Scenes.Build;
		Engine.Reset();
		Scenes.Build(args.Length > 0 ? args[0] : "IntroGame");
		Run();
	}

	/// <summary>Steps the engine a frame at a time in real time until Application.Quit, or `quit` or end of
	/// input (after one more frame, so a key given just before still counts, then PlayerPrefs are saved).
	/// Commands run between frames; `wait S` holds the following commands for S seconds of engine time;
	/// `tap X Y` also touches a screen point (pixels from the top-left), for controls without a label.</summary>
	static void Run()
	{
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.Add("quit"); }) { IsBackground = true }.Start();
		Stopwatch clock = Stopwatch.StartNew();
		double now = 0, waitUntil = 0;
		bool quit = false;
		while (!Engine.QuitRequested)
		{
			string line;
			while (!quit && now >= waitUntil && lines.TryTake(out line))
			{
				string[] w = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				string arg = w.Length > 1 ? w[1].Trim() : "";
				try
				{
					switch (w[0])
					{
						case "quit": quit = true; break;
						case "wait": waitUntil = now + Num(arg); break;
						case "show": Show(); break;
						case "press": Input.PressButton(arg); break;
						case "key": Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
						case "tap":
							string[] xy = arg.Split(' ');
							float x, y;
							if (UI.firstToolkit.tapLabel(arg)) break;
							if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
								&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
								UI.firstToolkit.tap(new Vector2(x, y));
							else Console.WriteLine("no visible control " + arg);
							break;
						case "hold":
							string[] h = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
							if (h[0] == "Horizontal" || h[0] == "Vertical") Input.SetAxis(h[0], Num(h[1]));
							else Input.SetButton(h[0], Num(h[1]) != 0);
							break;
						default: Console.WriteLine("unknown command " + line); break;
					}
				}
				catch (Exception e)
				{
					Console.WriteLine("Exception in command '" + line + "': " + e);
				}
			}
			Engine.Step();
			now += Engine.FrameTime;
			if (quit)
			{
				PlayerPrefs.Save();   // as Unity does when the program closes
				return;
			}
			int ahead = (int)(now * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
	}

	static string F(float v)
	{
		return v.ToString("0.00", CultureInfo.InvariantCulture);
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static int SoundsShown;

	/// <summary>Prints the scene, the visible texts and controls, the HUD values, the player, the enemies and
	/// the sounds played since the last show.</summary>
	static void Show()
	{
		Console.WriteLine("scene " + Scenes.Current + " at " + F(Time.time) + " s");
		foreach (UIObject o in UI.firstToolkit.visibleObjects)
			Console.WriteLine("  " + o.ToString().Replace("\n", "\\n"));
		GameObject intro = GameObject.Find("IntroGame");
		if (intro)
			Console.WriteLine("  splash " + intro.GetComponent<GUITexture>().texture + " alpha " + F(intro.GetComponent<GUITexture>().color.a));
		GameObject credits = GameObject.Find("Credits");
		if (credits)
			Console.WriteLine("  credits at " + credits.transform.position);
		GameObject hudObj = GameObject.FindWithTag("HUDGUI");
		if (hudObj)
		{
			GuiHud hud = hudObj.GetComponent<GuiHud>();
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
				"  HUD health {0:0.00} power {1:0.00} stamina {2:0.00} score {3} hits {4} continues {5} paused {6}",
				hud.HealthValue, hud.PowerValue, hud.StaminaValue, hud.ScoreValue, hud.HitNum, hud.ContNum, hud.PauseGame));
		}
		GameObject plObj = GameObject.FindWithTag("Player");
		if (plObj)
		{
			PlayerCharacter pl = plObj.GetComponent<PlayerCharacter>();
			string state = "";
			foreach (AnimationState s in pl.MyAnimSkin.animation)
				if (s.enabled) state += " " + s.name + "@" + F(s.time);
			Console.WriteLine("  player at " + plObj.transform.position + " playing" + state + " fighting " + pl.IsFighting
				+ " hit " + pl.IsHitMe + " down " + pl.IDown);
		}
		foreach (GameObject en in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			EntityHealth health = en.GetComponent<EntityHealth>();
			Console.WriteLine("  enemy at " + en.transform.position + " life " + F(health.Life) + " dead " + health.IDeath);
		}
		for (; SoundsShown < Engine.AudioLog.Count; SoundsShown++)
			Console.WriteLine("  sound " + Engine.AudioLog[SoundsShown]);
	}
}
