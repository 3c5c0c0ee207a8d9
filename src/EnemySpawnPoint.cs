/*
 * While enemyDead is set, Update spawns one enemy at this transform, clears the flag and gives the
 * enemy this spawn point and the cover hitbox. A dying Player sets the flag again.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawnPoint : MonoBehaviour {
	public Player enemyPrefab;
	public Collider coverHitbox;
	public float delay = 2;
	/// <summary>
	/// Starting true makes an enemy spawn on the first frame.
	/// </summary>
	public bool enemyDead = true;

	// Update is called once per frame
	void Update () {
		if (enemyDead) {
			Player p = Instantiate(enemyPrefab, transform.position, transform.rotation);
			enemyDead = false;
			p.spawnPoint = this;
			p.coverHitbox = coverHitbox;
		}
	}

	IEnumerator OnDead() {
		yield return new WaitForSeconds(delay);
		enemyDead = true;
	}



}
