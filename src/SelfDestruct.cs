/*
 * Start runs as a coroutine that destroys the object after the given number of seconds.
 */
using UnityEngine;
using System.Collections;

public class SelfDestruct : MonoBehaviour {
	public float seconds;

	IEnumerator Start() {
		yield return new WaitForSeconds(seconds);
		Destroy(gameObject);
	}

	void Update () {
	
	}
}
