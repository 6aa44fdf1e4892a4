// Stand-in for the Unity engine (UnityEngine): cameras, renderers, colliders and rigidbodies. No physics and no rendering here.
namespace UnityEngine
{
	/// An orthographic camera centred on its object, looking along z
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
		float pixelsPerUnit => Screen.height / (2 * orthographicSize);
		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(d.x * pixelsPerUnit + Screen.width / 2f, d.y * pixelsPerUnit + Screen.height / 2f, d.z);
		}
		public Vector3 ScreenToWorldPoint (Vector3 position) => transform.position + new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit, (position.y - Screen.height / 2f) / pixelsPerUnit, position.z);
	}

	/// Draws nothing; its bounds are a size that the scene sets, around its object's position
	public class Renderer : Component
	{
		public bool enabled = true;
		public Vector3 size;
		public Bounds bounds => new Bounds(transform.position, size);
	}

	/// Its bounds are a size that the scene sets, around its object's position
	public class Collider : Component
	{
		public Vector3 size;
		public Bounds bounds => new Bounds(transform.position, size);
		public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
	}

	public class MeshCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity, angularVelocity;
	}

	public class Collision
	{
		public Collider collider;
	}
}
