// Stand-in for the Unity engine: the player loop. This is the host's side, not Unity API: one call of Frame plays a frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// Plays the scene: sends the messages that Unity sends by name, and holds the host's key, click and what the GUI drew
	public static class Player
	{
		public static KeyCode? key;
		public static Vector2? click;
		public static bool quit;
		public static readonly List<(string call, Rect rect, string text)> drawn = new List<(string, Rect, string)>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
		static readonly HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Destroys the scene and starts the time again, for a new scene
		/// </summary>
		public static void Reset ()
		{
			GameObject.all.ToList().ForEach(Object.DestroyImmediate);
			started.Clear();
			coroutines.Clear();
			overlapping.Clear();
			drawn.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
			quit = false;
		}

		/// <summary>
		/// Plays one frame of the given seconds, spending the host's key and click
		/// </summary>
		public static void Frame (float seconds)
		{
			if (quit) return;
			Time.time += seconds * Time.timeScale;
			foreach (MonoBehaviour b in Behaviours(GameObject.all))
				if (!started.Contains(b) && Call(b, "Start"))
					started.Add(b);
			coroutines.RemoveAll(c => !c.MoveNext());
			Collisions();
			Send("Update");
			drawn.Clear();
			Send("OnGUI");
			key = null;
			click = null;
		}

		/// <summary>
		/// Sends a message to the enabled behaviours on active objects, in creation order
		/// </summary>
		public static void Send (string message, params object[] args) => Behaviours(GameObject.all).ForEach(b => Call(b, message, args));

		internal static void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add(routine);
		}

		static List<MonoBehaviour> Behaviours (IEnumerable<GameObject> objects) => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

		static bool Call (MonoBehaviour b, string message, params object[] args)
		{
			if (!b || !b.enabled || !b.gameObject.activeInHierarchy) return false;
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		/// OnCollisionExit goes to both objects of each pair of colliders whose bounds overlapped the frame before and no longer do
		static void Collisions ()
		{
			Collider[] colliders = GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().ToArray();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.bounds.Intersects(b.bounds))
						overlapping.Add((a, b));
					else if (overlapping.Remove((a, b)))
					{
						Behaviours(new[] { a.gameObject }).ForEach(m => Call(m, "OnCollisionExit", new Collision { collider = b }));
						Behaviours(new[] { b.gameObject }).ForEach(m => Call(m, "OnCollisionExit", new Collision { collider = a }));
					}
				}
		}
	}
}
