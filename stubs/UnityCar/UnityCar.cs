// Stand-in for the UnityCar car physics package: the members that the game calls. No car physics here.
using UnityEngine;

/// Base of the car's controls
public class CarController : MonoBehaviour
{
}

public class AxisCarController : CarController
{
}

public class MobileCarController : CarController
{
	/// A button drawn on the screen, its rect given as fractions of the screen
	public class TouchButton
	{
		public Texture2D texture;
		public Rect rect;
		public Rect getActualRect () => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		public void draw () => GUI.DrawTexture(getActualRect(), texture);
	}
}

public class CarDynamics : MonoBehaviour
{
	public enum Controller {axis}
	public Controller controller;
}

/// Switches between its cameras
public class CarCamerasController : MonoBehaviour
{
	public Camera[] cameras;
	int current;
	/// <summary>
	/// Makes the next camera current, and gives back its index
	/// </summary>
	public int SwitchCamera ()
	{
		current = (current + 1) % cameras.Length;
		for (int i = 0; i < cameras.Length; i++)
			cameras[i].enabled = i == current;
		return current;
	}
}

public class DashBoard : MonoBehaviour
{
	public GUIStyle gearMonitorStyle = new GUIStyle();
}

public class CarDamage : MonoBehaviour
{
	/// <summary>
	/// Set to have the car repaired
	/// </summary>
	public bool repair;
}
