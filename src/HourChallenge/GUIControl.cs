/*
 * Runs a timed driving session as a small state machine (Menu, Game, Pause, Over) and draws its
 * immediate-mode GUI. Start caches the car's colliders, controllers, cameras and spawn pose, then
 * turns controls off. Each Update reads keys and freezes physics and audio, and only in the Game
 * state unfreezes them, swaps ad textures, watches for cliff falls and flips, and checks the
 * timer. OnGUI draws the timer and the camera and retry buttons during play; in every other state
 * it opens a window filled by MenuPopup, whose buttons switch state and call ResetAndRepair.
 * timeOfPlay and mustLoadIAS are shared between the menu, input, timer and ad callback paths.
 */
using UnityEngine;
using System;

public class GUIControl : MonoBehaviour
{
	public GameObject world,car, dashboard;
	
	protected CarController[] carControls;
	
	public MobileCarController.TouchButton retry, camera;
	protected CarDynamics dynamix;
	protected Collider worldCollider, carCollider;
	protected CarCamerasController cameras, minimap;
	
	protected Vector3 p0, r0;
	
	protected GameState state = GameState.Menu;
	public float TimeToPlay = 200f;
	
	public Material[] ads;
	
	protected float timeOfPlay;
	protected bool offCliff, upsideDown, hasBeenShownBefore;
	
	/// <summary>
	/// Set once from the screen size at construction: 5% margins and 90% of the width and of the
	/// height less 50, so a 1000x600 screen gives x 50, y 30, width 900, height 495.
	/// </summary>
	protected Rect menuRect = new Rect(Screen.width*.05f,Screen.height*.05f, Screen.width*.9f,(Screen.height - 50)*.9f);
	protected GUIStyle timerStyle;
	protected Texture2D[] adTextures;
	public static int currentCamera = 0;
	public Texture2D Title, TimeUpTex, PauseTex;
	
	public GameObject toMakeInvisible;public Font menuFont;
	
	public GUISkin gameGUI;

	/// <summary>
	/// Next(1,9) yields 1 to 8 inclusive; Update adds 0, 1 and 2 and wraps with MAX_SLOTS to pick
	/// the three ad textures.
	/// </summary>
	protected int slot = new System.Random().Next(1,9);//the ad slot
	protected bool mustLoadIAS = true;//loading flags
	private bool canCache = false;

