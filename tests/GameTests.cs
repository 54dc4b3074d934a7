/*
 * Plays the example's scene through the Play helpers and checks each job of the game by its
 * outcomes: the phase in G, the labels and textures drawn in the last frame, the pools, the
 * player's fields and the transforms. The scripts keep static state (the phase, the score, the
 * pools), so each test builds a new Scene and plays it from the start. Frames are always 1/60 s,
 * so a count of frames is a time: 30 frames is half a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the game, each through the example's scene, then the rules that they rest on.</summary>
public class GameTests
{
	[Fact]
	public void TheInstructionsWaitForAKeyThenTheWipeOpensOnPlay()
	{
		new Scene();
		// The first frame shows only the instructions label.
		Play.Frames(1);
		Assert.Equal(G.ResetPhase.INSTRUCTIONS, G.currentResetPhase);
		Assert.Equal(new[] { G.instructions }, Engine.labels);
		// A full second with no key held must not start play.
		Play.Frames(60);
		Assert.Equal(G.ResetPhase.INSTRUCTIONS, G.currentResetPhase);
		var phases = new G.ResetPhase[3];
		// Space is held for one frame and then released; after that, the phase moves on one step
		// per frame.
		Play.Frames(1, KeyCode.Space);
		phases[0] = G.currentResetPhase;
		Play.Frames(1);
		phases[1] = G.currentResetPhase;
		Play.Frames(1);
		phases[2] = G.currentResetPhase;
		Assert.Equal(new[] { G.ResetPhase.DO_RESET, G.ResetPhase.RESET_DONE, G.ResetPhase.END_WIPE }, phases);
		// The wipe lasts at least 29 frames and ends within 4 more, so its length is about half a
		// second without being pinned to one frame.
		Play.Frames(28);
		Assert.Equal(G.ResetPhase.END_WIPE, G.currentResetPhase);
		Play.Frames(4);
		Assert.Equal(G.ResetPhase.DONE, G.currentResetPhase);
	}

	[Fact]
	public void ArrowsMoveTheWormAtASpeedSetByItsPowerWithinItsHeights()
	{
		// Play.Start leaves the launcher inactive, so nothing is spawned that could get in the
		// worm's way.
		var player = Play.Start().player;
		// The worm starts at zero power and moves at minSpeed; at full power the same key gives
		// maxSpeed.
		Play.Frames(30, KeyCode.RightArrow);
		Assert.True(player.position.theta > 0f);
		Assert.Equal(player.minSpeed, player.GetCurrentSpeed(), 3);
		player.currentPower = player.maxPower;
		Play.Frames(30, KeyCode.RightArrow);
		Assert.Equal(player.maxSpeed, player.GetCurrentSpeed(), 3);
		// 90 frames up and 120 frames down are long enough to reach each height limit, so the
		// equality checks the clamp.
		Play.Frames(90, KeyCode.UpArrow);
		Assert.Equal(player.maxHeight, player.position.z);
		Play.Frames(120, KeyCode.DownArrow);
		Assert.Equal(player.minHeight, player.position.z);
		Assert.Equal(player.position.toCartesian(), player.transform.position);
		// Ten frames with no key held bring the speed back to zero.
		Play.Frames(10);
		Assert.Equal(0f, player.GetCurrentSpeed());
	}

	[Fact]
	public void ABatteryRunIntoGoesBackToThePoolForPowerAndScore()
	{
		var scene = Play.Start();
		int score = Score.current;
		// Ahead puts the battery 0.06 radians round the tube ahead of the worm, so holding the
		// right arrow meets it.
		var battery = Play.Ahead(scene, scene.batteryPrefab);
		Play.RunInto(battery);
		Assert.False(battery.activeSelf);
		Assert.Equal(1, scene.player.currentPower);
		Assert.Equal(score + 1, Score.current);
		// The power display draws maxPower icons, and exactly one of them is filled, matching a
		// power of 1.
		Assert.Equal(scene.player.maxPower, Engine.drawn.Count);
		Assert.Single(Engine.drawn, texture => texture == scene.player.filledPowerIconTexture);
		Play.Frames(10);
		// After release, the pool hands back the same object rather than a new copy.
		Assert.Same(battery, Poolable.GetFromPool(scene.batteryPrefab));
		// One that drops onto the worm while it stands still is collected too.
		battery.transform.position = scene.player.position.toCartesian();
		Play.Frames(1);
		Assert.False(battery.activeSelf);
		Assert.Equal(2, scene.player.currentPower);
	}

	[Fact]
	public void AtFullPowerABatteryStays()
	{
		var scene = Play.Start();
		scene.player.currentPower = scene.player.maxPower;
		int score = Score.current;
		var battery = Play.Ahead(scene, scene.batteryPrefab);
		// At full power the battery is not taken: it stays active and neither power nor score
		// changes.
		Play.RunInto(battery);
		Assert.True(battery.activeSelf);
		Assert.Equal(scene.player.maxPower, scene.player.currentPower);
		Assert.Equal(score, Score.current);
	}

	[Fact]
	public void AtFullPowerSpaceMakesTheWormInvulnerableForAWhileAndBaddiesExplode()
	{
		var scene = Play.Start();
		var player = scene.player;
		player.currentPower = player.maxPower;
		// Space at full power spends all the power on invulnerability.
		Play.Frames(1, KeyCode.Space);
		Assert.True(player.isInvulnerable);
		Assert.Equal(0, player.currentPower);
		Assert.True(player.invulnParticles.isPlaying);
		var electrode = Play.Ahead(scene, scene.electrodePrefab);
		Play.RunInto(electrode);
		// While invulnerable, the electrode blows up and play goes on, with one explosion and the
		// phase still DONE.
		Assert.False(electrode.activeSelf);
		Assert.Single(Play.Copies("Explosion"));
		Assert.Equal(G.ResetPhase.DONE, G.currentResetPhase);
		// The frame count covers the whole duration plus one frame; an invulnDuration of 2 s gives
		// 121 frames.
		Play.Frames((int)(player.invulnDuration * 60f) + 1);
		Assert.False(player.isInvulnerable);
		Assert.False(player.invulnParticles.isPlaying);
	}

	[Fact]
	public void BelowFullPowerTheInvulnerabilityKeysDoNothing()
	{
		var player = Play.Start().player;
		player.currentPower = player.maxPower - 1;
		// These four keys are the ones Input maps to Jump, Fire1, Fire2 and Fire3, so every button
		// is covered.
		Play.Frames(1, KeyCode.Space, KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.LeftShift);
		Assert.False(player.isInvulnerable);
		Assert.Equal(player.maxPower - 1, player.currentPower);
		Assert.False(player.invulnParticles.isPlaying);
	}

	[Fact]
	public void ABaddyKillsTheWormAndTheResetPutsEverythingBack()
	{
		// A fixed seed makes the waves the same on every run.
		Random.InitState(5);
		var scene = Play.Start(waves: true);
		var player = scene.player;
		var eyeWhite = player.gameObject.GetComponent<PlayerDie>().eyeWhite;
		var trail = player.transform.Find("Trail").gameObject.GetComponent<TrailRenderer>();
		float trailTime = trail.time;
		// A nonzero power makes the later check that the reset sets it to 0 meaningful.
		player.currentPower = 3;
		var electrode = Play.Ahead(scene, scene.electrodePrefab);
		Play.RunInto(electrode);
		Assert.Equal(G.ResetPhase.BEGIN, G.currentResetPhase);
		Assert.Equal(2, Play.Copies("Explosion").Length);
		// About half a second after the hit, the death effects are under way: the eye is
		// shrinking, the trail time is 60 and the launcher has moved to a negative theta.
		Play.Frames(31);
		Assert.Equal(G.ResetPhase.WAIT_FOR_EXPLODE, G.currentResetPhase);
		Assert.True(eyeWhite.localScale.x < 1f);
		Assert.Equal(60f, trail.time);
		Assert.True(new CylindricalCoord(scene.launcher.transform.position).theta < -0.01f);
		// These loops have no frame limit, so a reset that never reaches the phase would hang the
		// test.
		while(G.currentResetPhase != G.ResetPhase.DO_RESET)
		{
			Play.Frames(1);
		}
		// At DO_RESET the worm is back at theta 0 and height 0, and no pooled object is left
		// active.
		Assert.Equal(new CylindricalCoord(player.r, 0f, 0f), player.position);
		Assert.Equal(0, player.currentPower);
		Assert.Equal(Vector3.one, eyeWhite.localScale);
		Assert.DoesNotContain(Engine.objects, o => o.activeSelf && o.GetComponent<Poolable>());
		Assert.Equal(0f, new CylindricalCoord(scene.launcher.transform.position).theta, 3);
		Play.Frames(1);
		// The trail's own time is restored one frame after the reset.
		Assert.Equal(trailTime, trail.time);
		while(G.currentResetPhase != G.ResetPhase.DONE)
		{
			Play.Frames(1);
		}
		// After the reset, the first frame of play fires a grunt spawner again.
		Play.Frames(1);
		var spawner = Play.Copies("Spawner").Single().GetComponent<Spawner>();
		Assert.Same(scene.gruntPrefab, spawner.whatToSpawn);
	}

	[Fact]
	public void TheScoreShowsBestLastAndCurrentAcrossResets()
	{
		// The score is static, so it is zeroed here so the expected labels do not depend on
		// earlier tests.
		Score.best = Score.last = Score.current = 0;
		var scene = Play.Start();
		Play.RunInto(Play.Ahead(scene, scene.batteryPrefab));
		Play.RunInto(Play.Ahead(scene, scene.batteryPrefab));
		Assert.Equal(new[] { "best: 0\nlast: 0\ncurrent: 2" }, Engine.labels);
		// A death turns current into last and, if higher, into best; a second death with 0 keeps
		// best at 2.
		Play.Die(scene);
		Assert.Equal(new[] { "best: 2\nlast: 2\ncurrent: 0" }, Engine.labels);
		Play.Die(scene);
		Assert.Equal(new[] { "best: 2\nlast: 0\ncurrent: 0" }, Engine.labels);
	}

	[Fact]
	public void TheLauncherCirclesAndFiresSpawnersThatDropTheirItemsAtTheirEnds()
	{
		Random.InitState(7);
		var scene = Play.Start(waves: true);
		var launcher = scene.launcher.GetComponent<SpawnerLauncherMovement>();
		var thetas = new float[3];
		// Theta is read before the first frame, so the three samples are 30 frames (0.5 s) apart.
		thetas[0] = new CylindricalCoord(scene.launcher.transform.position).theta;
		Play.Frames(1);
		var spawner = Play.Copies("Spawner").Single().GetComponent<Spawner>();
		Assert.Same(scene.gruntPrefab, spawner.whatToSpawn);
		Play.Frames(29);
		thetas[1] = new CylindricalCoord(scene.launcher.transform.position).theta;
		Play.Frames(30);
		thetas[2] = new CylindricalCoord(scene.launcher.transform.position).theta;
		// With constant angular acceleration a, θ(t) = θ0 + ωt + at²/2, so the second difference
		// over steps of 0.5 s is a·0.25.
		Assert.Equal(launcher.acceleration * 0.5f * 0.5f, thetas[2] - 2f * thetas[1] + thetas[0], 4);
		Assert.Equal(launcher.z, scene.launcher.transform.position.y);
		Assert.Contains(Engine.objects, o => o.activeSelf && o.GetComponent<Spawner>() && o.GetComponent<Spawner>().whatToSpawn == scene.batteryPrefab);
		// A limit of 200 frames keeps the loop from hanging; Single then requires exactly one
		// grunt.
		for(int i = 0; i < 200 && Play.Copies("Grunt").Length == 0; i++)
		{
			Play.Frames(1);
		}
		var grunt = Play.Copies("Grunt").Single();
		Assert.Equal(spawner.endPosition.toCartesian(), grunt.transform.position);
		Assert.True(spawner.transform.Find("Quad").localScale.x < 3.5f);
		// Fifteen frames after dropping its grunt, the spawner is gone.
		Play.Frames(15);
		Assert.False(spawner.gameObject.activeSelf);
	}

	[Fact]
	public void AGruntChasesTheWormWithinItsHeightsAndKillsIt()
	{
		var scene = Play.Start();
		// The grunt is put 0.3 radians ahead and lifted 20 units, so the first frame must clamp it
		// to maxHeight.
		var grunt = Play.Ahead(scene, scene.gruntPrefab, 0.3f);
		grunt.transform.position += Vector3.up * 20f;
		Play.Frames(1);
		Assert.Equal(grunt.GetComponent<Grunt>().maxHeight, grunt.transform.position.y, 3);
		float distance = (grunt.transform.position - scene.player.transform.position).magnitude;
		Play.Frames(60);
		// In one second the grunt closes more than 8 units of the gap.
		Assert.True((grunt.transform.position - scene.player.transform.position).magnitude < distance - 8f);
		for(int i = 0; i < 300 && G.currentResetPhase == G.ResetPhase.DONE; i++)
		{
			Play.Frames(1);
		}
		Assert.Equal(G.ResetPhase.BEGIN, G.currentResetPhase);
		// The grunt is still active after killing the worm.
		Assert.True(grunt.activeSelf);
	}

	[Fact]
	public void AGruntMeetingAnotherBaddyBlowsUpOneOfTheTwo()
	{
		var scene = Play.Start();
		// The electrode sits 0.45 radians ahead, between the worm at 0 and the grunt at 0.5, so
		// the grunt meets it before it meets the worm.
		var grunt = Play.Ahead(scene, scene.gruntPrefab, 0.5f);
		var electrode = Play.Ahead(scene, scene.electrodePrefab, 0.45f);
		for(int i = 0; i < 120 && grunt.activeSelf && electrode.activeSelf; i++)
		{
			Play.Frames(1);
		}
		// Exactly one of the two survives, and the worm is unharmed.
		Assert.NotEqual(grunt.activeSelf, electrode.activeSelf);
		Assert.Single(Play.Copies("Explosion"));
		Assert.Equal(G.ResetPhase.DONE, G.currentResetPhase);
	}

	[Fact]
	public void AnExplosionFacesTheCameraPlaysAndGoesBackToThePoolToPlayAgain()
	{
		var scene = Play.Start();
		var at = new Vector3(0f, 5f, 100f);
		Explosion.SpawnExplosion(at);
		var explosion = Play.Copies("Explosion").Single();
		Assert.Equal(at, explosion.transform.position);
		var toCamera = (scene.camera.transform.position - at).normalized;
		// A dot product of 1 means the explosion's forward axis points straight at the camera.
		Assert.Equal(1f, Vector3.Dot(explosion.transform.rotation * Vector3.forward, toCamera), 4);
		Play.Frames(1);
		var particles = explosion.GetComponent<ParticleSystem>();
		Assert.True(particles.isPlaying);
		Play.Frames(61);
		// Within 61 frames the explosion has finished and gone back to the pool.
		Assert.False(explosion.activeSelf);
		// Spawning again reuses the same object and restarts its particles.
		Explosion.SpawnExplosion(at);
		Assert.True(explosion.activeSelf);
		Assert.True(particles.isPlaying);
	}

	[Fact]
	public void TheCameraFollowsTheWormAndTheLooksFollowItsMoves()
	{
		var player = Play.Start().player;
		Play.Frames(60, KeyCode.RightArrow, KeyCode.UpArrow);
		var camera = Camera.main.transform;
		var around = new CylindricalCoord(camera.position);
		Assert.Equal(player.r + camera.gameObject.GetComponent<CameraBehavior>().distance, around.r, 3);
		Assert.Equal(player.position.theta, around.theta, 3);
		// The camera sits at a quarter of the worm's height and looks at a point at half of it.
		Assert.Equal(0.25f * player.position.z, camera.position.y, 3);
		var lookAt = player.transform.position;
		lookAt.y *= 0.5f;
		Assert.Equal(1f, Vector3.Dot(camera.rotation * Vector3.forward, (lookAt - camera.position).normalized), 4);
		var eyes = player.transform.Find("Eyes");
		// The eyes' offset is |(0.2, 0.2, 0)|·0.5 ≈ 0.1414 on both x and y.
		Assert.Equal(new Vector3(0.2f, 0.2f, 0f).magnitude * 0.5f, eyes.localPosition.x, 4);
		Assert.Equal(eyes.localPosition.x, eyes.localPosition.y);
		var material = player.transform.Find("Trail").gameObject.GetComponent<TrailRenderer>().material;
		float offset = material.GetTextureOffset("_MainTex").x;
		var cameraForward = camera.rotation * Vector3.forward;
		Play.Frames(1, KeyCode.RightArrow, KeyCode.UpArrow);
		Assert.Equal(0f, (cameraForward - eyes.rotation * Vector3.forward).magnitude, 4);
		// Each frame shifts the trail texture by (-0.05·speed - 1)/60; at speed 10 that is -0.025.
		// C# % keeps the sign.
		Assert.Equal((offset + (-0.05f * player.GetCurrentSpeed() - 1f) / 60f) % 1f, material.GetTextureOffset("_MainTex").x, 5);
	}

	[Fact]
	public void EscapeQuitsTheGame()
	{
		Play.Start();
		int quits = 0;
		System.Action quit = () => quits++;
		// The handler is removed afterwards so later tests are not counted.
		Application.quitting += quit;
		// Two frames of Escape must raise quitting exactly once.
		Play.Frames(2, KeyCode.Escape);
		Application.quitting -= quit;
		Assert.Equal(1, quits);
	}
}
