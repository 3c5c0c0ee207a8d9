/*
 * Each frame, raises or lowers an arm depending on whether its side's controller is fully leaned
 * out and whether firing is held, then turns the arm from the horizontal axis and keeps it pinned
 * to the shoulder. Fire sets fired, so only one projectile spawns until firing stops or the lean
 * ends.
 */
using UnityEngine;

public class Arm : MonoBehaviour {
	public Player player;
	public Transform shoulder;
	public Vector3 rotation;
	public bool fullyOut;
	public Controller controller;
	public Transform throwPos;

	public enum ArmType {Left, Right};
	public float raiseAmt = 180;
	public ArmType type = ArmType.Right; 
	public float throwSpeed = 1;

	protected bool fired;

	void Update () {

		// When fully out, holding fire lowers raiseAmt and releasing it raises the value;
		// otherwise it falls. With throwSpeed 1, one second changes it by 1, and the result is
		// always clamped to 30..180.
		if (controller.FullyOut(type)){
			if (Firing()) {
				raiseAmt -= (throwSpeed*Time.deltaTime); 
				if (!fired) {
					Fire();
				}
			}else {
				
				fired = false;
				raiseAmt += (throwSpeed*Time.deltaTime); 
			}
		}else {

			
			raiseAmt -= (throwSpeed*Time.deltaTime);
		}
		raiseAmt = Mathf.Clamp (raiseAmt, 30, 180);

		
		Control();
		transform.position = shoulder.position;
	}

	public virtual void Control() {
		if (type == ArmType.Right && Input.GetAxis("Horizontal") > 0) {
			rotation = new Vector3(Input.GetAxis("Horizontal"), 0,0) * raiseAmt * -1;
		}else if (type == ArmType.Left && Input.GetAxis("Horizontal") < 0) {
			rotation = new Vector3(Input.GetAxis("Horizontal"), 0,0) * raiseAmt*1;
		}else {
			// With no matching input, rotation.x drifts down by throwSpeed per second and stops at
			// 0.
			rotation.x -= (Time.deltaTime * throwSpeed);
			rotation.x = Mathf.Clamp(rotation.x, 0, 180);
		}

		transform.localRotation = shoulder.rotation * Quaternion.Euler(rotation);
	}

	public virtual bool Firing() {
		return Input.GetAxis("Fire1") == 1;
	}

	void Fire() {
		fired = true;
		GameObject myProj = Instantiate(player.projectile, throwPos.position, Quaternion.identity);
		// Each projectile collider ignores the owner's hitbox, the cover hitbox and every other
		// collider in the same projectile.
		foreach (Collider c in myProj.GetComponentsInChildren<Collider>()) {
			Physics.IgnoreCollision(player.hitbox,c);
			Physics.IgnoreCollision(player.coverHitbox,c);
			foreach (Collider others in myProj.GetComponentsInChildren<Collider>()) {
				Physics.IgnoreCollision(others,c);
			}
		}
		// The force is copied from the controller before the coroutine starts, so Projectile.Fire
		// uses that value.
		myProj.GetComponent<Projectile>().force = controller.projectileForce; 
		StartCoroutine(myProj.GetComponent<Projectile>().Fire(player.aimPoint));
	}
}