	// Use this for initialization
	void Start ()
	{
		worldCollider = world.GetComponent<MeshCollider>();
	
		carControls = car.GetComponentsInChildren<CarController>();

		carCollider = car.GetComponentInChildren<MeshCollider>();

		cameras = Camera.main.GetComponent<CarCamerasController>();

		p0 = carCollider.attachedRigidbody.transform.position;
		r0 = carCollider.attachedRigidbody.transform.rotation.eulerAngles;
		minimap = GameObject.FindWithTag("MapCamera").GetComponent<CarCamerasController>();

		dynamix = car.GetComponentInChildren<CarDynamics>();
		
		timerStyle = dashboard.GetComponent<DashBoard>().gearMonitorStyle;
		
		DisableControls();
		
		adTextures = new Texture2D[Global.MAX_SLOTS];
		
		if(toMakeInvisible)
		{
			Renderer[] rd = toMakeInvisible.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rd)
			{
				r.enabled = false;
			}
		}

	}

	/// <summary>
	/// Caches the ads. Must be called every frame until it has finished
	/// </summary>
	protected void CacheAds()
	{
		if(!canCache)return;
		
		//cache in house ads
		int i = 0;
		for(i = 0; i < adTextures.Length; i++)
		{
			if(!adTextures[i])
			{
				Global.LoadInHouse(i == 0? Global.MAX_SLOTS : i);
				canCache = false;
				break;
			}
		}
		
		//cache ias
		if(i >= Global.MAX_SLOTS )
		{
			mustLoadIAS = true;
			canCache = false;

		}
	}
	// Update is called once per frame
	public void Update ()
	{
		// Every frame all three ad materials start on the current web ad; during play the cached
		// in-house textures below replace them where present.
		ads[0].mainTexture = Global.myInstance.webAds[Global.myInstance.webAd];
		ads[1].mainTexture = Global.myInstance.webAds[Global.myInstance.webAd];
		ads[2].mainTexture = Global.myInstance.webAds[Global.myInstance.webAd];

		// Reassigned every frame so that Global calls back into this instance when an ad closes.
		Global.myInstance.OnAdExit = OnAdExit;

		if(mustLoadIAS)
		{
			// The flag is cleared right away, so each request made elsewhere causes exactly one
			// load.
			Global.LoadInterstitial(slot);
			mustLoadIAS = false;
		}

		KeysAndOtherInput();

		// Physics and sound are frozen by default each frame and only unfrozen further down in the
		// Game state, so Menu, Pause and Over stay still and silent.
		carCollider.attachedRigidbody.isKinematic = true;
		AudioListener.volume = 0;


		if(state != GameState.Game)
		{
			DisableControls();
			return;
		}

		// The modulo keeps slot+1 and slot+2 inside the array, whichever slot was drawn.
		if(adTextures[slot%Global.MAX_SLOTS])
		{
			ads[0].mainTexture = adTextures[slot%Global.MAX_SLOTS];
		}
		
		if(adTextures[(slot+1)%Global.MAX_SLOTS])
		{
			ads[1].mainTexture = adTextures[(slot+1)%Global.MAX_SLOTS];
		}
		
		if(adTextures[(slot+2)%Global.MAX_SLOTS])
		{
			ads[2].mainTexture = adTextures[(slot+2)%Global.MAX_SLOTS];
		}

		minimap.gameObject.SetActive(true);

		carCollider.attachedRigidbody.isKinematic = false;
		AudioListener.volume = 1;

		offCliff = CarIsOffACliff();
		if(offCliff){
			// The failure is reported once per fall; ResetAndRepair clears the flag for the next
			// run.
			if(!fallOffCliffReported)
			{
				Global.OnPlayerFailed(carCollider.attachedRigidbody.transform.position);
				fallOffCliffReported = true;
			}
			DisableControls();
		}

		upsideDown = CarIsUpsideDown();

		CheckGameFlow();

	}
	
	public void OnGUI() 
	{        
		GUI.skin = gameGUI;

		switch(state)
		{
		case GameState.Game:
			
			Rect r = new Rect(Screen.width*.3f, Screen.height*.05f, Screen.width*.4f, Screen.height*.1f);
			// timerStyle is the dashboard's GUIStyle object, so its size, alignment and colour are
			// saved here and restored after drawing to leave the dashboard's look unchanged.
			int fs = timerStyle.fontSize;
			TextAnchor ta = timerStyle.alignment;
			Color c = timerStyle.normal.textColor;
			timerStyle.normal.textColor = Color.white;

			timerStyle.fontSize = (int)(Screen.height*.05);
			timerStyle.alignment = TextAnchor.UpperCenter;

			// Remaining time is TimeToPlay minus time since timeOfPlay, truncated: with 200, a
			// start at 10 and now 55.7, it shows 154.
			Global.borderLabel(r, (int)(TimeToPlay - Time.time + timeOfPlay) + " seconds remaining", Color.black, 2, timerStyle);

			timerStyle.normal.textColor = c;
			timerStyle.fontSize = fs;
			timerStyle.alignment = ta;

			// After a cliff fall the dashboard is hidden, so the buttons are drawn with
			// hand-placed rects: the camera button moves onto the retry row and retry's x is set
			// to its y.
			if(!dashboard.activeInHierarchy || !minimap.gameObject.activeInHierarchy)
			{
				Rect bd = camera.getActualRect();
				Rect rd = retry.getActualRect();
				
				bd.y = rd.y;
				rd.x = rd.y;//retry was not at the most correct position, but still proportional
				
				GUI.DrawTexture(bd, camera.texture);
				
				if( GUI.Button(bd , string.Empty, GUIStyle.none))
				{
					currentCamera = cameras.SwitchCamera();
					print("Current camera: " + currentCamera);
				}
				
				GUI.DrawTexture(rd, retry.texture);
				
				if( GUI.Button(rd , string.Empty, GUIStyle.none))
				{
					ResetAndRepair(RestorationType.Reset);
					// Retrying after a fall, when an interstitial is ready, pauses the game and
					// shows it with sound off.
					if(offCliff && Global.hasInterstitial)
					{
						state = GameState.Pause;
						Global.ShowInterstitial();
						AudioListener.volume = 0;
					}

				}
			}
			else
			{
				camera.draw();
				if( GUI.Button(camera.getActualRect(), string.Empty, GUIStyle.none))
				{
					currentCamera = cameras.SwitchCamera();
					print("Current camera: " + currentCamera);
				}
				
				retry.draw();
				if( GUI.Button(retry.getActualRect(), string.Empty, GUIStyle.none))
				{
					ResetAndRepair(RestorationType.Reset);
				}
			}

			break;

		case GameState.Menu: case GameState.Pause: case GameState.Over:
		default:
			// The window's contents come from MenuPopup, which reads state to choose its buttons.
			menuRect = GUI.Window(0,menuRect, MenuPopup, string.Empty);
			break;

		}

	}
	/// <summary>
	/// Set in Update when a fall is reported and cleared by ResetAndRepair.
	/// </summary>
	protected bool fallOffCliffReported = false;

	public void MenuPopup(int id)
	{
		float ss = .05f*menuRect.height;
		// Rects are relative to the window: btn sits right of centre, bt just below it,
		// continueButton just above, and timeup is a square above continueButton.
		Rect btn = new Rect(menuRect.center.x + .1f*menuRect.width, menuRect.center.y, .3f * menuRect.width, menuRect.height * .15f);
		Rect bt = new Rect(btn.xMin, btn.yMax + ss, btn.width, btn.height);
		Rect continueButton = new Rect(btn.xMin, btn.yMin- ss - btn.height, btn.width, btn.height);
		Rect timeup = new Rect(continueButton.center.x -continueButton.width/4, continueButton.yMin - ss - continueButton.width/2, continueButton.width/2, continueButton.width/2);
		Rect titleRectMenu = new Rect(menuRect.xMin, 0, menuRect.width *.9f, ((float)Title.height/(float)Title.width) * menuRect.width*.9f);
		Rect titleRectInEnd = new Rect(0, menuRect.yMin/2, menuRect.width *.7f, ((float)Title.height/(float)Title.width) * menuRect.width*.7f);
		GUI.skin.button.font = menuFont;
		// Font is a third of the button height scaled by aspect over 1.8; a 495-high menu on
		// 1000x600 gives 74.25/3 × 0.926 ≈ 22.
		GUI.skin.button.fontSize = (int)((btn.height/3)*(((float)Screen.width/(float)Screen.height)/1.8f));
		
		switch(state)
		{
		case GameState.Menu:
			GUI.DrawTexture(titleRectMenu, Title);
			if( GUI.Button(btn, "Play!") )
			{
				state = GameState.Game;
				// Starting play does a full reset, restarts the clock, draws a new slot and shows
				// an interstitial.
				ResetAndRepair(RestorationType.Reset);
				timeOfPlay = Time.time;
				slot = new System.Random().Next(1,9);
				print("Slot is now " + slot);
				Global.ShowInterstitial();
			}
			break;
		case GameState.Pause:
			GUI.DrawTexture(titleRectInEnd, Title);
			GUI.DrawTexture(timeup, PauseTex);
			if( GUI.Button(continueButton, "Continue!") )
			{
				state = GameState.Game;
				// Continue uses Restore, which keeps the car where it is and only stops its
				// motion.
				ResetAndRepair(RestorationType.Restore);
				mustLoadIAS = true;
				timeOfPlay = Time.time;
				slot = new System.Random().Next(1,9);
				print("Slot is now " + slot);
			}
			if( GUI.Button(btn, "Quit") )
			{
				Application.Quit();
			}
			
			break;
		case GameState.Over:
			GUI.DrawTexture(titleRectInEnd, Title);
			GUI.DrawTexture(timeup, TimeUpTex);
			if( GUI.Button(continueButton, "Play Again!") )
			{
				state = GameState.Game;
				ResetAndRepair(RestorationType.Reset);
				timeOfPlay = Time.time;
				mustLoadIAS = true;
				slot = new System.Random().Next(1,9);
				print("Slot is now " + slot);
			}
			if( GUI.Button(btn, "Quit") )
			{
				Application.Quit();
			}
			break;
		}
		// Shown under every state's buttons, as is the side ad below.
		if( GUI.Button(bt, "More Games") )
		{
			print("Moar Gamez!");
			Global.moreGames();
		}
		
		//side ad
		Rect r = new Rect(.1f*menuRect.width/2, menuRect.height - .9f*menuRect.width/2 *1.4f/((float)Screen.width/(float)(Screen.height-50)), .8f*menuRect.width/2*1.4f/((float)Screen.width/(float)(Screen.height-50)),.8f*menuRect.width/2*1.4f/((float)Screen.width/(float)(Screen.height-50)));
		
		// The value returned is passed back on the next frame, so Global keeps its shown flag here
		// between frames.
		hasBeenShownBefore = Global.drawInHouseAd(r, hasBeenShownBefore);
	}

	
	/// <summary>
	/// Keys and other input to move, reset, pause etc
	/// </summary>
	protected void KeysAndOtherInput()
	{
		//keyboard restore car
		if(Input.GetKeyUp(KeyCode.R))
		{
			ResetAndRepair(RestorationType.Reset);
		}
		
		// Escape from play or a popup returns to the menu with a full reset; Escape on the menu
		// quits.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(state != GameState.Menu)
			{
				state = GameState.Menu;
				ResetAndRepair(RestorationType.Reset);
				carCollider.attachedRigidbody.isKinematic = true;
				AudioListener.volume = 0;
				Global.hasInHouseAd = false;//reset the chance of the showing browser ad (in this session)
				mustLoadIAS = true;
			}
			else
				Application.Quit();
		}
		
		// Runs every frame, so while the dashboard is hidden (for example after a fall) the
		// minimap and all controllers stay off until ResetAndRepair turns the dashboard back on.
		if(!dashboard.activeInHierarchy)
		{
			minimap.gameObject.SetActive(false);
			foreach(CarController cc in carControls)
			{
				cc.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// checks if the car is upside down
	/// </summary>
	/// <returns>
	/// flag if CarIsUpsideDown.
	/// </returns>
	protected bool CarIsUpsideDown()
	{
		// True only if the car's up axis points below horizontal and the car has almost stopped
		// (speed under .005).
		if(Vector3.Dot(car.transform.up, Vector3.up)< 0)
		{
			if(carCollider.attachedRigidbody.velocity.magnitude < .005)
			{
				print("Upside down!");
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Checks if the car is off a cliff.
	/// </summary>
	/// <returns>
	/// The flag.
	/// </returns>
	protected bool CarIsOffACliff()
	{
		// Compares the lowest of the car's bounds values with the bottom of the world mesh; a fall
		// also hides the dashboard, which stops input through KeysAndOtherInput.
		if(Mathf.Min(Mathf.Min(carCollider.bounds.min.y, carCollider.bounds.max.y), carCollider.bounds.center.y) < worldCollider.bounds.min.y)
		{
			print("Off a cliff!!");
			dashboard.SetActive(false);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Restores the car to spawn.
	/// </summary>
	protected void ResetAndRepair(RestorationType rt = RestorationType.Reset)
	{
		if(rt == RestorationType.Nothing)
			return;
		
		print( "Restore!");
		// All controllers are turned off first so that the loop below turns back on only the
		// axis-type ones, matching the controller mode set on dynamix.
		DisableControls();
		
		dashboard.SetActive(true);
		dynamix.controller = CarDynamics.Controller.axis;
		
		foreach(CarController cc in carControls)
		{
			if(cc is AxisCarController)
			{
				cc.enabled = true;
			}
		}
		minimap.gameObject.active = true;
		
		carCollider.attachedRigidbody.isKinematic = false;
		AudioListener.volume = 1;
		fallOffCliffReported = false;
		carCollider.attachedRigidbody.angularVelocity = Vector3.zero;
		carCollider.attachedRigidbody.velocity = Vector3.zero;
		
		if(rt == RestorationType.Restore)
			return;
		
		print( "Repair");
		carCollider.attachedRigidbody.transform.eulerAngles = r0;
		carCollider.attachedRigidbody.gameObject.GetComponent<CarDamage>().repair = true;
		
		if(rt == RestorationType.Repair)
			return;
		print("Reset!");
		carCollider.attachedRigidbody.transform.position = p0;
		
	}
	
	/// <summary>
	/// Disables the controls only on this object, so it needs to be reenabled when the game is on
	/// </summary>
	protected void DisableControls()
	{
		minimap.gameObject.active = false;
		dashboard.SetActive(false);
		foreach(CarController cc in carControls)
		{
			cc.enabled = false;
		}		
	}
	
	/// <summary>
	/// Checks the game's flow, if the game should end, pause, etc
	/// </summary>
	protected void CheckGameFlow()
	{
		// When time runs out physics and sound stop; with no interstitial the game ends, otherwise
		// it pauses, resets a stuck car, and shows the ad. Update stops calling this once the
		// state leaves Game.
		if(Time.time - timeOfPlay > TimeToPlay)
		{
			carCollider.attachedRigidbody.isKinematic = true;
			AudioListener.volume = 0;
			if(!Global.hasInterstitial)
			{
				state = GameState.Over;
			}
			else
			{
				state = GameState.Pause;
				
				if(offCliff || upsideDown)
					ResetAndRepair(RestorationType.Reset);
				
				Global.ShowInterstitial();
			}
		}
	}
	
	protected void OnAdExit()
	{
		// Restarting the clock keeps ad time out of the countdown, and the flag queues the next
		// interstitial load for the next Update.
		timeOfPlay = Time.time;
		mustLoadIAS = true;
	}
}
