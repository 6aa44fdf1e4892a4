/*
 * Builds a small game scene from the game's own components and then plays it one text command at a
 * time. The constructor first resets the player loop and sets the screen, platform and level name.
 * It then creates the global ad and analytics object, two cameras, the world, the car, a
 * world's-end box and a dashboard, and hands the GUI control references to them. Run turns each
 * command into frames of 0.1 seconds through Player.Frame, or acts directly on the car, the ad or
 * the pause messages, or prints what the last OnGUI drew. Run reads the car and gui fields, so it
 * needs a constructed Scene.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using MG;
using MG.Events;
using MG.Utils;

/// The host's part: builds what the game's Unity scene holds, with the game's own classes, and plays it from commands
public class Scene
{
	public Global global;
	public GUIControl gui;
	public GameObject car;

	/// <summary>
	/// Builds the scene. Words turn on what the shipped scene leaves off: screenshots, debug, admob, banner=URL
	/// </summary>
	public Scene (params string[] words)
	{
		// This clears every GameObject and resets the time, so it must come before any object of
		// the new scene is created.
		Player.Reset();
		Screen.width = 1024;
		Screen.height = 640;
		Application.platform = RuntimePlatform.Android;
		Application.loadedLevelName = "HourChallenge";
		string banner = words.FirstOrDefault(w => w.StartsWith("banner="));
		// Substring(7) skips the seven characters of "banner=", so "banner=abc" gives ClickURL
		// "abc"; without that word, served is null.
		Singleton<MoreGamers>.Instance.served = banner == null ? null : new EventBannerArgs { Image = Texture("In-house banner"), ClickURL = banner.Substring(7) };

		GameObject globalObject = new GameObject("Global");
		global = globalObject.AddComponent<Global>();
		global.webAds = new[] { Texture("Web ad 1"), Texture("Web ad 2"), Texture("Web ad 3") };
		global.defaultAd = Texture("Default ad");
		global.adBorder = Texture("Ad border");
		global.takesScreenshots = words.Contains("screenshots");
		if (words.Contains("admob"))
			global.GooglePlayAdmob = "ca-app-pub-0000000000000000/0000000000";
		Analytics analytics = globalObject.AddComponent<Analytics>();
		analytics.trackingID = "UA-00000000-1";
		analytics.appName = "Hour Challenge";
		analytics.useOfflineCache = true;

		// The tag lets Camera.main find this object, because FindWithTag returns the first active
		// object with that tag.
		GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
		mainCamera.transform.position = new Vector3(0, 0, -50);
		Camera camera = mainCamera.AddComponent<Camera>();
		// At a screen height of 640, a size of 20 gives 640 / 40 = 16 pixels per world unit.
		camera.orthographicSize = 20;
		mainCamera.AddComponent<CarCamerasController>().cameras = new[] { camera, new GameObject("Car Camera").AddComponent<Camera>() };
		GameObject mapCamera = new GameObject("Map Camera") { tag = "MapCamera" };
		mapCamera.AddComponent<CarCamerasController>().cameras = new[] { mapCamera.AddComponent<Camera>() };

		GameObject world = new GameObject("World");
		// The world's bounds span y from -5 to 5, and the car's span 5.5 to 6.5, so the two do not
		// overlap at the start.
		world.AddComponent<MeshCollider>().size = new Vector3(200, 10, 200);
		car = new GameObject("Car");
		car.transform.position = new Vector3(0, 6, 0);
		car.AddComponent<Rigidbody>();
		MeshCollider carCollider = car.AddComponent<MeshCollider>();
		// Collider and renderer get the same size, so their bounds match.
		carCollider.size = car.AddComponent<Renderer>().size = new Vector3(2, 1, 4);
		car.AddComponent<CarDamage>();
		car.AddComponent<CarDynamics>();
		car.AddComponent<AxisCarController>();
		if (words.Contains("debug"))
			car.AddComponent<ObjectToScreen>()._Target = car;
		GameObject worldsEnd = new GameObject("World's end");
		// This box spans ±200 on x and z and ±100 on y. The car starts inside it, and once their
		// bounds stop overlapping, OnCollisionExit goes to the behaviours on both objects.
		worldsEnd.AddComponent<Collider>().size = worldsEnd.AddComponent<Renderer>().size = new Vector3(400, 200, 400);
		worldsEnd.AddComponent<OnWorldsEnd>().car = carCollider;
		GameObject dashboard = new GameObject("Dashboard");
		dashboard.AddComponent<DashBoard>();

		gui = new GameObject("GUI").AddComponent<GUIControl>();
		gui.world = world;
		gui.car = car;
		gui.dashboard = dashboard;
		gui.toMakeInvisible = worldsEnd;
		gui.retry = new MobileCarController.TouchButton { texture = Texture("Retry"), rect = new Rect(.88f, .05f, .1f, .12f) };
		gui.camera = new MobileCarController.TouchButton { texture = Texture("Camera"), rect = new Rect(.88f, .2f, .1f, .12f) };
		gui.ads = new[] { new Material { name = "Billboard 1" }, new Material { name = "Billboard 2" }, new Material { name = "Billboard 3" } };
		gui.Title = Texture("Title", 512, 128);
		gui.TimeUpTex = Texture("Time up");
		gui.PauseTex = Texture("Pause");
		gui.menuFont = new Font { name = "Menu font" };
		gui.gameGUI = new GUISkin();
	}

	static Texture2D Texture (string name, int width = 256, int height = 256) => new Texture2D(width, height) { name = name };

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on every machine; malformed text throws.
	/// </summary>
	static float Number (string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// Carries out one command: wait S, press KEY, click X Y, move X Y Z [RX RY RZ], ad close, ad click, pause, show
	/// </summary>
	public void Run (string command)
	{
		// Repeated spaces give no empty words. A blank line gives an empty array, whose
		// FirstOrDefault is null, so it falls to the help text.
		string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
		case "wait":
			// Math.Round rounds halves to even: "wait 1.5" plays 15 frames, "wait 0.25" plays 2,
			// and zero or a negative number plays none.
			for (int frames = (int)Math.Round(Number(w[1]) * 10); frames > 0; frames--)
				Player.Frame(0.1f);
			break;
		case "press":
			// The parse is case-sensitive; a name that is not a KeyCode throws.
			Player.key = Enum.Parse<KeyCode>(w[1]);
			Player.Frame(0.1f);
			break;
		case "click":
			// The click is in screen pixels; GUI.Button tests it with Rect.Contains during this
			// one frame.
			Player.click = new Vector2(Number(w[1]), Number(w[2]));
			Player.Frame(0.1f);
			break;
		case "move":
			car.transform.position = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
			// The angles are set only when all three are given, which makes seven words.
			if (w.Length > 6)
				car.transform.eulerAngles = new Vector3(Number(w[4]), Number(w[5]), Number(w[6]));
			break;
		case "ad":
			if (w[1] == "close")
				AdmobAd.Instance().Close();
			else
				AdmobAd.Instance().Tap();
			break;
		case "pause":
			// Both messages are sent with no frame between them.
			Player.Send("OnApplicationPause", true);
			Player.Send("OnApplicationPause", false);
			break;
		case "show":
			// Frame clears drawn just before OnGUI, so this lists only the last frame's GUI calls.
			foreach ((string call, Rect rect, string text) in Player.drawn)
				Console.WriteLine(call + " " + rect + " " + text);
			foreach (Material ad in gui.ads)
				Console.WriteLine(ad.name + ": " + ad.mainTexture?.name);
			break;
		default:
			Console.WriteLine("Commands: wait S, press KEY, click X Y, move X Y Z [RX RY RZ], ad close, ad click, pause, show");
			break;
		}
	}
}
