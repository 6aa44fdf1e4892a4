// Stand-in for the Unity engine (UnityEngine): input, the immediate GUI, textures, materials and sound. Keys and clicks come from
// the host; each GUI call of a frame is recorded in Player.drawn so that the host can show it.
namespace UnityEngine
{
	public enum KeyCode {R, Escape}

	/// A key counts in the frame that the host pressed it
	public static class Input
	{
		public static bool GetKeyDown (KeyCode key) => Player.key == key;
		public static bool GetKeyUp (KeyCode key) => Player.key == key;
	}

	public static class GUI
	{
		public delegate void WindowFunction (int id);
		public static GUISkin skin = new GUISkin();
		public static void Label (Rect position, string text, GUIStyle style) => Player.drawn.Add(("Label", position, text));
		public static void DrawTexture (Rect position, Texture image) => Player.drawn.Add(("DrawTexture", position, image ? image.name : string.Empty));
		public static bool Button (Rect position, string text) => Button(position, text, skin.button);
		/// <summary>
		/// True in the frame of a host click inside position
		/// </summary>
		public static bool Button (Rect position, string text, GUIStyle style)
		{
			Player.drawn.Add(("Button", position, text));
			return Player.click.HasValue && position.Contains(Player.click.Value);
		}
		/// <summary>
		/// Calls func; what it draws stays in screen coordinates here
		/// </summary>
		public static Rect Window (int id, Rect clientRect, WindowFunction func, string text)
		{
			Player.drawn.Add(("Window", clientRect, text));
			func(id);
			return clientRect;
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle(), button = new GUIStyle();
	}

	public class GUIStyle
	{
		public static GUIStyle none => new GUIStyle();
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public Font font;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public enum TextAnchor {UpperCenter}

	public class Font : Object
	{
	}

	public class Texture : Object
	{
		public int width, height;
	}

	/// A texture of a size; no pixels are kept, as nothing is rendered
	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		public void SetPixel (int x, int y, Color color) { }
		public void Apply () { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
