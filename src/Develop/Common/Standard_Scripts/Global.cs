using System;
using System.Reflection;
using UnityEngine;
using MG;
using MG.Events;
using MG.Utils;

/// Used to hold global variables for the game
public class Global : MonoBehaviour
{
	/// <summary>
	/// The target apps' new dimensions for designing
	/// </summary>
	public int originalWidth=1024;
	/// <summary>
	/// The target apps' new dimensions for designing
	/// </summary>
	public int originalHeight=640;
	/// <summary>
	/// Maximum slots for each interstitial in this app (SRV only)
	/// </summary>
	public const int MAX_SLOTS=8;
	
	/// <summary>
	/// The game, for analytics
	/// </summary>
	public string Game=string.Empty;

	/// <summary>
	/// Is this an Amazon device?
	/// </summary>
	public bool isAmazon=false;

	/// <summary>
	/// The ID
	/// </summary>
	public string AppleAdmob=string.Empty;
	/// <summary>
	/// Apple Analytics Tracking ID (leave empty to disable)
	/// </summary>
	public string AppleAnalyticsID=string.Empty;
	/// <summary>
	/// Apple Analytics App Name (leave empty to disable)
	/// </summary>
	public string AppleAnalyticsApp=string.Empty;
	/// <summary>
	/// The App Version on those Apple Stores for promotion
	/// </summary>
	public string AppleVersion="1.0";
	public string GooglePlayAdmob=string.Empty;
	/// <summary>
	/// Analytics Tracking ID (leave empty to disable)
	/// </summary>
	public string GooglePlayAnalyticsID=string.Empty;
	/// <summary>
	/// Analytics App Name (leave empty to disable)
	/// </summary>
	public string GooglePlayAnalyticsApp=string.Empty;
	/// <summary>
	/// The Android Version on those stores for promotion
	/// </summary>
	public string AndroidVersion="1.0";
	public string AmazonAdmob=string.Empty;
	/// <summary>
	/// Analytics Tracking ID (leave empty to disable)
	/// </summary>
	public string AmazonAnalyticsID=string.Empty;
	/// <summary>
	/// Analytics App Name (leave empty to disable)
	/// </summary>
	public string AmazonAnalyticsApp=string.Empty;
	/// <summary>
	/// The Amazon App test version for promotion
	/// </summary>
	public string AmazonVersion="1.0";
	public string WindowsAdmob=string.Empty;
	/// <summary>
	/// Analytics Tracking ID (leave empty to disable)
	/// </summary>
	public string WindowsAnalyticsID=string.Empty;
	/// <summary>
	/// Analytics App Name (leave empty to disable)
	/// </summary>
	public string WindowsAnalyticsApp=string.Empty;

	/// <summary>
	/// The Windows App version for promotion
	/// </summary>
	public string WindowsVersion="1.0";

	/// <summary>
	/// All these texture elements in here
	/// </summary>
	public Texture2D defaultAd;
	public Texture2D[] webAds;
	/// <summary>
	/// Only needed if using the default ads
	/// </summary>
	public int webAd=0;
	/// <summary>
	/// How often to change the default ad
	/// </summary>
	public float changeWebAdEvery=30f;
	protected float webAdTimer=0f;
	/// <summary>
	/// A border image for the in house ad
	/// </summary>
	public Texture2D adBorder;
	/// <summary>
	/// This will make your ads border that thickness when enlarged from the original design width
	/// </summary>
	public int adBorderThickness=15;
	/// <summary>
	/// If screenshots are on, the screenshotter will take screenshots every [n] seconds
	/// </summary>
	public float screenshotsEvery=10f;
	public static Global myInstance;

	/// <summary>
	/// For analytics
	/// </summary>
	protected Analytics myAnalytics;
	
	/// <summary>
	/// The store URL for our more games button
	/// </summary>
	public static string APPSTORE_GOOGLE = "https://play.google.com/store/apps/developer?id=ExampleStudio";
	public static string APPSTORE_ITUNES = "http://appstore.com/examplestudio";
	public static string APPSTORE_AMAZON = "amzn://apps/android?s=ExampleStudio";
	public static string APPSTORE_WINDOWS = "http://www.windowsphone.com/en-GB/store/publishers?publisherId=ExampleStudio";
	
