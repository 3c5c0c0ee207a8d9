/*
 * Tracks the aim point, hit points and death. Update refreshes aimPoint, which Arm passes to the
 * projectile. When hitPoints falls below 1, Dead adds a Rigidbody, knocks the body back from the
 * first contact point, waits two seconds, flags the spawn point and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	public GameObject projectile;
	public Collider coverHitbox;
	public Collider hitbox;
	public Vector3 aimPoint;
	public int hitPoints;
	public bool dead;
	public EnemySpawnPoint spawnPoint;


	public virtual void Update() {
		aimPoint = GetAimpoint();
	}

	public virtual Vector3 GetAimpoint() {

		// The mouse position is projected 10 units in front of the main camera.
		return	Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,10));

	}

	void OnDrawGizmos() {
		Gizmos.DrawSphere(aimPoint, 0.1f);
	}

	public virtual void OnHit(Collision c) {
		hitPoints --;
		// The dead flag keeps later hits from starting a second Dead coroutine. For example,
		// hitPoints 1 reaches 0 after one hit.
		if (hitPoints < 1 && !dead) {
			dead = true;
			StartCoroutine(Dead(c));
		}
	}

	public virtual IEnumerator Dead(Collision c) {
		Rigidbody r = gameObject.AddComponent<Rigidbody>();
		r.AddForceAtPosition(new Vector3(0,0.5f,-1) * 100, c.contacts[0].point,ForceMode.VelocityChange);
		yield return new WaitForSeconds(2);
		spawnPoint.enemyDead = true;
		Destroy(gameObject);
	}
}
