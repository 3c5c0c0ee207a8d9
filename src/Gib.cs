/*
 * On any collision, passes the hit to the Player on the struck object's root, spawns a particle
 * effect and gibNum gib pieces, then destroys itself.
 */
using UnityEngine;

public class Gib : MonoBehaviour {
	public GameObject particlePrefab;
	public Transform gibSpawn;
	public GameObject gibPrefab;
	public int gibNum;
	public float gibSpawnVelocityMultiplier = 2;


	void Start () {
	
	}

	void Update () {
	
	}

	void OnCollisionEnter(Collision c) {

		// Looking up the root lets a hit on any child collider reach the Player component.
		Player player = c.gameObject.transform.root.GetComponent<Player>();
		Debug.Log(c.gameObject.name +"gibbed");
		if (player != null) {
			player.OnHit(c);
		}
		Instantiate(particlePrefab, gibSpawn.position, Quaternion.identity);
		SpawnGibs(gibNum);
		Destroy(gameObject);
	}

	void SpawnGibs(int num) {
		for (int i = 0; i < num; i++) {
			GameObject g = Instantiate(gibPrefab, gibSpawn.position, Quaternion.identity);
			Rigidbody r = g.GetComponent<Rigidbody>();
			
			// Each axis is random in -1..1 and is scaled by gibSpawnVelocityMultiplier as a
			// velocity change. The torque uses a random 0..1 on each axis.
			Vector3 addForce = new Vector3(Random.Range(-1.0f,1.0f),Random.Range(-1.0f,1.0f), Random.Range(-1.0f,1.0f));
			r.AddForce(addForce * gibSpawnVelocityMultiplier, ForceMode.VelocityChange);
			r.AddTorque(Random.value,Random.value,Random.value);
		}

	}
}