	/// <summary>
	/// The level reported to analytics (negative uses the loaded level)
	/// </summary>
	public static int level = -1;
	
	public static bool hasInterstitial=false;
	public static bool hasInHouseAd=false;
	protected static EventBannerArgs adInfo;
	/// <summary>
	/// Need to have an interstitial for the third party ads
	/// </summary>
	/// <returns>The ID.</returns>
	public string AdmobID ()
	{
		// "development" and "blackberry" fall through to an empty ID, which LoadInterstitial
		// treats as no third-party ads.
		switch (platform ())
		{
		case "ios":
			return AppleAdmob;
		case "android":
			return GooglePlayAdmob;
		case "amazon":
			return AmazonAdmob;
		case "windows":
			return WindowsAdmob;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// An exit delegate, to know when an ad has actually exited
	/// </summary>
	public delegate void AdExit();
	/// <summary>
	/// Called when an ad has exited
	/// </summary>
	public Global.AdExit OnAdExit;

	/// <summary>
	/// Will it take a screenshot over time
	/// </summary>
	public bool takesScreenshots=false;
	private float screenshotTimer=0f;
	private float adTime=0f;
	
	/// <summary>
	/// Where is the screen thinking we are?
	/// </summary>
	public static float aspect=1f;
	
	// Use this for initialization
	void Start ()
	{
		// Only the first Global survives. A later copy, for example from a reloaded scene,
		// destroys its component and its GameObject before it registers any handlers.
		if ( myInstance )
		{
			DestroyImmediate(this);
			DestroyImmediate(gameObject);
			return;
		}
		myInstance=this;
		DontDestroyOnLoad(gameObject);
		
		// Scale relative to the design size, using the larger axis. For example, 2048x1280 gives
		// max(2, 2) = 2, and 1280x640 gives max(1.25, 1) = 1.25. borderLabel uses it for font size
		// and outline width.
		aspect = Mathf.Max ((float)Screen.width / (float)originalWidth,(float)Screen.height / (float)originalHeight);
		
		// Analytics failures are logged, not rethrown, so the ad callbacks below are still
		// registered.
		try
		{
			setAnalytics();
		}
		catch (Exception e)
		{
			print ("Analytix error!!!: "+e);
		}

		webAd=0;
		
		// These handlers are static and read myInstance, which is assigned above before any of
		// them can be subscribed.
		AdmobAdAgent.OnDismissScreenInterstitial += new AdmobAdAgent.OnDismissScreenInterstitial_Delegate(OnDismissScreenInterstitial);
		AdmobAdAgent.OnPresentScreenInterstitial += new AdmobAdAgent.OnPresentScreenInterstitial_Delegate(OnPresentInterstitial);
		AdmobAdAgent.OnLeaveApplicationInterstitial += new AdmobAdAgent.OnLeaveApplicationInterstitial_Delegate(OnLeaveApplicationInterstitial);
		AdmobAdAgent.OnReceiveAdInterstitial += new AdmobAdAgent.OnReceiveAdInterstitial_Delegate(OnInterstitialReceived);
		
		MoreGamers.OnBannerReceived += OnInHouseReceived;
		screenshotTimer=Time.time;
	}
	
	public static string platform ()
	{
		// This is checked before the platform switch, so an Amazon device model wins over its
		// runtime platform.
		if (SystemInfo.deviceModel.Contains("Amazon")) return "amazon";
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			return "android";
	    case RuntimePlatform.IPhonePlayer:
			return "ios";
	    case RuntimePlatform.BB10Player:
			return "blackberry";
	    case RuntimePlatform.WP8Player:
			return "windows";
	    case RuntimePlatform.WindowsEditor:
			return "development";
	    case RuntimePlatform.OSXEditor:
			return "development";
	    default:
	        // Any other platform, including standalone builds, throws. AdmobID and
	        // LoadInterstitial therefore throw too, and LoadInterstitial swallows it.
	        throw new UnityException("MoreGamers: Platform Not Supported");
		}
	}

	public void setAnalytics()
	{
		myAnalytics=gameObject.GetComponent<Analytics>();
		// When the component is missing or either setting is empty, Analytics.gua is left unset.
		// Callers check it for null.
		if ( !myAnalytics ) return;
		if ( myAnalytics.trackingID == string.Empty || myAnalytics.appName == string.Empty ) return;

		analyticsReawake();
	}

	// Update is called once per frame
	void Update ()
	{
		// Rotates through webAds every changeWebAdEvery seconds, wrapping to 0. Time.time is
		// scaled time, so rotation and screenshots pause while an interstitial sets timeScale to
		// 0.
		if ( (Time.time - webAdTimer) > changeWebAdEvery)
		{
			webAdTimer=Time.time;
			webAd++;
			if ( webAd >= webAds.Length )
				webAd=0;
		}

		if ( takesScreenshots )
		{
			if ( Time.time-screenshotTimer > screenshotsEvery )
			{
				screenshotTimer=Time.time;
				StartCoroutine (ScreenshotManager.Save("Screenshot","MyScreenshots",false));
			}
		}
	}
	
	/// <summary>
	/// Draws the label four times in borderColour, offset left, right, up and down, then once on
	/// top in the style's own colour. For example, thickness 2 at aspect 1.5 gives a 3-pixel
	/// outline.
	/// </summary>
	public static void borderLabel (Rect labelRect, string label, Color borderColour,  uint borderThickness=2, GUIStyle style=null )
	{
		// The style is changed in place, so its colour and font size are restored before
		// returning. A font size of 0 stays 0, so only explicit sizes are scaled.
		if (style==null) style=GUI.skin.label;
		Color oldColour = style.normal.textColor;		
		style.normal.textColor = borderColour;
		int oldFontSize = style.fontSize;
		style.fontSize=Mathf.CeilToInt ((float)style.fontSize * aspect);
		int border = Mathf.CeilToInt ((float)borderThickness * aspect);
		Rect r1 = new Rect (labelRect);
		r1.xMin += border;
		GUI.Label (r1,label,style);
		Rect r2 = new Rect (labelRect);
		r2.xMin -= border;
		GUI.Label (r2,label,style);
		Rect r3 = new Rect (labelRect);
		r3.yMin += border;
		GUI.Label (r3,label,style);
		Rect r4 = new Rect (labelRect);
		r4.yMin -= border;
		GUI.Label (r4,label,style);
		style.normal.textColor = oldColour;
		GUI.Label (labelRect,label,style);
		style.fontSize=oldFontSize;
	}
	
	
	public static void moreGames ()
	{
		FOG.API.GoToFog ();
		
		string link=string.Empty;
		if (link == null || link == string.Empty) return;

		// Google analytics events are nested, so that they can be organized by category
		// Send an event for the given level and ad zone
		Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "MoreGames",
		                            "Clicked",link, (level<0 ? Application.loadedLevel : level));
		// Open the More Apps store
		Application.OpenURL(link);		
	}
	
