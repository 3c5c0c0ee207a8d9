/*
 * A Player variant that aims at the object tagged Player, or at a fixed point when none is found.
 * On death it is pushed forward instead of backward before it tells its spawn point to respawn.
 */
using UnityEngine;
using System.Collections;

public class Enemy : Player {
	public GameObject player;

	public override void Update () {
		// The lookup repeats every frame. If nothing is tagged, GetAimpoint uses the fallback
		// point.
		player = GameObject.FindGameObjectWithTag("Player");
		base.Update();

	}

	public override Vector3 GetAimpoint() {
		if (player != null) {
			return player.transform.position;
		}else {
			return new Vector3(0,0.8f, 2.6f);
		}
	}

	public override void OnHit(Collision c) {
		hitPoints --;
		if (hitPoints < 1 && !dead) {
			dead = true;
			StartCoroutine(Dead(c));
		}
	}

	public override IEnumerator Dead(Collision c) {
		Rigidbody r = gameObject.AddComponent<Rigidbody>();
		r.AddForceAtPosition(new Vector3(0,0.5f,1) * 100, c.contacts[0].point,ForceMode.VelocityChange);
		yield return new WaitForSeconds(2);
		spawnPoint.enemyDead = true;
		Destroy(gameObject);
	}
}
