// The start: plays the host's part. It builds the levels in code, loads one and takes the steps (README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the objects that Line and the tests read in static fields; Game sets player, gun, texture
/// and admob, Menu sets only music, so after a switch the other level's fields point at removed
/// objects.
/// </summary>
public static class Host {
	public static PlayerHealth player;
	public static GunController gun;
	public static GUITexture texture;
	public static AdMobPlugin admob;
	public static MusicManager music;

	/// <summary>
	/// For the arguments Game 7.1 Shoot_Click, Game is loaded, 7.1 s runs as 426 frames of 1/60 s,
	/// then Shoot_Click goes to every object, and a status line is printed after each step.
	/// </summary>
	public static void Main (string[] args) {
		Register();
		Application.LoadLevel(args[0]);
		foreach (var step in args.Skip(1)) {
			Take(step);
			Console.WriteLine(Line());
		}
	}

	public static void Register () {
		Screen.SetResolution(1600, 960, true);
		// LoadLevel looks levels up in this array, so Register must come first; index 0 is Menu,
		// which Line checks for, and 1 is Game.
		Application.levels = new (string, Action)[] { ("Menu", Menu), ("Game", Game) };
	}

	public static void Take (string step) {
		// A number means seconds to run and a KeyCode name a key held for one frame; anything else
		// becomes a message, sent to a copy of the scene list because a handler may load a level
		// and replace it.
		if (float.TryParse(step, out var seconds)) Engine.Run(seconds);
		else if (Enum.TryParse(step, out KeyCode key)) {
			Input.held.Add(key);
			Engine.Step(1 / 60f);
			Input.held.Remove(key);
		} else Engine.scene.ToList().ForEach(o => o.SendMessage(step));
	}

	/// <summary>
	/// activeSelf leaves out the inactive enemy template built in Game.
	/// </summary>
	public static EnemyHealth[] Enemies () =>
		Engine.scene.Where(o => o.activeSelf).Select(o => o.GetComponent<EnemyHealth>()).Where(e => e != null).ToArray();

	static string Line () {
		var line = $"{Time.time:F2}s {Application.loadedLevelName}";
		// Only Game sets the fields read below, so level 0 reports the music state instead.
		if (Application.loadedLevel == 0)
			return line + $" music {Camera.main.GetComponent<AudioSource>().isPlaying} isMusicOff {PlayerPrefs.GetInt("isMusicOff")}";
		line += $" health {player.currentHealth} score {ScoreManager.score}";
		foreach (var e in Enemies()) {
			var p = e.transform.position;
			line += $" enemy ({p.x:F2}, {p.y:F2}, {p.z:F2}) {e.currentHealth}";
		}
		var r = texture.pixelInset;
		return line + $" text \"{gun.txtHittes.text}\" fov {Camera.main.fieldOfView:F1} scope {gun.zoomScope.enabled}"
			+ $" gameover {texture.GetComponent<Animator>().GetBool("GameOver")} banner {admob.bannerShown}"
			+ $" interstitial {admob.interstitialShown} inset ({r.xMin}, {r.yMin}, {r.width}, {r.height})";
	}

	static void Menu () {
		new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)).GetComponent<AudioSource>().Play();
		music = new GameObject("Menu", typeof(MusicManager), typeof(Animator)).GetComponent<MusicManager>();
	}

	static void Game () {
		player = new GameObject("Player", typeof(PlayerHealth), typeof(CapsuleCollider)) { tag = "Player" }.GetComponent<PlayerHealth>();
		var camera = new GameObject("Main Camera", typeof(Camera));

		var hud = new GameObject("HUD", typeof(GUIText), typeof(GUITexture), typeof(Image), typeof(TextHelper), typeof(Animator), typeof(GameOverManager));
		texture = hud.GetComponent<GUITexture>();
		texture.pixelInset = new Rect(10, 10, 100, 50);
		hud.GetComponent<TextHelper>().guiTextureList = new[] { texture };
		hud.GetComponent<GameOverManager>().playerHealth = player;

		gun = new GameObject("Gun", typeof(GunController), typeof(AudioSource)).GetComponent<GunController>();
		var model = new GameObject("Gun Model").transform;
		model.parent = gun.transform;
		// ShootPoint sits under Gun Model, so ShootPoint.parent is the model whose scale the zoom
		// test reads.
		gun.ShootPoint = new GameObject("ShootPoint").transform;
		gun.ShootPoint.parent = model;
		gun.ShootDrection = camera.transform;
		gun.zoomScope = hud.GetComponent<Image>();
		gun.txtHittes = hud.GetComponent<GUIText>();

		var enemy = new GameObject("Enemy", typeof(Animator), typeof(AudioSource), typeof(CapsuleCollider));
		// This second capsule is a trigger of radius 1 for overlaps; the first stays solid at
		// radius 0.5, and it is the one GetComponent returns and raycasts hit.
		var range = (Collider)enemy.AddComponent(typeof(CapsuleCollider));
		range.isTrigger = true;
		range.radius = 1;
		foreach (var t in new[] { typeof(NavMeshAgent), typeof(Rigidbody), typeof(EnemyHealth), typeof(EnemyMovement), typeof(EnemyAttack), typeof(EnemyController) })
			enemy.AddComponent(t);
		new GameObject("Hit Particles", typeof(ParticleSystem)).transform.parent = enemy.transform;
		// Kept inactive as the template that spawns are copied from.
		enemy.SetActive(false);

		var manager = new GameObject("EnemyManager", typeof(EnemyManager)).GetComponent<EnemyManager>();
		manager.enemy = enemy;
		// Spawn points at z 20 and 30, on the axis through the player at the origin.
		manager.spawnPoints = new[] { 20, 30 }.Select(z => new GameObject("Spawn Point") { transform = { position = new Vector3(0, 0, z) } }.transform).ToArray();

		admob = new GameObject("Ads", typeof(AdMobPlugin), typeof(AdmobManager)).GetComponent<AdMobPlugin>();
	}
}
