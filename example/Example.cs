// The host's part: builds the scene in code and plays it from typed lines.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Example {
	static GameObject Make(string name, Transform parent, Vector3 localPosition) {
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent);
		g.transform.localPosition = localPosition;
		return g;
	}

	static Collider Box(GameObject g, Vector3 size) {
		var c = g.AddComponent<Collider>();
		c.size = size;
		return c;
	}

	static GameObject Remains(string name, float seconds) {
		var g = new GameObject(name);
		g.AddComponent<SelfDestruct>().seconds = seconds;
		return g;
	}

	// A root with its Player, a body that leans, a hitbox on the body, and two arms that throw from the shoulders.
	static P Fighter<P, C, A>(string name, GameObject projectile) where P : Player, new() where C : Controller, new() where A : Arm, new() {
		var p = new GameObject(name).AddComponent<P>();
		p.hitPoints = 3;
		p.projectile = projectile;
		var body = Make("Body", p.transform, new Vector3(0, 0, 0));
		var controller = body.AddComponent<C>();
		p.hitbox = Box(body, new Vector3(0.6f, 1.6f, 0.6f));
		foreach (Arm.ArmType type in new[] { Arm.ArmType.Left, Arm.ArmType.Right }) {
			var arm = Make(type + "Arm", p.transform, new Vector3(0, 0, 0)).AddComponent<A>();
			arm.type = type;
			arm.player = p;
			arm.controller = controller;
			arm.shoulder = Make(type + "Shoulder", body.transform, new Vector3(type == Arm.ArmType.Left ? -0.3f : 0.3f, 0.6f, 0)).transform;
			arm.throwPos = Make("Hand", arm.transform, new Vector3(0, -0.5f, 0)).transform;
		}
		return p;
	}

	// A spawn point in play, with its cover.
	static void Spawn(Player prefab, Vector3 position, float turn, Vector3 coverPosition, Vector3 coverSize) {
		var s = new GameObject(prefab.gameObject.name + "Spawn").AddComponent<EnemySpawnPoint>();
		s.enemyPrefab = prefab;
		s.coverHitbox = Box(Make("Cover", s.transform, coverPosition), coverSize);
		Object.Instantiate(s, position, Quaternion.Euler(new Vector3(0, turn, 0)));
	}

	public static void Build() {
		Engine.live.Clear();
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraPeek>();
		Object.Instantiate(camera, new Vector3(0, 1, 0), Quaternion.identity);

		var projectile = new GameObject("Projectile");
		projectile.AddComponent<Rigidbody>().useGravity = false;
		Box(projectile, new Vector3(0.2f, 0.2f, 0.2f));
		projectile.AddComponent<Projectile>().torqueForce = 10;
		var gib = projectile.AddComponent<Gib>();
		gib.particlePrefab = Remains("Particles", 1);
		gib.gibPrefab = Remains("GibPiece", 2);
		gib.gibPrefab.AddComponent<Rigidbody>();
		gib.gibNum = 4;
		gib.gibSpawn = projectile.transform;

		var player = Fighter<Player, BalanceBoardController, Arm>("Player", projectile);
		player.gameObject.tag = "Player";
		var enemy = Fighter<Enemy, EnemyController, EnemyArm>("Enemy", projectile);
		enemy.gameObject.GetComponentsInChildren<EnemyController>()[0].leanSpeed = 40;
		Spawn(player, new Vector3(0, 0.8f, 2.6f), 0, new Vector3(0, -0.5f, 0.7f), new Vector3(1.2f, 0.6f, 0.2f));
		Spawn(enemy, new Vector3(0, 0.8f, 12), 180, new Vector3(0, 0, 1), new Vector3(2, 2, 0.2f));
	}

	// Sets the input, then runs that many seconds of frames.
	public static void Play(float seconds, float horizontal, float fire1, float mouseX, float mouseY) {
		Input.axes["Horizontal"] = horizontal;
		Input.axes["Fire1"] = fire1;
		Input.mousePosition = new Vector3(mouseX, mouseY, 0);
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Engine.Frame();
	}

	public static void Main() {
		Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var v = new float[5];
			if (words.Length != 5 || !Enumerable.Range(0, 5).All(i => float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]))) {
				Console.WriteLine("expected: seconds horizontal fire1 mouseX mouseY");
				continue;
			}
			Play(v[0], v[1], v[2], v[3], v[4]);
			Console.WriteLine($"t={Time.time:F2}");
			foreach (GameObject g in Engine.live.Where(g => g.transform.parent == null)) {
				Player p = g.GetComponent<Player>();
				Controller c = p == null ? null : g.GetComponentsInChildren<Controller>()[0];
				Console.WriteLine(g.name + " " + g.transform.position + (p == null ? "" : $" hitPoints={p.hitPoints} {c.leanMode} z={c.rotation.z:F1} body={c.transform.position}"));
			}
			foreach (Vector3 s in Gizmos.spheres) Console.WriteLine("aim " + s);
		}
	}
}
