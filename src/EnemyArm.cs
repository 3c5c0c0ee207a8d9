/*
 * An Arm driven by EnemyController that fires whenever its side is fully out. It swings toward
 * -180 while its side leans and drifts back toward 0 otherwise. Awake casts controller, so the
 * controller must be an EnemyController.
 */
using UnityEngine;

public class EnemyArm : Arm {
	public float armSpeed = 100;
	public EnemyController Econtroller;


	public override bool Firing() {
		if (controller.FullyOut(type)) {
			return true;
		}else {
			return false;
		}
	}

	void Awake() {
		Econtroller = controller as EnemyController;

	}

	public override void Control() {
		// Clearing fired when there is no lean lets the next full lean throw again.
		if (Econtroller.leanMode == Controller.LeanMode.None) {
			fired = false;
		}
		if (type == ArmType.Right && Econtroller.leanMode == Controller.LeanMode.Right) {
			rotation -= new Vector3(1,0,0) * armSpeed * Time.deltaTime;
			fullyOut = -controller.leanLimit == controller.rotation.z;

		}else if (type == ArmType.Left && Econtroller.leanMode == Controller.LeanMode.Left) {
			rotation -= new Vector3(1,0,0) * armSpeed * Time.deltaTime;
			fullyOut = controller.leanLimit == controller.rotation.z;

		}else {
			rotation.x += (Time.deltaTime * throwSpeed);
		}


		// The range is -180..0, the mirror of the base Arm's 0..180.
		rotation.x = Mathf.Clamp(rotation.x, -180, 0);
		transform.rotation = shoulder.rotation * Quaternion.Euler(rotation);
	}


}
