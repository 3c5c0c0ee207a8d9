/*
 * Fire waits until the end of the frame, then pushes toward the target with force along the
 * normalized direction and adds a random spin scaled by torqueForce.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {
	private Rigidbody r;
	public float force, torqueForce;

	
	void Start() {
		r =	GetComponent<Rigidbody>();
	}


	public IEnumerator Fire(Vector3 target) {
		yield return new WaitForEndOfFrame();
		r.AddForce((target - transform.position).normalized  * force);
		r.AddTorque(new Vector3(Random.value, Random.value, Random.value)*torqueForce);
	}

}
