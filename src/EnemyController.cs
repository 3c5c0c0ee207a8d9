/*
 * Drives the enemy's body. A coroutine picks a random lean direction every brainTick seconds.
 * Update eases rotation.z toward that side's limit, or back toward zero, at leanSpeed. Once fully
 * leaned, it slides the enemy sideways within translateLimit. EnemyArm reads the same leanMode and
 * rotation.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : Controller {
	public float leanSpeed = 10;
	public float brainTick = 1;
	public float translateLimit = 3;
	public float moveSpeed = 10;

	void Start() {
		StartCoroutine(Think());
		// The rotation starts from the transform, so leaning begins at the placed angle.
		rotation = transform.rotation.eulerAngles;
	}
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so choice is -1, 0 or 1, each picked once per
	/// brainTick.
	/// </summary>
	IEnumerator Think() {
		while (true) {
			int choice = Random.Range(-1,2);
			// The choice is drawn before the wait and takes effect after it.
			yield return new WaitForSeconds(brainTick);
			switch (choice) {
			case 0:
				leanMode = LeanMode.None;
				break;
			case 1:
				leanMode = LeanMode.Left;
				break;
			case -1:
				leanMode = LeanMode.Right;
				break;

			}
		}
	}
	

	// Update is called once per frame
	void Update () {
		switch (leanMode) {
		case LeanMode.Left:
			Lean(-leanLimit, leanLimit, 1);
			if (FullyOut(Arm.ArmType.Left)) {
				Move(1);
			}
			break;
		case LeanMode.Right:
			Lean(-leanLimit, leanLimit, -1);
			if (FullyOut(Arm.ArmType.Right)) {
				Move(-1);
			}
			break;
		case LeanMode.None:
			// Returning upright clamps at 0, so the body stops level. For example, z of 5 with
			// leanSpeed 10 reaches 0 in half a second.
			if (rotation.z > 0) {
				Lean(0, leanLimit, -1);
			}else {
				Lean(-leanLimit, 0, 1);
			}
			break;
		}
		transform.rotation = Quaternion.Euler(rotation);
	}

	void Lean(float min, float max, float leanDir) {
		rotation += new Vector3(0,0,1) * Time.deltaTime * leanSpeed * leanDir;
		rotation.z = Mathf.Clamp(rotation.z, min, max);
		
	}

	void Move (float leanDir) {
		transform.Translate(Vector3.right *leanDir * Time.deltaTime * moveSpeed, Space.World);
		// Only local x is clamped. For example, translateLimit 3 keeps x within -3..3.
		transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, -translateLimit, translateLimit), transform.localPosition.y, transform.localPosition.z);
	}
}