	private static void drawDefaultAd (Rect r)
	{
		// webAds must hold at least one texture. Update keeps webAd within the array.
		GUI.DrawTexture (r, myInstance.webAds [myInstance.webAd]);
		if (GUI.Button (r,string.Empty, GUIStyle.none))
			moreGames ();
		if (myInstance.adBorder)
		{
			// Border thickness is given in defaultAd pixels, so defaultAd must be assigned
			// whenever adBorder is. For example, a 320-wide defaultAd drawn 640 wide gives scale
			// 2, so 15 becomes 30 pixels on each side.
			float scale=r.width/myInstance.defaultAd.width;
			int border=(int)(myInstance.adBorderThickness*scale);
			Rect adRect=new Rect (r.xMin-border,r.yMin-border,r.width+(2*border),r.height+(2*border));
			GUI.DrawTexture (adRect, myInstance.adBorder);
		}
	}

	/// <summary>
	/// This will display in-house promotions over your banners or if none are available, it will show MoreGames ads instead.
	/// </summary>
	public static bool drawInHouseAd (Rect r, bool hasBeenShownBefore)
	{
		// With no in-house ad or no click URL, the default ad is drawn instead. The flag is
		// returned unchanged, so no AdShown event is counted for the fallback.
		if (!hasInHouseAd || adInfo==null || adInfo.ClickURL==string.Empty)
		{
			drawDefaultAd (r);
			return hasBeenShownBefore;
		}

		GUI.DrawTexture (r, adInfo.Image);
		
		// Add border if define
		if (myInstance.adBorder)
		{
			float scale=r.width/myInstance.defaultAd.width;
			int border=(int)(myInstance.adBorderThickness*scale);
			Rect adRect=new Rect (r.xMin-border,r.yMin-border,r.width+(2*border),r.height+(2*border));
			GUI.DrawTexture (adRect, myInstance.adBorder);
		}
		
		// The caller must keep the returned flag and pass it back each frame. AdShown is then sent
		// once per showing, not on every OnGUI call.
		if ( !hasBeenShownBefore )
		{
			// Google analytics events are nested, so that they can be organized by category
			// Send an event for the given level and ad zone
			if (Analytics.gua != null)
				Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "InternalAds",
				                            "AdShown",adInfo.ClickURL, (level<0 ? Application.loadedLevel : level) );
			hasBeenShownBefore=true;
		}
		// An invisible button over the ad rect catches the click.
		if (GUI.Button (r,string.Empty, GUIStyle.none))
		{
			// Google analytics events are nested, so that they can be organized by category
			// Send an event for the given level and ad zone
			if (Analytics.gua != null)
				Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "InternalAds",
				                            "AdClicked",adInfo.ClickURL, (level<0 ? Application.loadedLevel : level) );
			Application.OpenURL(adInfo.ClickURL);
		}
		return hasBeenShownBefore;
	}

	/// <summary>
	/// Let Global try to load something for us to show.
	/// Again, this is available just to make sure our AdmobAd stays in Global where we can deal with all outcomes.
	/// This condition offers us more control than calling AdmobAd directly from our own scripts.
	/// It is recommended that whenever you are calling load you test for a show first.
	/// </summary>
	public static void LoadInHouse (int slot=1)
	{
		// make this load banner even if alternative ads are shown
		Singleton<MoreGamers>.Instance.banner(MG.Enums.BannerSize.IAB_SMART_BANNER);
	}
	
	/// <summary>
	/// Let Global try to load something for us to show.
	/// Again, this is available just to make sure our AdmobAd stays in Global where we can deal with all outcomes.
	/// This condition offers us more control than calling AdmobAd directly from our own scripts.
	/// It is recommended that whenever you are calling load you test for a show first.
	/// </summary>
	public static void LoadInterstitial(int slot=1)
	{
		try
		{
			LoadInHouse (slot);
			// The in-house banner is requested first, even when there is no AdMob ID. Exceptions
			// are swallowed, so a failed load leaves hasInterstitial false.
			if ( myInstance.AdmobID()==string.Empty ) return;
			AdmobAd.Instance().Init(myInstance.AdmobID());
			AdmobAd.Instance().LoadInterstitialAd(true);
		}
		catch
		{
		}
	}
	
	
	/// <summary>
	/// Let Global try to show something for us.
	/// This ensures that AdmobAd manages successful loading AND callbacks together.
	/// This condition offers us more control than calling AdmobAd directly from our own scripts.
	/// </summary>
	public static void ShowInterstitial()
	{
		// The flag is cleared on show, so each received interstitial is shown once. Without one,
		// OnAdExit fires at once, so callers waiting for it continue either way.
		if (hasInterstitial)
		{
			AdmobAd.Instance().ShowInterstitialAd();
			hasInterstitial=false;
		}
		else
		if ( Global.myInstance.OnAdExit!=null )
			Global.myInstance.OnAdExit();
	}
	
	public static void OnPresentInterstitial ()
	{
		if (Analytics.gua != null)
		{
			// Google analytics events are nested, so that they can be organized by category
			// Send an event for the given level and ad zone
			Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "ExternalAds",
			                            "AdShown",Time.time.ToString("F2"), (level<0 ? Application.loadedLevel : level) );
		}
		myInstance.adTime=Time.time;
		// The game is frozen while the interstitial is up. Dismissal sets timeScale back to 1, not
		// to its value before the ad.
		Time.timeScale=0f;
	}

	public static void OnDismissScreenInterstitial ()
	{
		if (Analytics.gua != null)
		{
			// Google analytics events are nested, so that they can be organized by category
			// Send an event for the given level and ad zone
			Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "ExternalAds",
			                            "AdDismissed",(Time.time-myInstance.adTime).ToString("F2"), (level<0 ? Application.loadedLevel : level) );
		}
		Time.timeScale=1f;
		if ( Global.myInstance.OnAdExit!=null )
			Global.myInstance.OnAdExit();
	}
	
	public static void OnLeaveApplicationInterstitial ()
	{
		if (Analytics.gua != null)
		{
			// Google analytics events are nested, so that they can be organized by category
			// Send an event for the given level and ad zone
			Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "ExternalAds",
			                            "AdClicked",null, (level<0 ? Application.loadedLevel : level) );
		}
	}

	public static void OnPlayerFailed (Vector3 where)
	{
		if (Analytics.gua != null)
		{
			// Google analytics events are nested, so that they can be organized by category
			// Send an event for the given level and ad zone
			Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "Player",
			                            "Failed",where.ToString(), (level<0 ? Application.loadedLevel : level) );
		}
	}
	
	public void OnApplicationQuit ()
	{
		if (Analytics.gua != null)
		{
			// Google analytics events are nested, so that they can be organized by category
			// Send an event for the given level and ad zone
			Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "Player",
			                            "QuitsApp",Application.loadedLevelName, -1 );
		}
	}
	
	public void OnApplicationPause(bool paused)
	{
		if ( paused && Analytics.gua != null )
		{
			// Google analytics events are nested, so that they can be organized by category
			// Send an event for the given level and ad zone
			Analytics.gua.sendEventHit ( (myInstance.Game != string.Empty ? "("+myInstance.Game+") " : string.Empty ) + "Player",
			                            "PausesApp",Application.loadedLevelName, -1 );
		}
	}

	/// <summary>
	/// Called when the in house is received.
	/// </summary>
	/// <param name="args">what we need to know</param>
	public static void OnInHouseReceived (object sender, EventBannerArgs args)
	{
		print ("Global says In House Received");
		// Each banner event replaces the previous one, so only the latest is drawn.
		hasInHouseAd=true;
		adInfo = args;
		
	}
	
	/// <summary>
	/// Called when the third party interstitial is received
	/// </summary>
	public static void OnInterstitialReceived ()
	{
		// Set only by the AdMob callback and cleared only by ShowInterstitial.
		hasInterstitial=true;
	}
	
	protected void analyticsReawake()
	{
		// check if we've already got a client ID stored, and if not, generate one
		string storedClientId = string.Empty;
		if (PlayerPrefs.HasKey ("GoogleUniversalAnalytics_clientID"))
		{
			storedClientId = PlayerPrefs.GetString ("GoogleUniversalAnalytics_clientID");
		}
		// The ID is kept in PlayerPrefs so each launch reuses it. A stored ID shorter than 8
		// characters is replaced and saved again.
		if (storedClientId.Length < 8 || !PlayerPrefs.HasKey ("GoogleUniversalAnalytics_clientID"))
		{
			if (storedClientId.Length < 8 )
			{
				// if we can't find one, make a sufficiently random one
				int rnd = SystemInfo.graphicsDeviceName.GetHashCode() ^ SystemInfo.graphicsDeviceVersion.GetHashCode() ^ SystemInfo.operatingSystem.GetHashCode() ^ SystemInfo.processorType.GetHashCode() ;
				// The ID is three hex parts: seconds since the Unix epoch, a random int, and an
				// XOR of device-string hashes. Each part is padded to at least 8 digits, so the ID
				// always passes the length check above on the next launch.
				storedClientId = 
					((int) (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString ("X8") + 
						UnityEngine.Random.Range (0, Int32.MaxValue).ToString ("x8") +
						rnd.ToString ("X8");
			}
			// store the ID for the next time
			PlayerPrefs.SetString ("GoogleUniversalAnalytics_clientID", storedClientId);
			PlayerPrefs.Save ();
		}
		
		string offlineQueueFile = string.Empty;
		string OFFLINE_QUEUE_FILENAME = "GUA-offline-queue.dat";
		if (myAnalytics.useOfflineCache && OFFLINE_QUEUE_FILENAME != null && OFFLINE_QUEUE_FILENAME.Length > 0)
		{
			offlineQueueFile = Application.persistentDataPath + '/' + OFFLINE_QUEUE_FILENAME;
		}
		
		Analytics.gua = new GoogleUniversalAnalytics ();
		// Points the private static "instance" field of GoogleUniversalAnalytics at this object,
		// so code inside that class uses the same client. If the field is renamed, GetField
		// returns null and SetValue throws; the try in Start catches and logs that.
		FieldInfo myField = typeof(GoogleUniversalAnalytics).GetField("instance", BindingFlags.NonPublic| BindingFlags.Static);
		myField.SetValue (null, Analytics.gua);
		// Initialisation errors are logged and swallowed. The opt-out check and the hits below
		// still run on the same object.
		try
		{
			Analytics.gua.initialize (myAnalytics, myAnalytics.trackingID, storedClientId, myAnalytics.appName, myAnalytics.appVersion, myAnalytics.useHTTPS, offlineQueueFile);
		}
		catch (Exception e)
		{
			print ("Analytix initialization error: "+e);
		}
		if (PlayerPrefs.HasKey ("GoogleUniversalAnalytics_optOut"))
		{
			// Any non-zero opt-out value disables analytics. The key is read only if it exists.
			Analytics.gua.analyticsDisabled = !(PlayerPrefs.GetInt ("GoogleUniversalAnalytics_optOut", 0) == 0);
		}
		if (!Analytics.gua.analyticsDisabled)
		{
			// Send user information: screen resolution
			Analytics.gua.beginHit (GoogleUniversalAnalytics.HitType.Screenview);
			Analytics.gua.addScreenResolution (Screen.currentResolution.width, Screen.currentResolution.height);
			Analytics.gua.addScreenName (myAnalytics.newLevelAnalyticsEventPrefix + Application.loadedLevelName);
			Analytics.gua.sendHit ();
			
			// Send anonymous device information if Internet is reachable or we're using an offline cache
			// (if using the offline cache, all hits will be added to the existing offline queue, and sent the next time a connection is available)
			if (myAnalytics.useOfflineCache || Analytics.gua.internetReachable)
			{
				// if we haven't sent certain system information since a particular version of the game, resend the data now
				if (!PlayerPrefs.HasKey ("GoogleUniversalAnalytics_SystemInfo_since_v001"))
				{
					// Send information about the otherwise unknown, fully anonymous screen and device size to Google Analytics as a social event
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "ScreenDPI", ((int) Screen.dpi).ToString(), (int) Screen.dpi);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "ScreenResolution", string.Empty + Screen.currentResolution.width + "x" + Screen.currentResolution.height, -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "ViewportSize", string.Empty + Screen.width + "x" + Screen.height, -1);
					
					// some extra information that should help us decide on performance thresholds in the future
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "operatingSystem", SystemInfo.operatingSystem, -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "processorType", SystemInfo.processorType, -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "processorCount", SystemInfo.processorCount.ToString(), SystemInfo.processorCount);
					// Integer division rounds down to a multiple of 128. For example, 3000 MB
					// becomes 128 * 23 = 2944.
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "systemMemorySize", (128 * (SystemInfo.systemMemorySize / 128)).ToString(), SystemInfo.systemMemorySize);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "graphicsMemorySize", (16 * (SystemInfo.graphicsMemorySize / 16)).ToString(), SystemInfo.graphicsMemorySize);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "graphicsDeviceName", SystemInfo.graphicsDeviceName, -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor, -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "graphicsDeviceID", SystemInfo.graphicsDeviceID.ToString(), SystemInfo.graphicsDeviceID);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID.ToString(), SystemInfo.graphicsDeviceVendorID);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion, -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "graphicsShaderLevel", SystemInfo.graphicsShaderLevel.ToString(), SystemInfo.graphicsShaderLevel);
					
					// The step size is picked from the fill rate, and the reported value is
					// rounded down to a multiple of it. For example, 25000 gets step 2000 and is
					// sent as 24000.
					int gpuStepSize = 5000;
					if (SystemInfo.graphicsPixelFillrate < 40000)
						gpuStepSize = 2000;
					if (SystemInfo.graphicsPixelFillrate < 10000)
						gpuStepSize = 1000;
					else if (SystemInfo.graphicsPixelFillrate < 4000)
						gpuStepSize = 500;
					else if (SystemInfo.graphicsPixelFillrate < 1300)
						gpuStepSize = 100;
					else if (SystemInfo.graphicsPixelFillrate < 200)
						gpuStepSize = 20;
					else if (SystemInfo.graphicsPixelFillrate < 100)
						gpuStepSize = 10;
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "graphicsPixelFillrate", (gpuStepSize * (SystemInfo.graphicsPixelFillrate / gpuStepSize)).ToString(), SystemInfo.graphicsPixelFillrate);
					
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "deviceType", SystemInfo.deviceType.ToString(), -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "maxTextureSize", (512 * (SystemInfo.maxTextureSize / 512)).ToString(), SystemInfo.maxTextureSize);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supports3DTextures", (SystemInfo.supports3DTextures ? "yes" : "no"), SystemInfo.supports3DTextures ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsComputeShaders", (SystemInfo.supportsComputeShaders ? "yes" : "no"), SystemInfo.supportsComputeShaders ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsInstancing", (SystemInfo.supportsInstancing ? "yes" : "no"), SystemInfo.supportsInstancing ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "npotSupport", SystemInfo.npotSupport.ToString(), -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsShadows", (SystemInfo.supportsShadows ? "yes" : "no"), SystemInfo.supportsShadows ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsRenderTextures", (SystemInfo.supportsRenderTextures ? "yes" : "no"), SystemInfo.supportsRenderTextures ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount.ToString(), SystemInfo.supportedRenderTargetCount);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "deviceModel", SystemInfo.deviceModel, -1);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsAccelerometer", (SystemInfo.supportsAccelerometer ? "yes" : "no"), SystemInfo.supportsAccelerometer ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsGyroscope", (SystemInfo.supportsGyroscope ? "yes" : "no"), SystemInfo.supportsGyroscope ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsLocationService", (SystemInfo.supportsLocationService ? "yes" : "no"), SystemInfo.supportsLocationService ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsVibration", (SystemInfo.supportsVibration ? "yes" : "no"), SystemInfo.supportsVibration ? 1 : 0);
					Analytics.gua.sendEventHit ("SystemInfo_since_v001", "supportsImageEffects", (SystemInfo.supportsImageEffects ? "yes" : "no"), SystemInfo.supportsImageEffects ? 1 : 0);
					
					PlayerPrefs.SetInt ("GoogleUniversalAnalytics_SystemInfo_since_v001", (int) (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
					PlayerPrefs.Save ();
				}
			}
		}
	}
	
	public static Texture2D clone (Texture2D tex)
	{
		// Returns the same reference, not a copy. A null or destroyed texture comes back as null.
		if (!tex) return null;
		return tex;
	}
	
	public enum Where {Left, Right};
	
	public static void moveToEdge (GameObject what, Where edge, GameObject basedOn)
	{
		if (basedOn==null)
			basedOn=what;
		// When basedOn has no renderer, nothing moves. basedOn defaults to the object being moved.
		if (!basedOn.renderer) return;
		Bounds b = basedOn.renderer.bounds; // what is our center?
		switch (edge)
		{
		case Where.Left:
			// Shifts the object by the gap between the screen's left edge in world x and the
			// bounds' left edge. For example, edge -5 and min -3 moves it by -2.
			what.transform.position=new Vector3 (what.transform.position.x + (Camera.main.ScreenToWorldPoint(Vector3.zero).x - b.min.x),what.transform.position.y,what.transform.position.z);
			break;
		case Where.Right:
			what.transform.position=new Vector3 (what.transform.position.x + (Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width, 0,0)).x - b.max.x),what.transform.position.y,what.transform.position.z);
			break;
		}		
	}
}
