// Stand-in for the Unity engine (UnityEngine): vectors, rectangles, colours, bounds and number helpers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static float Distance (Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	/// <summary>
	/// This holds only Euler angles, unlike Unity's Quaternion, which stores x, y, z and w and
	/// derives eulerAngles from them.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	/// A rectangle of the screen, y downwards; setting xMin or yMin moves that edge only
	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect (Rect source) : this(source.x, source.y, source.width, source.height) { }
		public float xMin { get => x; set { width += x - value; x = value; } }
		public float yMin { get => y; set { height += y - value; y = value; } }
		public float yMax => y + height;
		public Vector2 center => new Vector2(x + width / 2, y + height / 2);
		public bool Contains (Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		public override string ToString () => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
	}

	/// A box aligned with the axes
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds (Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Intersects (Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f;
		public static float Max (float a, float b) => Math.Max(a, b);
		public static float Min (float a, float b) => Math.Min(a, b);
		public static float Abs (float f) => Math.Abs(f);
		public static int CeilToInt (float f) => (int)MathF.Ceiling(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range (int min, int max) => random.Next(min, max);
	}

	public struct Resolution
	{
		public int width, height;
	}
}
