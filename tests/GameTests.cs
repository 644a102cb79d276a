/*
 * Drives the Game and Menu levels through Host as the command line does and checks spawning,
 * chasing, attacks, shooting, zoom, reloads, music, scaling, ads and push-back. Each test loads a
 * level, which clears the scene, but Time.time and ScoreManager.score carry over, so scores are
 * checked relative to the value at the start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine stand-in is static, so these must not run in parallel.
public class GameTests {
	/// <summary>
	/// Register also puts the resolution back to 1600 by 960; the result is the first active enemy,
	/// or null when none has spawned.
	/// </summary>
	static EnemyHealth Load (string level, string seconds = "0") {
		Host.Register();
		Application.LoadLevel(level);
		Host.Take(seconds);
		return Host.Enemies().FirstOrDefault();
	}

	static float Distance (Component a) => (a.transform.position - Host.player.transform.position).magnitude;

	[Fact]
	public void EnemiesSpawnAtASpawnPointEverySpawnTime () {
		// Between 6.9 and 7.1 s after the load exactly one enemy must appear.
		Assert.Null(Load("Game", "6.9"));
		Host.Take("0.2");
		float z = Assert.Single(Host.Enemies()).transform.position.z;
		// The player is at the origin, so in its first 0.2 s a chasing enemy can only have come a
		// little nearer from z 20 or 30, leaving z just below one of them.
		Assert.True(z > 19 && z <= 20 || z > 29 && z <= 30);
		Host.Take("7");
		Assert.Equal(2, Host.Enemies().Length);
	}

	[Fact]
	public void EnemiesChaseThePlayer () {
		var enemy = Load("Game", "7.1");
		for (int i = 0; i < 3; i++) {
			float d = Distance(enemy);
			Engine.Step(1 / 60f);
			Assert.True(Distance(enemy) < d);
		}
	}

	[Fact]
	public void EnemiesAttackOnlyThePlayerAndEndTheGame () {
		var enemy = Load("Game", "7.1");
		var anim = enemy.GetComponent<Animator>();
		// A solid collider inside the enemy's trigger that is not the player must not start an
		// attack.
		new GameObject("Rock", typeof(CapsuleCollider)) { transform = { position = enemy.transform.position } };
		Host.Take("0.1");
		Assert.False(anim.GetBool("Attack"));
		enemy.GetComponent<EnemyAttack>().attackDamage = 10;
		enemy.transform.position = Host.player.transform.position;
		Host.Take("0.5");
		// With damage 10 and the enemy on the player, half a second costs exactly one hit, 100 to
		// 90.
		Assert.Equal(90, Host.player.currentHealth);
		Host.Take("9");
		Assert.True(anim.GetBool("Attack"));
		// After 9 more seconds health is down to 0 and the HUD animator has the GameOver flag.
		Assert.Equal(0, Host.player.currentHealth);
		Assert.True(Host.texture.GetComponent<Animator>().GetBool("GameOver"));
	}

	[Fact]
	public void AShotKillsTheEnemyOnceAndItSinksAway () {
		var enemy = Load("Game", "7.1");
		// The score one kill should give, relative to whatever earlier tests left.
		int score = ScoreManager.score + enemy.scoreValue;
		Host.Take("Shoot_Click");
		Assert.True(enemy.GetComponent<Animator>().GetBool("Dead"));
		Assert.Equal(score, ScoreManager.score);
		Assert.True(enemy.GetComponent<CapsuleCollider>().isTrigger);
		Assert.False(enemy.GetComponent<NavMeshAgent>().enabled);
		Assert.True(enemy.GetComponent<Rigidbody>().isKinematic);
		int health = enemy.currentHealth;
		// A dead enemy ignores further damage: neither score nor health changes.
		enemy.TakeDamage(20, Vector3.up);
		Assert.Equal(score, ScoreManager.score);
		Assert.Equal(health, enemy.currentHealth);
		// The collider is a trigger now, so this second shot finds nothing to hit and the text
		// shows that.
		Host.Take("Shoot_Click");
		Assert.Equal("OnTouchBeganAnywhere", Host.gun.txtHittes.text);
		float y = enemy.transform.position.y;
		Host.Take("2.9");
		Assert.True(enemy.transform.position.y < y);
		Host.Take("0.2");
		// The body sinks and is gone somewhere between 2.9 and 3.1 s after the kill.
		Assert.Empty(Host.Enemies());
	}

	[Fact]
	public void ZoomNarrowsTheViewAndBack () {
		Load("Game");
		Host.Take("Zoom");
		Host.Take("0.5");
		float fov = Camera.main.fieldOfView;
		Assert.InRange(fov, 16, 50);
		Assert.True(Host.gun.zoomScope.enabled);
		// A scale of 0 hides the gun model while the scope is up, and 1 brings it back.
		Assert.Equal(0, Host.gun.ShootPoint.parent.localScale.x);
		Host.Take("Zoom");
		Host.Take("0.5");
		Assert.True(Camera.main.fieldOfView > fov);
		Assert.False(Host.gun.zoomScope.enabled);
		Assert.Equal(1, Host.gun.ShootPoint.parent.localScale.x);
	}

	[Fact]
	public void ReplayReloadsTheLevelAndMenuLoadsTheMenu () {
		Load("Game", "7.1");
		Host.player.TakeDamage(30);
		Host.Take("Replay_Click");
		// Level 1 is Game, rebuilt with a fresh player at full health and no enemies.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(100, Host.player.currentHealth);
		Assert.Empty(Host.Enemies());
		Host.Take("Menu_Click");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void MusicTogglesAndIsRemembered () {
		Load("Menu");
		var music = Camera.main.GetComponent<AudioSource>();
		var anim = Host.music.GetComponent<Animator>();
		Host.Take("MusicOnOff_Click");
		Assert.False(music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("isMusicOff"));
		Assert.True(anim.GetBool("MusicOff"));
		Host.Take("MusicOnOff_Click");
		Assert.True(music.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("isMusicOff"));
		Assert.True(anim.GetBool("MusicOn"));
	}

	[Fact]
	public void GuiTexturesScaleWithTheScreen () {
		Host.Register();
		// At 800 by 480, half of what Load sets, every inset edge should be half the one measured
		// after it.
		Screen.SetResolution(800, 480, true);
		Application.LoadLevel("Game");
		Host.Take("0.1");
		var small = Host.texture.pixelInset;
		Load("Game", "0.1");
		var big = Host.texture.pixelInset;
		Assert.Equal((small.xMin * 2, small.yMin * 2, small.width * 2, small.height * 2), (big.xMin, big.yMin, big.width, big.height));
	}

	[Fact]
	public void AdsShowTheBannerAndTheInterstitialOnBack () {
		Load("Game", "0.1");
		var admob = Host.admob;
		// With the flag off, back shows only the banner and stays on Game; with it on, back shows
		// the interstitial and leaves for Menu.
		admob.GetComponent<AdmobManager>().isBackInterActive = false;
		Host.Take("Escape");
		Assert.True(admob.bannerShown);
		Assert.False(admob.interstitialShown);
		Assert.Equal("Game", Application.loadedLevelName);
		admob.GetComponent<AdmobManager>().isBackInterActive = true;
		Host.Take("Escape");
		Assert.True(admob.interstitialShown);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void EnemyControllerPushesBackAndRemovesItself () {
		var enemy = Load("Game", "7.1");
		Host.Take("Shooted");
		// The push-back appears as a negative z velocity on the enemy's Rigidbody.
		Assert.True(enemy.GetComponent<Rigidbody>().velocity.z < 0);
		Host.Take("DestroyMyself");
		Host.Take("2.9");
		Assert.Contains(enemy, Host.Enemies());
		Host.Take("0.2");
		// DestroyMyself removes the enemy only after a delay between 2.9 and 3.1 s.
		Assert.Empty(Host.Enemies());
	}
}
