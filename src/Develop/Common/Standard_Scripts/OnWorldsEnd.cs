/*
 * Saves the car's starting position and rotation at Start, and when the car stops touching this
 * object, puts it back there at rest and sets its CarDamage repair flag.
 */
using UnityEngine;

public class OnWorldsEnd : MonoBehaviour
{
	private Vector3 p0;
	private Vector3 r0;
	public MeshCollider car;
	private Rigidbody rb;
	private CarDamage dmg;
	private float time;
	private const float SleepTime = 3.0f;
	
	// Use this for initialization
	void Start ()
	{
		if (car)
		{
			rb=car.attachedRigidbody;
			p0=rb.transform.position;
			r0=rb.transform.rotation.eulerAngles;
			dmg = car.attachedRigidbody.gameObject.GetComponent<CarDamage> ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void OnCollisionExit (Collision c)
	{
		// Only the assigned car collider triggers the reset; other bodies leaving are ignored.
		if (c.collider == car)
		{
			print ("At world's end!");
			rb.transform.position=p0;
			rb.transform.eulerAngles=r0;
			// Velocities are cleared so the car does not keep its old momentum after being moved
			// back.
			car.attachedRigidbody.angularVelocity=Vector3.zero;
			car.attachedRigidbody.velocity=Vector3.zero;
			dmg.repair=true;
		}
	}
}
