// Stand-in for the Unity engine (UnityEngine): objects, the scene's GameObjects and their components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// Base of everything in the scene; false once destroyed
	public class Object
	{
		public string name;
		internal bool destroyed;
		public static implicit operator bool (Object o) => (object)o != null && !o.destroyed;
		public static void DontDestroyOnLoad (Object target) { }
		public static void DestroyImmediate (Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject o)
			{
				GameObject.all.Remove(o);
				o.components.ForEach(c => c.destroyed = true);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}
	}

	/// An object of the scene: its components, tag and active state. The scene is flat: an object has no children
	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public readonly Transform transform;
		public GameObject (string name) { this.name = name; transform = AddComponent<Transform>(); all.Add(this); }
		public T AddComponent<T> () where T : Component, new() { T c = new T { gameObject = this }; components.Add(c); return c; }
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T> () where T : Component => GetComponent<T>();
		public T[] GetComponentsInChildren<T> () where T : Component => components.OfType<T>().ToArray();
		public Renderer renderer => GetComponent<Renderer>();
		public bool active { get; set; } = true;
		public bool activeInHierarchy => active;
		public void SetActive (bool value) => active = value;
		public static GameObject FindWithTag (string tag) => all.Find(o => o.active && o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// Base of the scripts: the player loop sends them Start, Update, OnGUI and the other messages by name
	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) => Console.WriteLine(message);
		public void StartCoroutine (IEnumerator routine) => Player.StartCoroutine(routine);
	}

	/// Where an object is and how it is turned (Euler angles in degrees, applied Z, X, then Y)
	public class Transform : Component
	{
		public Vector3 position, eulerAngles;
		public Quaternion rotation => new Quaternion { eulerAngles = eulerAngles };
		public Vector3 up
		{
			get
			{
				float x = eulerAngles.x * Mathf.Deg2Rad, y = eulerAngles.y * Mathf.Deg2Rad, z = eulerAngles.z * Mathf.Deg2Rad;
				return new Vector3(MathF.Cos(z) * MathF.Sin(x) * MathF.Sin(y) - MathF.Sin(z) * MathF.Cos(y), MathF.Cos(z) * MathF.Cos(x), MathF.Sin(z) * MathF.Sin(y) + MathF.Cos(z) * MathF.Sin(x) * MathF.Cos(y));
			}
		}
	}
}
