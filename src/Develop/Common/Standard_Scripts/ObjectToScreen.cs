using UnityEngine;

public class ObjectToScreen : MonoBehaviour {
			
	public GameObject _Target;
	private Rect ScreenRect = new Rect();
	
	private Vector3 _TargetPosition;
	private Texture2D HighlightTexture;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		FindCenterOnScreen ();
		print (_TargetPosition.ToString() + ", " + FindWidthInScreen(_Target) + ", " + ScreenRect.ToString());
	}
	
	private void FindCenterOnScreen (){
		//WorldToScreenPoint returns screen pixel coords of the target, make sure the game window is focused
		_TargetPosition = Camera.main.WorldToScreenPoint (_Target.transform.position);
		//WorldToScreenPoint returns the Y value by the way OpenGL counts rows (from bottom to top),
		//so to get the right value, we just need to subtract it from the screen height
		_TargetPosition.y = Screen.height - _TargetPosition.y;
	}
	
	private float FindWidthInScreen(GameObject _TargetGameObject){
		//SizeA1 Measures the border distance on the X axes on the screen
		//SizeA2 Measures the border distance on the Y axes on the screen
		
		Vector2 SizeA1 = new Vector2(Screen.width, 0);
		Vector2 SizeA2 = Vector2.zero;
		
		Vector2 SizeB1 = new Vector2(Screen.height, 0);
		Vector2 SizeB2 = Vector2.zero;
		
		Vector2 TempVector;
		
		// Projects all eight corners of the bounds. The A vectors hold the x range and the B
		// vectors hold the y range, each in .x. Minimums start at the screen size and maximums at
		// 0.
		for (int i = 0; i != 8; i++){
			TempVector = Camera.main.WorldToScreenPoint(FindBoundCord(i, _TargetGameObject));
			
			if (TempVector.x > SizeA2.x){
				SizeA2.x = TempVector.x;
			}
			if (TempVector.x < SizeA1.x){
				SizeA1.x = TempVector.x;
			}
			
			if (TempVector.y > SizeB2.x){
				SizeB2.x = TempVector.y;
			}
			if (TempVector.y < SizeB1.x){
				SizeB1.x = TempVector.y;
			}
		}
		
		// The top is flipped into GUI space: Screen.height minus the highest projected y.
		ScreenRect = new Rect (SizeA1.x, Screen.height - SizeB2.x,Mathf.Abs (SizeA2.x - SizeA1.x), Mathf.Abs (SizeB2.x - SizeB1.x));
		
		//Finding the distance in the X and Y axes, from the sum of the difference
		//between the extremes
		
		float YdistBetweemExtreme = Vector2.Distance(SizeB2, SizeB1);
		// A span wider than the screen is reported as 0.
		if (YdistBetweemExtreme > Screen.height || YdistBetweemExtreme < 0){
			YdistBetweemExtreme = 0;
		}
		
		float XdistBetweemExtreme = Vector2.Distance(SizeA2, SizeA1);
		if (XdistBetweemExtreme > Screen.width || XdistBetweemExtreme < 0){
			XdistBetweemExtreme = 0;
		}
		
		
		// Returns the larger of the two spans.
		if (YdistBetweemExtreme > XdistBetweemExtreme){
			return YdistBetweemExtreme;
		}else{
			return XdistBetweemExtreme;
		}
	}
	
	private Vector3 FindBoundCord(int i, GameObject _GameObject){
		Vector3 Point1 = _GameObject.renderer.bounds.center;
		Vector3 Extends = _GameObject.renderer.bounds.extents;
		
		
		switch (i){
			case 0:
				return Point1 + new Vector3(Extends.x, Extends.y, Extends.z);
			
			case 1:
				return Point1 + new Vector3(Extends.x, Extends.y, Extends.z * -1);
			
			case 2:
				return Point1 + new Vector3(Extends.x, Extends.y * -1, Extends.z);
			
			case 3:
				return Point1 + new Vector3(Extends.x, Extends.y * -1, Extends.z * -1);
			
			case 4:
				return Point1 + new Vector3(Extends.x * -1, Extends.y, Extends.z);
			
			case 5:
				return Point1 + new Vector3(Extends.x * -1, Extends.y, Extends.z * -1);
			
			case 6:
				return Point1 + new Vector3(Extends.x * -1, Extends.y * -1, Extends.z);
			
			case 7:
				return Point1 + new Vector3(Extends.x * -1, Extends.y * -1, Extends.z * -1);
			default:
				return Vector3.zero;
		}
	}
	
	public void OnGUI(){
		if (!HighlightTexture){
			// A 1x1 translucent yellow texture is created once and stretched over ScreenRect.
			HighlightTexture = new  Texture2D( 1, 1 );
			HighlightTexture.SetPixel( 0, 0, new Color(1,1,0,0.6f) );
			HighlightTexture.Apply();
		}
		
		GUI.DrawTexture(ScreenRect, HighlightTexture);
	}
}
