// The start: the host's part of the archery game. It builds the "Game" level in code, as Unity's scene would hold it,
// runs it at 60 frames a second on the Unity stand-in (stubs/) and takes typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Quit stops Run and its frame loop; Load sets it for any level but Game.
/// </summary>
public static class Program {
	public static bool Quit;
	static GameObject gui;
	static Camera main;
	static List<IconGlue> icons;

	static void Main () {
		Begin();
		Run(Console.In);
	}

	public static void Begin () {
		// So float.Parse reads typed numbers with a dot whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Quit = false;
		Engine.Load = Load;
		// LoadLevel only records the name; this Frame runs once more over any scene left from an
		// earlier Begin, then clears it and calls Load, and the new scripts wake on the next
		// frame.
		Application.LoadLevel("Game");
		Engine.Frame();
	}

	public static void Run (TextReader input) {
		// A line with three words sets the mouse first, so down, move and up carry a position; the
		// input flags last one frame, as Engine.Frame clears them.
		for (string line; !Quit && (line = input.ReadLine()) != null; ) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames = 1;
			if (w.Length == 3) Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]));
			switch (w.FirstOrDefault()) {
			case "down": Input.Pressed = true; break;
			case "up": Input.Released = true; break;
			case "move": break;
			case "esc": Input.KeyReleased = KeyCode.Escape; break;
			// Seconds become whole frames, cut down: wait 4.5 runs 270 frames.
			case "wait": frames = (int)(float.Parse(w[1]) * 60); break;
			case "look": Look(); continue;
			// An empty line lands here too; like look, it runs no frame.
			default: Console.WriteLine("commands: down X Y, move X Y, up X Y, esc, wait S, look"); continue;
			}
			while (frames-- > 0 && !Quit) Engine.Frame();
		}
	}

	/// <summary>
	/// Lists objects active in hierarchy whose enabled renderer isn't fully transparent, as name,
	/// quoted text if any, and whole pixels; objects taken out of Engine.Scene never show.
	/// </summary>
	static void Look () {
		foreach (GameObject g in Engine.Scene) {
			Renderer r = g.renderer;
			TextMesh t = g.GetComponent<TextMesh>();
			if (!g.activeInHierarchy || r == null || !r.enabled || r.material.color.a <= 0) continue;
			Transform root = g.transform;
			while (root.parent != null) root = root.parent;
			// Objects under the GameGUI root use the GUI camera. Example: the arrow at (0, -2)
			// through the main camera's 6.67 by 5 view prints 400 60.
			Vector3 p = (root.gameObject == gui ? GameGUI.instance.GUICamera : main).WorldToScreenPoint(g.transform.position);
			Console.WriteLine($"{g.name}{(t == null ? "" : $" \"{t.text}\"")} {p.x:0} {p.y:0}");
		}
	}

	static void Load (string name) {
		Console.WriteLine(name);
		if (name != "Game") {
			Console.WriteLine(name + " is no level of this game: the end.");
			Quit = true;
			return;
		}
		main = new GameObject("MainCamera").AddComponent<Camera>();
		main.orthographicSize = 2.5f;
		Camera cam = new GameObject("GUICamera").AddComponent<Camera>();
		new GameObject("EventMaster").AddComponent<EventMaster>();
		Make("WindIndicator", 0, 2.2f).AddComponent<WindIndicator>();

		// GUI children are placed relative to gui at the origin: DirPad at (.9, -.6) through the
		// GUI camera's 2.67 by 2 view prints 670 120.
		gui = new GameObject("GameGUI");
		icons = new List<IconGlue>();
		GameGUI g = gui.AddComponent<GameGUI>();
		IconGlueMaster glue = gui.AddComponent<IconGlueMaster>();
		glue.GUICamera = g.GUICamera = cam;
		g.Fader = Make("Fader", 0, 0, gui).AddComponent<SceneFader>();
		// Starts transparent so Look skips it until SceneFader raises the alpha.
		g.Fader.renderer.material.color = new Color(0, 0, 0, 0);
		g.ReadyIcon = Make("ReadyIcon", .9f, 0, gui).AddComponent<NaciagIcon>();
		g.PointsText = Text("PointsText", g.Points = Glued("Points", .1f, .93f));
		g.ArrowsText = Text("ArrowsText", g.Arrows = Glued("Arrows", .9f, .93f));
		g.SummaryPointsText = Text("SummaryPointsText", g.SummaryPoints = Glued("SummaryPoints", .5f, .7f));
		g.SummaryArrowsText = Text("SummaryArrowsText", g.SummaryArrows = Glued("SummaryArrows", .5f, .55f));
		// Prefab takes these out of the scene, so their scripts never run and Look never lists
		// them.
		g.SummaryBest = Prefab(Make("SummaryBest", 0, .45f, null, "Best score!"));
		g.SummaryBest.AddComponent<AutoKill>()._fDelay = 2;
		Popup popup = Prefab(Make("LastArrowPopup", 0, 0, null, "Last arrow!")).AddComponent<Popup>();
		popup.MaxTime = 2;
		popup.StartPos = new Vector3(0, -.2f);
		popup.EndPos = new Vector3(0, .2f);
		popup.ScaleAnim = new AnimationCurve(0, 0, .2f, 1, 1, 1);
		popup.BlendAnim = new AnimationCurve(0, 1, .8f, 1, 1, 0);
		g.LastArrowPopup = popup.gameObject;
		g.GameOverPanel = Glued("GameOverPanel", .5f, .5f);
		// Five leaderboard lines from y .48 down to 0 in steps of .12.
		g.FinalPlaces = Enumerable.Range(1, 5).Select(n => Make("FinalPlaces" + n, 0, .6f - n * .12f, g.GameOverPanel, "").GetComponent<TextMesh>()).ToArray();
		g.HNames = new[] { "Robin", "Tell", "Diana", "Orion", "Hood" };
		g.HScores = new[] { 40, 30, 20, 10, 0 };
		g.AgainButton = Make("AgainButton", 0, -.4f, g.GameOverPanel, "Again");
		g.AgainButton.AddComponent<Collider>().size = new Vector3(.5f, .15f, 1);
		g.NextArrowButton = Make("NextArrowButton", 0, -.8f, gui, "Next arrow");
		g.NaciagnieTimer = Make("NaciagnieTimer", -.9f, -.6f, gui);
		g.NaciagnieTimer.AddComponent<AudioSource>();
		g.NaciagnieTimerText = Text("NaciagnieTimerText", g.NaciagnieTimer);
		g.StopwatchPopup = new AnimationCurve(0, 0, .7f, 1.2f, 1, 1);
		g.DirPad = Make("DirPad", .9f, -.6f, gui);
		// P1 and P2 are the world points of the SummaryPoints and Points viewports under the GUI
		// camera.
		CustomParticles particles = g.PointsParticles = new GameObject("PointsParticles").AddComponent<CustomParticles>();
		particles.gameObject.AddComponent<ParticleEmitter>();
		particles.gameObject.AddComponent<ParticleRenderer>();
		particles.Size = new AnimationCurve(0, .3f, 1, .1f);
		particles.Rotation = new AnimationCurve(0, 1, 1, 0);
		particles.P1 = cam.ViewportToWorldPoint(new Vector3(.5f, .7f));
		particles.P2 = cam.ViewportToWorldPoint(new Vector3(.1f, .93f));
		// Must follow every Glued call: ToArray copies the list as it stands.
		glue.Icons = icons.ToArray();

		GameMaster m = new GameObject("GameMaster").AddComponent<GameMaster>();
		m.Arrow = Make("Arrow", 0, -2).AddComponent<Arrow>();
		m.Arrow.gameObject.AddComponent<AudioSource>();
		m.Arrow.Trail = m.Arrow.gameObject.AddComponent<TrailRenderer>();
		m.Arrow.Height = new AnimationCurve(0, 0, .5f, 1, 1, 0);
		m.Target = Make("Target", 0, .5f).transform;
		// Smallest first, since CheckScore takes the first ring that holds the hit: within .5
		// gives 10 points and an arrow back, within 1 gives 5 and one, within 1.5 gives 2, and up
		// to 1e4 costs an arrow.
		m.Ranges = new[] { Ring(.5f, 10, 1), Ring(1, 5, 1), Ring(1.5f, 2, 0), Ring(1e4f, 0, -1) };
		m.Arrows = 5;
		m.DrawTime = 5;
		m.AimRange = new Vector3(5, 5);
	}

	/// <summary>
	/// Each object gets a Renderer so Look can list it; a non-null text adds a TextMesh.
	/// </summary>
	static GameObject Make (string name, float x, float y, GameObject parent = null, string text = null) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y);
		g.AddComponent<Renderer>();
		if (text != null) g.AddComponent<TextMesh>().text = text;
		return g;
	}

	static TextMesh Text (string name, GameObject parent) => Make(name, 0, 0, parent, "").GetComponent<TextMesh>();

	/// <summary>
	/// Adds the IconGlue to icons, which becomes IconGlueMaster.Icons.
	/// </summary>
	static GameObject Glued (string name, float x, float y) {
		GameObject g = Make(name, 0, 0, gui);
		IconGlue glue = g.AddComponent<IconGlue>();
		glue.Viewport = new Vector3(x, y);
		icons.Add(glue);
		return g;
	}

	static GameObject Prefab (GameObject g) {
		Engine.Scene.Remove(g);
		return g;
	}

	static sRanges Ring (float d, int points, float arrows) => new sRanges { d = d, points = points, arrows = arrows };
}
