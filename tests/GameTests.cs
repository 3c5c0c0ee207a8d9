using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	public GameTests() {
		Example.Build();
		// Enemies keep the lean a test gives them.
		Spawn("Enemy").enemyPrefab.gameObject.GetComponentsInChildren<EnemyController>()[0].brainTick = 1000;
		Example.Play(0.02f, 0, 0, 320, 240);
	}

	static GameObject[] Named(string name) => Engine.live.Where(g => g.name == name).ToArray();
	static EnemySpawnPoint Spawn(string name) => Named(name + "Spawn")[0].GetComponent<EnemySpawnPoint>();
	static T Get<T>(string name) => Named(name)[0].GetComponentsInChildren<T>()[0];
	static void Wait(float seconds) => Example.Play(seconds, 0, 0, 320, 240);
	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");

	// Runs frames one at a time; returns each projectile thrown, with where it was first seen.
	static Dictionary<GameObject, Vector3> Frames(float seconds, float horizontal, float fire1, float mouseX = 320) {
		var seen = Named("Projectile").ToDictionary(p => p, p => p.transform.position);
		int old = seen.Count;
		for (int i = 0; i < seconds * 50; i++) {
			Example.Play(0.02f, horizontal, fire1, mouseX, 232);
			foreach (GameObject p in Named("Projectile")) seen.TryAdd(p, p.transform.position);
		}
		return seen.Skip(old).ToDictionary();
	}

	static void Toward(Vector3 target, KeyValuePair<GameObject, Vector3> thrown) =>
		Near((target - thrown.Value).normalized * 15, thrown.Key.GetComponent<Rigidbody>().velocity);

	// The enemy stands at x; the player leans left and throws at the mouse until the projectile is gone.
	static Enemy ThrowAt(float x, float mouseX, int hitPoints) {
		Enemy e = Get<Enemy>("Enemy");
		e.hitPoints = hitPoints;
		e.transform.position = new Vector3(x, 0.8f, 12);
		Frames(0.1f, -1, 1, mouseX);
		for (int i = 0; i < 100 && Named("Projectile").Length > 0; i++) Example.Play(0.02f, -1, 0, mouseX, 232);
		return e;
	}

	[Fact]
	public void BodyLeansOnlyAtFullAxis() {
		var body = Get<BalanceBoardController>("Player");
		Example.Play(0.02f, -1, 0, 320, 240);
		Assert.Equal((30f, Controller.LeanMode.Left), (body.rotation.z, body.leanMode));
		Example.Play(0.02f, 1, 0, 320, 240);
		Assert.Equal((-30f, Controller.LeanMode.Right), (body.rotation.z, body.leanMode));
		Example.Play(0.02f, 0.5f, 0, 320, 240);
		Assert.Equal(Controller.LeanMode.None, body.leanMode);
	}

	[Fact]
	public void CameraPeeksWithTheLean() {
		Example.Play(0.02f, -1, 0, 320, 240);
		Near(new Vector3(-1.5f, 1, 1), Camera.main.transform.position);
	}

	[Fact]
	public void AimIsTenUnitsInFrontOfTheCamera() {
		Wait(0.02f);
		Player p = Get<Player>("Player");
		Near(new Vector3(0, 1, 10), p.aimPoint);
		Assert.Contains(p.aimPoint, Gizmos.spheres);
	}

	[Fact]
	public void OneThrowPerPressWhileFullyOut() {
		Arm arm = Get<Arm>("Player");
		arm.throwSpeed = 1000;
		Assert.Empty(Frames(0.5f, -0.5f, 1));
		Assert.Single(Frames(0.5f, -1, 1));
		Assert.InRange(arm.raiseAmt, 30, 180);
		Frames(0.1f, -1, 0);
		Assert.Single(Frames(0.5f, -1, 1));
	}

	[Fact]
	public void ProjectileFliesAtTheAimPoint() {
		var thrown = Frames(0.1f, -1, 1).Single();
		Toward(Get<Player>("Player").aimPoint, thrown);
	}

	[Fact]
	public void HitOnTheEnemyGibsIt() {
		var log = new StringWriter();
		System.Console.SetOut(log);
		Enemy e = ThrowAt(3, 490, 3);
		Assert.Equal(2, e.hitPoints);
		Assert.Contains("Bodygibbed", log.ToString());
		Assert.Empty(Named("Projectile"));
		Assert.Single(Named("Particles"));
		Assert.Equal(4, Named("GibPiece").Length);
		ThrowAt(0, 377, 2);
		Assert.Contains("Covergibbed", log.ToString());
		Assert.Equal(2, e.hitPoints);
	}

	[Fact]
	public void DeathKnocksOverOnceThenRemoves() {
		var hit = new Collision { contacts = new[] { new ContactPoint() } };
		Enemy e = ThrowAt(3, 490, 1);
		e.OnHit(hit);
		Player p = Get<Player>("Player");
		p.hitPoints = 1;
		p.OnHit(hit);
		p.OnHit(hit);
		Assert.Single(e.gameObject.GetComponentsInChildren<Rigidbody>());
		Assert.Single(p.gameObject.GetComponentsInChildren<Rigidbody>());
		Assert.True(e.GetComponent<Rigidbody>().velocity.z > 0);
		Assert.True(p.GetComponent<Rigidbody>().velocity.z < 0);
		Wait(1.9f);
		Assert.Contains(e.gameObject, Engine.live);
		Assert.Contains(p.gameObject, Engine.live);
		Wait(0.2f);
		Assert.DoesNotContain(e.gameObject, Engine.live);
		Assert.DoesNotContain(p.gameObject, Engine.live);
	}

	[Fact]
	public void SpawnPointSpawnsOneAndAnotherAfterDeath() {
		EnemySpawnPoint s = Spawn("Enemy");
		Enemy e = Get<Enemy>("Enemy");
		Assert.Single(Named("Enemy"));
		Near(s.transform.position, e.transform.position);
		Assert.Equal((s, s.coverHitbox), (e.spawnPoint, e.coverHitbox));
		ThrowAt(3, 490, 1);
		Wait(2.1f);
		Assert.NotSame(e, Get<Enemy>("Enemy"));
		Assert.Single(Named("Enemy"));
	}

	[Fact]
	public void EnemyLeansSlidesAndComesBack() {
		EnemyController c = Get<EnemyController>("Enemy");
		c.leanMode = Controller.LeanMode.Left;
		Wait(0.8f);
		Assert.Equal(30, c.rotation.z);
		Wait(0.5f);
		Assert.Equal(3, c.transform.position.x, 0.001f);
		c.leanMode = Controller.LeanMode.None;
		Wait(1);
		Assert.Equal(0, c.rotation.z);
	}

	[Fact]
	public void EnemyThrowsOncePerLeanAtThePlayer() {
		EnemyController c = Get<EnemyController>("Enemy");
		GameObject player = Named("Player")[0];
		player.transform.position = new Vector3(1, 0.8f, 2.6f);
		c.leanMode = Controller.LeanMode.Left;
		Toward(player.transform.position, Frames(2, 0, 0).Single());
		c.leanMode = Controller.LeanMode.None;
		Wait(1);
		c.leanMode = Controller.LeanMode.Left;
		Assert.Single(Frames(1, 0, 0));
		Object.Destroy(player);
		Wait(0.04f);
		Near(new Vector3(0, 0.8f, 2.6f), Get<Enemy>("Enemy").aimPoint);
	}

	[Fact]
	public void RemainsLeaveAfterTheirSeconds() {
		ThrowAt(3, 490, 3);
		Wait(0.9f);
		Assert.Single(Named("Particles"));
		Wait(0.2f);
		Assert.Empty(Named("Particles"));
		Assert.Equal(4, Named("GibPiece").Length);
		Wait(1);
		Assert.Empty(Named("GibPiece"));
	}
}
