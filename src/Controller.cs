/*
 * Holds the lean state that arms read. FullyOut is true only when the lean mode matches the arm's
 * side and rotation.z sits exactly at the limit: positive for Left, negative for Right.
 */
using UnityEngine;

public class Controller : MonoBehaviour {
	public enum LeanMode {None, Left, Right};

	public Vector3 rotation;
	public LeanMode leanMode;
	public float leanLimit = 30;
	public float projectileForce = 750;

	public bool FullyOut(Arm.ArmType at) {
			if (at == Arm.ArmType.Left && leanMode == LeanMode.Left) {
				return leanLimit == rotation.z;
			}else if (at == Arm.ArmType.Right && leanMode == LeanMode.Right) {
				return leanLimit*-1 == rotation.z;
			}else {
				return false;
			}
	}
}
