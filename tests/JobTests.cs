/*
 * Plays the game's example scene through its text commands and checks what the game did. Each test
 * builds a Scene, drives it with commands such as "wait", "click", "move", "press", "pause" and
 * "ad close", then reads three things: the last frame's draw list in Player.drawn, the console
 * output captured here, and the state of the car and its components. The helpers Click, Drawn,
 * Remaining and Hits read that draw list and that output. Tests never run in parallel, because
 * Player, Time, Application, PlayerPrefs, Global's statics and Console.Out are shared by the whole
 * process.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// A test for each job of the game, played on a fresh scene of the example, then the rules that the jobs rest on
public class JobTests : IDisposable
{
	/// <summary>
	/// Holds every console line, which is where the stubs print analytics hits, OpenURL, the FOG
	/// portal and saved screenshots.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Console.SetOut is process-wide, so the real writer is kept here and put back in Dispose.
	/// </summary>
	readonly TextWriter console = Console.Out;
	Scene scene;

	/// <summary>
	/// Each test starts as a new run of the game would: a fresh persistentDataPath, no analytics client, and no ad handlers of an earlier Global
	/// </summary>
	public JobTests ()
	{
		// A new random folder gives each test its own PlayerPrefs file, offline queue and
		// screenshot album. PlayerPrefs rereads its file whenever this path differs from the one
		// it cached.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Console.SetOut(output);
		Global.hasInterstitial = Global.hasInHouseAd = false;
		Analytics.gua = null;
		// Each static event keeps its handlers in a non-public static field, so setting these
		// fields to null drops every handler left by an earlier test on both ad networks.
		foreach (FieldInfo handlers in typeof(AdmobAdAgent).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Concat(typeof(MG.MoreGamers).GetFields(BindingFlags.NonPublic | BindingFlags.Static)))
			handlers.SetValue(null, null);
	}

	public void Dispose ()
	{
		Console.SetOut(console);
		// The folder only exists if something was saved during the test.
		if (Directory.Exists(Application.persistentDataPath))
			Directory.Delete(Application.persistentDataPath, true);
	}

	void Play (params string[] words)
	{
		// The words are the same ones that Program passes to Scene from its command line.
		scene = new Scene(words);
		// Playing a tenth of a second gives the tests a drawn frame to check or click.
		scene.Run("wait 0.1");
	}

	/// <summary>
	/// Clicks the middle of what the last frame drew with that text or texture
	/// </summary>
	void Click (string text)
	{
		// Uses the last match because a text can be drawn more than once. For example, a rect at
		// (100, 100) of 200×50 is clicked at (200, 125).
		Vector2 c = Player.drawn.Last(d => d.text == text).rect.center;
		// Invariant formatting writes the decimal mark as a dot, whatever the machine's culture
		// is.
		scene.Run(FormattableString.Invariant($"click {c.x} {c.y}"));
	}

	/// <summary>
	/// Matches on text alone, so a label, a button, a window title or a texture's name all count.
	/// </summary>
	static bool Drawn (string text) => Player.drawn.Any(d => d.text == text);

	/// <summary>
	/// Reads the leading number of the last label, for example 195 from "195 seconds remaining". It
	/// throws if the frame drew no label.
	/// </summary>
	static int Remaining => int.Parse(Player.drawn.Last(d => d.call == "Label").text.Split(' ')[0]);

	/// <summary>
	/// The trailing "&amp;" stops an action from matching a longer action that starts the same way.
	/// This works because sendEventHit always puts "&amp;el=" right after the action.
	/// </summary>
	int Hits (string category, string action) => output.ToString().Split('\n').Count(l => l.Contains("&ec=" + category + "&ea=" + action + "&"));

	[Fact]
	public void MenuPlayStartsARound ()
	{
		Play();
		Assert.True(Drawn("Title") && Drawn("Play!") && Drawn("More Games") && Drawn("Web ad 1"));
		Click("Play!");
		scene.Run("wait 5");
		Assert.InRange(Remaining, 194, 195);
		Assert.EndsWith("seconds remaining", Player.drawn.Last(d => d.call == "Label").text);
		Assert.True(scene.gui.dashboard.activeInHierarchy && GameObject.FindWithTag("MapCamera"));
		Assert.True(scene.car.GetComponent<AxisCarController>().enabled);
		Assert.Equal(0, Hits("ExternalAds", "AdShown"));
	}

	[Fact]
	public void TimeUpShowsOverThenPlayAgainOrQuit ()
	{
		Play();
		Click("Play!");
		// 201 seconds is longer than the 200 that a fresh round shows.
		scene.Run("wait 201");
		Assert.True(Drawn("Time up") && Drawn("Play Again!") && Drawn("Quit"));
		Click("Play Again!");
		scene.Run("wait 1");
		Assert.InRange(Remaining, 198, 199);
		scene.Run("wait 201");
		Click("Quit");
		Assert.True(Player.quit);
		Assert.Equal(1, Hits("Player", "QuitsApp"));
	}

	[Fact]
	public void TimeUpWithAnInterstitialPausesTheRound ()
	{
		Play("admob");
		Click("Play!");
		Assert.Equal(1, Hits("ExternalAds", "AdShown"));
		// With timeScale at 0, Player.Frame adds nothing to Time.time, so the round's clock is
		// stopped while the ad is open.
		Assert.Equal(0f, Time.timeScale);
		scene.Run("ad close");
		Assert.Equal(1, Hits("ExternalAds", "AdDismissed"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Global.hasInterstitial);
		// With z at 180, Transform.up is (0, −1, 0), so the car is upside down when time runs out.
		scene.Run("move 0 6 0 0 0 180");
		scene.Run("wait 201");
		Assert.True(Drawn("Pause") && Drawn("Continue!") && Drawn("Quit"));
		Assert.Equal(2, Hits("ExternalAds", "AdShown"));
		// An up.y above 0.99 means the car was turned upright again while the round was paused.
		Assert.True(scene.car.transform.up.y > 0.99f);
		scene.Run("ad click");
		Assert.Equal(1, Hits("ExternalAds", "AdClicked"));
		Click("Continue!");
		scene.Run("wait 0.1");
		Assert.Equal(200, Remaining);
	}

	[Fact]
	public void KeysResetTheCarLeaveTheRoundAndQuit ()
	{
		Play();
		Click("Play!");
		// Puts the car away from the start and upside down, so that R has something to undo.
		scene.Run("move 30 6 9 0 0 180");
		scene.Run("press R");
		Assert.Equal(new Vector3(0, 6, 0), scene.car.transform.position);
		Assert.Equal(Vector3.zero, scene.car.transform.eulerAngles);
		Assert.True(scene.car.GetComponent<CarDamage>().repair);
		// The first Escape leaves the round for the menu, and the second quits from the menu.
		scene.Run("press Escape");
		Assert.True(Drawn("Play!"));
		scene.Run("press Escape");
		Assert.True(Player.quit);
		Assert.Equal(1, Hits("Player", "QuitsApp"));
	}

	[Fact]
	public void OffACliffFailsOnceAndRetryShowsALoadedInterstitial ()
	{
		Play("admob");
		Click("Play!");
		scene.Run("ad close");
		// Drops the car far below the start so the round fails.
		scene.Run("move 5 -20 3");
		scene.Run("wait 1");
		Assert.Contains("Off a cliff!!", output.ToString());
		Assert.Equal(1, Hits("Player", "Failed"));
		// After the failure the dashboard is hidden and the car's controls are off.
		Assert.False(scene.gui.dashboard.activeInHierarchy || scene.car.GetComponent<AxisCarController>().enabled);
		Click("Retry");
		scene.Run("wait 0.1");
		Assert.Equal(new Vector3(0, 6, 0), scene.car.transform.position);
		Assert.True(Drawn("Pause"));
		Assert.Equal(2, Hits("ExternalAds", "AdShown"));
	}

	[Fact]
	public void CameraButtonSwitchesTheCamera ()
	{
		Play();
		Click("Play!");
		scene.Run("wait 0.1");
		Click("Camera");
		// SwitchCamera moves the index modulo the number of cameras. Going 0, then 1, then back to
		// 0 means the car has exactly two cameras.
		Assert.Contains("Current camera: 1", output.ToString());
		Click("Camera");
		Assert.Contains("Current camera: 0", output.ToString());
	}

	[Fact]
	public void BillboardsShowTheCurrentWebAd ()
	{
		Play();
		Assert.All(scene.gui.ads, ad => Assert.Same(scene.global.webAds[0], ad.mainTexture));
	}

	[Fact]
	public void WebAdsRotateAndWrapAround ()
	{
		scene = new Scene();
		scene.global.changeWebAdEvery = 1f;
		// Builds the scene without Play, so only these waits advance time.
		scene.Run("wait 1.5");
		Assert.Equal(1, scene.global.webAd);
		scene.Run("wait 2");
		Assert.Equal(0, scene.global.webAd);
		Assert.Same(scene.global.webAds[0], scene.gui.ads[0].mainTexture);
	}

	[Fact]
	public void SideAdShowsTheServedBannerAndOpensIt ()
	{
		scene = new Scene("banner=https://example.com/promo");
		// Analytics' doc comment says an empty tracking ID disables it, so the click below must
		// open the link without printing any hit.
		scene.global.GetComponent<Analytics>().trackingID = string.Empty;
		scene.Run("wait 1");
		Click("In-house banner");
		Assert.Contains("OpenURL https://example.com/promo", output.ToString());
		Assert.DoesNotContain("Analytics hit", output.ToString());
		// Plays the same banner again with analytics on, to count its hits.
		Play("banner=https://example.com/promo");
		scene.Run("wait 1");
		Assert.True(Drawn("In-house banner") && Drawn("Ad border"));
		Assert.Equal(1, Hits("InternalAds", "AdShown"));
		Click("In-house banner");
		Assert.Equal(1, Hits("InternalAds", "AdClicked"));
		Assert.Contains("OpenURL https://example.com/promo", output.ToString());
	}

	[Fact]
	public void SideAdWithoutALinkShowsTheWebAdThatOpensMoreGames ()
	{
		// With an empty link the side slot keeps the web ad. Clicking that ad reaches the FOG
		// stub, which prints its line.
		Play("banner=");
		Assert.True(Drawn("Web ad 1") && Drawn("Ad border"));
		Assert.False(Drawn("In-house banner"));
		Click("Web ad 1");
		Assert.Contains("FOG portal opened", output.ToString());
	}

	[Fact]
	public void MoreGamesOpensThePortal ()
	{
		Play();
		Click("More Games");
		Assert.Contains("FOG portal opened", output.ToString());
	}

	[Fact]
	public void TheFirstGlobalStaysAndASecondDestroysItself ()
	{
		scene = new Scene();
		scene.global.originalWidth = 512;
		Global second = new GameObject("Global").AddComponent<Global>();
		scene.Run("wait 0.1");
		Assert.Same(scene.global, Global.myInstance);
		// The bool operator is false for destroyed objects, so this checks that the second
		// component and its object were both destroyed.
		Assert.False(second || second.gameObject);
		Assert.Equal(2f, Global.aspect);
	}

	[Fact]
	public void AnalyticsStartOncePerInstallAndCanBeTurnedOff ()
	{
		Play();
		string clientID = PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID");
		Assert.Contains("&t=screenview&sr=1024x640&cd=HourChallenge", output.ToString());
		Assert.True(Hits("SystemInfo_since_v001", "processorCount") == 1 && PlayerPrefs.HasKey("GoogleUniversalAnalytics_SystemInfo_since_v001"));
		// sendHit appends each printed hit as one line to the queue file, so the two counts must
		// match.
		Assert.Equal(output.ToString().Split('\n').Count(l => l.StartsWith("Analytics hit: ")), File.ReadAllLines(Path.Combine(Application.persistentDataPath, "GUA-offline-queue.dat")).Length);
		output.GetStringBuilder().Clear();
		// The same persistentDataPath is kept, so the second run reads the first run's client ID
		// and its SystemInfo marker.
		Play();
		Assert.Equal(clientID, PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID"));
		Assert.Equal(0, Hits("SystemInfo_since_v001", "processorCount"));
		Assert.Contains("&t=screenview", output.ToString());
		PlayerPrefs.SetInt("GoogleUniversalAnalytics_optOut", 1);
		// Save writes the opt-out to the file that the next Scene reads.
		PlayerPrefs.Save();
		output.GetStringBuilder().Clear();
		Play();
		Assert.DoesNotContain("Analytics hit", output.ToString());
	}

	[Fact]
	public void GoingToTheBackgroundIsSent ()
	{
		Play();
		// Resuming sends nothing. The host's "pause" command below is what counts.
		Player.Send("OnApplicationPause", false);
		Assert.Equal(0, Hits("Player", "PausesApp"));
		scene.Run("pause");
		Assert.Equal(1, Hits("Player", "PausesApp"));
	}

	[Fact]
	public void ScreenshotsAreSavedEveryInterval ()
	{
		Play("screenshots");
		// ScreenshotManager.Save writes an empty .png file after one frame.
		scene.Run("wait 10.5");
		Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "MyScreenshots"), "Screenshot_*.png"));
	}

	[Fact]
	public void LeavingTheWorldsEndBoxRespawnsTheCar ()
	{
		Play();
		scene.car.GetComponent<Rigidbody>().velocity = new Vector3(0, -50, 0);
		// Puts the car far outside the box, tilted and falling, to check that position, angles,
		// velocity and repair are all reset.
		scene.Run("move 0 -500 0 45 0 0");
		scene.Run("wait 0.1");
		Assert.Equal(new Vector3(0, 6, 0), scene.car.transform.position);
		Assert.Equal(Vector3.zero, scene.car.transform.eulerAngles);
		Assert.Equal(Vector3.zero, scene.car.GetComponent<Rigidbody>().velocity);
		Assert.True(scene.car.GetComponent<CarDamage>().repair);
	}

	[Fact]
	public void DebugOverlayFollowsTheCar ()
	{
		Play("debug");
		// Moving the car 10 units moves x from 512 to 672, so the camera maps 16 pixels to a unit.
		// With Screen.height at 640, that means an orthographicSize of 20. Each 32×16 rect is
		// centred on its point, for example 512 − 16 = 496.
		Assert.Contains("(512.0, 224.0, 50.0), 32, (x:496.00, y:216.00, width:32.00, height:16.00)", output.ToString());
		scene.Run("move 10 6 0");
		scene.Run("wait 0.1");
		Assert.Contains("(672.0, 224.0, 50.0), 32, (x:656.00, y:216.00, width:32.00, height:16.00)", output.ToString());
		Assert.Contains(Player.drawn, d => d.call == "DrawTexture" && d.rect.x == 656 && d.rect.width == 32);
	}

	[Fact]
	public void PlatformNamesTheStoreOrThrows ()
	{
		string model = SystemInfo.deviceModel;
		foreach ((RuntimePlatform platform, string name) in new[] { (RuntimePlatform.Android, "android"), (RuntimePlatform.IPhonePlayer, "ios"), (RuntimePlatform.BB10Player, "blackberry"), (RuntimePlatform.WP8Player, "windows"), (RuntimePlatform.WindowsEditor, "development"), (RuntimePlatform.OSXEditor, "development") })
		{
			Application.platform = platform;
			Assert.Equal(name, Global.platform());
		}
		Application.platform = RuntimePlatform.LinuxPlayer;
		// LinuxPlayer is the stubs' default platform, and it names no store.
		Assert.Throws<UnityException>(() => Global.platform());
		SystemInfo.deviceModel = "Amazon KFTT";
		// The "Amazon" device model is answered even on LinuxPlayer, which would otherwise throw.
		Assert.Equal("amazon", Global.platform());
		// deviceModel is a shared static, so it is put back for the other tests.
		SystemInfo.deviceModel = model;
	}

	[Fact]
	public void AdmobIdIsThatOfThePlatformsStore ()
	{
		Global global = new Scene().global;
		global.AppleAdmob = "apple";
		global.GooglePlayAdmob = "google";
		global.WindowsAdmob = "windows";
		foreach ((RuntimePlatform platform, string id) in new[] { (RuntimePlatform.IPhonePlayer, "apple"), (RuntimePlatform.Android, "google"), (RuntimePlatform.WP8Player, "windows"), (RuntimePlatform.OSXEditor, "") })
		{
			Application.platform = platform;
			// An editor gets an empty ID. AdmobAd.LoadInterstitialAd raises nothing for an empty
			// ID, so no interstitial loads.
			Assert.Equal(id, global.AdmobID());
		}
	}

	[Fact]
	public void MoveToEdgeLinesTheBoundsUpWithTheScreensEdge ()
	{
		Play();
		GameObject sign = new GameObject("Sign"), frame = new GameObject("Frame");
		sign.AddComponent<Renderer>().size = new Vector3(4, 2, 1);
		Global.moveToEdge(sign, Global.Where.Left, null);
		// Compared to three decimal places, since the edges come from float screen-to-world
		// conversions.
		Assert.Equal(Camera.main.ScreenToWorldPoint(Vector3.zero).x, sign.renderer.bounds.min.x, 3);
		Global.moveToEdge(sign, Global.Where.Right, null);
		Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x, sign.renderer.bounds.max.x, 3);
		frame.AddComponent<Renderer>().size = new Vector3(10, 2, 1);
		sign.transform.position = Vector3.zero;
		Global.moveToEdge(sign, Global.Where.Left, frame);
		// With a frame given, the sign moves so that the frame's 10-unit width starts at the edge,
		// which puts the sign's centre 5 units inside.
		Assert.Equal(Camera.main.ScreenToWorldPoint(Vector3.zero).x + 5, sign.transform.position.x, 3);
		Global.moveToEdge(frame, Global.Where.Left, new GameObject("Nothing drawn"));
		// A reference object without a Renderer leaves the moved object where it was.
		Assert.Equal(0f, frame.transform.position.x);
	}

	[Fact]
	public void BorderLabelDrawsFourOffsetsThenTheLabelAndRestoresTheStyle ()
	{
		// Set directly, because there is no Scene here to set it.
		Global.aspect = 2f;
		GUIStyle style = new GUIStyle { fontSize = 10 };
		style.normal.textColor = Color.white;
		// Clearing the list first leaves only this call's five labels to compare.
		Player.drawn.Clear();
		Global.borderLabel(new Rect(100, 100, 200, 50), "Go", Color.black, 2, style);
		// An offset of 2 times an aspect of 2 gives 4 pixels. The shifts go right, left, down and
		// up, then the plain label is drawn. Horizontal shifts keep the right edge at 300 (104 +
		// 196 and 96 + 204).
		Assert.Equal(new[] { (104f, 100f, 196f), (96f, 100f, 204f), (100f, 104f, 200f), (100f, 96f, 200f), (100f, 100f, 200f) }, Player.drawn.Select(d => (d.rect.x, d.rect.y, d.rect.width)));
		Assert.Equal(10, style.fontSize);
		Assert.Equal(Color.white, style.normal.textColor);
	}

	[Fact]
	public void CloneGivesBackTheTextureOrNull ()
	{
		Texture2D texture = new Texture2D(4, 4);
		Assert.Same(texture, Global.clone(texture));
		Assert.Null(Global.clone(null));
		UnityEngine.Object.DestroyImmediate(texture);
		// A destroyed texture is false under the bool operator, so clone treats it like null.
		Assert.Null(Global.clone(texture));
	}
}
