/*
 * Tilts the board with the horizontal axis, up to leanLimit, and sets leanMode only at the exact
 * limit.
 */
using UnityEngine;

public class BalanceBoardController : Controller {
	
	// Update is called once per frame
	void Update () {
		rotation = new Vector3(0,0, Input.GetAxis("Horizontal")) * leanLimit * -1;
		transform.rotation = Quaternion.Euler(rotation);
		// An axis value of -1 gives z equal to leanLimit, which maps to Left.
		if (rotation.z == leanLimit) {
			leanMode = LeanMode.Left;
		}else if (rotation.z == -leanLimit) {
			leanMode = LeanMode.Right;
		}else {
			leanMode = LeanMode.None;
		}

	}
}
