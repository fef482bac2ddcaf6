/*
 * Drives the Main scene through the Player helpers, which run frames, click, drag and throw, and
 * checks the camera, models, ragdoll, score, time scale, sounds and achievements. For each test
 * the constructor reloads the scene and resets the shared statics, and parallel runs are off
 * because those statics are shared between tests. Most tests call Tap first, since the ragdoll
 * starts only on a tap.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each part of play through the scene of the start, frame by frame, as the player would do it.</summary>
public class GameTests {
	/// <summary>
	/// The stubs print sounds as "sound &lt;name&gt;", achievements and the leaderboard to Console,
	/// so tests search this text.
	/// </summary>
	readonly StringWriter console = new StringWriter();
	/// <summary>
	/// Looked up on each use, so they follow objects that a reload builds anew.
	/// </summary>
	static cameraCNTRL Cam => Player.Camera();
	static SpewBlood Spew => Player.Ragdoll().GetComponent<SpewBlood>();
	static int Score => GameManager.Instance.score;
	static GameObject Plane => Cam.bomber.gameObject;

	public GameTests() {
		System.Console.SetOut(console);
		Time.timeScale = 1;
		Social.progress.Clear();
		Random.InitState(3);
		SceneManager.Register("Main", MainScene.Build);
		SceneManager.LoadScene("Main");
		Player.Run(0);
	}

	/// <summary>Plays the model in front, taps it once the camera is there, and waits until hits count.</summary>
	static void Tap(float drag = 0) {
		Cam.SetModels();
		Cam.Play();
		Player.Run(3);
		Player.Drag(drag);
		Player.Click(400, 240);
		Player.Run(1.5f);
	}

	/// <summary>
	/// Returns the score gained within 0.3 s of one throw; 0 means the hit did not count.
	/// </summary>
	static int Hit(int layer, float speed) {
		int before = Score;
		Player.Throw(layer, speed);
		Player.Run(0.3f);
		return Score - before;
	}

	/// <summary>
	/// A speed-12 layer-11 throw after SetProb(1) is what cost a limb in the limb test, and the 3.5
	/// s wait outlasts its slow motion.
	/// </summary>
	static void LoseLimb() {
		Spew.SetProb(1);
		Player.Throw(11, 12);
		Player.Run(3.5f);
	}

	[Fact]
	public void TheCameraFliesOverTheMenu() {
		Vector3 start = GameObject.Find("CAMSTART").transform.position;
		Player.Run(2);
		Assert.True(Cam.mainFlying);
		Assert.InRange((Cam.transform.position - start).magnitude, 9, 11);
	}

	[Fact]
	public void TheCarouselPicksTheModelThatPlays() {
		Cam.SetModels();
		Assert.All(Cam.models, m => Assert.Contains(new[] { "idle1", "idle2", "idle3" }, p => m.GetComponent<Animator>().GetBool(p)));
		// Three steps on and one back leave the third model: 2 steps of 120° give the 240° checked
		// below.
		Cam.NextLoc();
		Cam.NextLoc();
		Cam.NextLoc();
		Cam.PrevLoc();
		Player.Run(3);
		Assert.Equal(240, GameObject.Find("pos").transform.localEulerAngles.y, 0.5);
		Cam.Play();
		Assert.Equal(new[] { false, false, true }, Cam.models.Select(m => m.activeSelf));
		Assert.Same(Cam.models[2].GetComponent<ToRagdoll>(), Player.UI().GetComponent<UIStuff>().toRag);
	}

	[Fact]
	public void TheCameraApproachesTheModelAndCirclesItByTouch() {
		Cam.Play();
		Player.Run(3);
		Assert.True(Cam.canRotCam);
		Assert.Same(Cam.camParent, Cam.transform.parent);
		Vector3 at = Cam.transform.position;
		Player.Drag(30);
		// A 30-unit drag turns the camera parent 9° from the model, 0.3° per unit.
		Assert.Equal(9, Cam.camParent.eulerAngles.y - Cam.models[0].transform.eulerAngles.y, 0.1);
		Assert.True((Cam.transform.position - at).magnitude > 0.5f);
	}

	[Fact]
	public void ATapAfterPlayMakesTheRagdoll() {
		Player.Click(400, 240);
		Assert.True(Cam.models[0].GetComponent<Animator>().enabled);
		Tap();
		Assert.False(Cam.models[0].GetComponent<Animator>().enabled);
		Assert.False(Player.Ragdoll().GetComponent<Rigidbody>().isKinematic);
		Assert.True(Cam.ragdolled);
		Assert.Equal(58.5f, GameManager.Instance.timeLeft, 0.1);
		Assert.Contains("sound push", console.ToString());
	}

	[Fact]
	public void HitsScoreSoundAndLiftTheBody() {
		Tap();
		int gained = Hit(11, 8);
		// The gain is velo times ten, truncated: a velo of 8.37 would give 83.
		Assert.Equal((int)(Spew.velo * 10), gained);
		Assert.True(Player.Ragdoll().GetComponent<Rigidbody>().velocity.y > 5);
		Assert.Contains("sound horn", console.ToString());
		Assert.DoesNotContain("sound siren", console.ToString());
		Hit(14, 8);
		Assert.Contains("sound siren", console.ToString());
		Assert.Equal(0, Hit(8, 8));
		for (int i = 0; i < 7; i++) Hit(11, 8);
		Hit(12, 8);
		Hit(11, 8);
		// None of the hits so far reports an achievement; the nine below bring
		// ACHIEVEMENT_ID_CARS_HIT.
		Assert.Empty(Social.progress);
		for (int i = 0; i < 9; i++) Hit(11, 8);
		Assert.Contains("ACHIEVEMENT_ID_CARS_HIT", Social.progress.Keys);
	}

	[Fact]
	public void LimbsComeOffForBonusSlowMotionAndAirstrikes() {
		Tap();
		Player.Run(3.5f);
		Spew.SetProb(1);
		int before = Score;
		Player.Throw(11, 12);
		Player.Run(0.3f);
		// A lost limb adds 500 on top of the hit's own score.
		Assert.Equal(before + 500 + (int)(Spew.velo * 10), Score);
		Assert.Equal(2, Spew.colliders.Count(c => !c.enabled));
		Assert.True(Spew.bonusText.activeSelf);
		Assert.Equal(0.57f, Time.timeScale);
		Assert.True(Plane.activeSelf && Cam.bomberOn);
		Assert.True(Hit(13, 12) > 0);
		Assert.NotSame(Spew.upperhalfMesh.sharedMesh, Spew.swapMesh.sharedMesh);
		// Slow motion is over 3.1 s after the throw, with the time scale back at 1.
		Player.Run(2.5f);
		Assert.Equal(1, Time.timeScale);
		LoseLimb();
		Plane.SetActive(false);
		LoseLimb();
		Assert.True(Plane.activeSelf);
		LoseLimb();
		Assert.All(Spew.colliders, c => Assert.False(c.enabled));
		Assert.Same(Mutilator.Instance.meshes[15], Spew.swapMesh.sharedMesh);
		// The threshold ends at 4.8, 1.6 times the 3 that Restart brings back.
		Assert.Equal(3 * 1.6f, Spew.veloTreshold, 0.01);
		Assert.Contains("ACHIEVEMENT_ID_ALL_LIMBS", Social.progress.Keys);
		Player.UI().GetComponent<UIStuff>().Restart();
		Assert.DoesNotContain(Spew.gameObject.GetComponentsInChildren<Transform>(), t => t.gameObject.name == "bloodTrail");
	}

	[Fact]
	public void AnAxeSplitsTheWholeBodyOnAHardHit() {
		Tap();
		// At speed 8 the axe leaves the mesh whole; at 12 it swaps in the upper half and disables
		// four colliders.
		Hit(13, 8);
		Assert.Same(Spew.origMesh.sharedMesh, Spew.swapMesh.sharedMesh);
		Hit(13, 12);
		Assert.Same(Spew.upperhalfMesh.sharedMesh, Spew.swapMesh.sharedMesh);
		Assert.Equal(4, Spew.colliders.Count(c => !c.enabled));
		Assert.Contains("ACHIEVEMENT_ID_SPLIT", Social.progress.Keys);
	}

	[Fact]
	public void TheAirstrikeThrowsTheBody() {
		Tap();
		Vector3 at = Player.Ragdoll().transform.position;
		Spew.bomber.AirstrikeRewarded();
		Player.Run(0.1f);
		Assert.True(Plane.activeSelf && Cam.bomberOn);
		Player.Run(3);
		Assert.True((Player.Ragdoll().transform.position - at).magnitude > 5);
		Assert.False(Plane.activeSelf || Cam.bomberOn);
		Spew.bomber.AirstrikeRewarded();
		Player.UI().GetComponent<UIStuff>().Restart();
		Assert.False(Plane.activeSelf || Cam.bomberOn);
	}

	[Fact]
	public void ScoringStopsWhenTheRoundEnds() {
		// Tap uses 1.5 s of the 2 s round, the first hit ends at 1.8 s, and the Run(1) then passes
		// the end.
		GameManager.Instance.roundTime = 2;
		Tap();
		Assert.True(Hit(11, 8) > 0);
		Player.Run(1);
		Assert.Equal(0, Hit(11, 8));
		Assert.Contains("round over, score", console.ToString());
	}

	[Fact]
	public void TheRoundRestartsWithTheBodyWhole() {
		Tap(30);
		Hit(13, 12);
		// Set away from its start value so the assert below shows Restart putting 3 back.
		Spew.veloTreshold = 9;
		Player.UI().GetComponent<UIStuff>().Restart();
		Assert.All(Spew.colliders, c => Assert.True(c.enabled));
		Assert.Same(Spew.origMesh.sharedMesh, Spew.swapMesh.sharedMesh);
		Assert.Equal(3, Spew.veloTreshold);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Cam.models[0].transform.eulerAngles.y, Cam.camParent.eulerAngles.y, 0.1);
		Assert.True(Cam.models[0].GetComponent<ToRagdoll>().allowFire);
		Assert.Equal(GameObject.Find("RESTART").transform.position, Cam.transform.position);
		Assert.False(Cam.ragdolled);
	}

	[Fact]
	public void ReloadBuildsTheLevelAgain() {
		GameManager manager = GameManager.Instance;
		Cam.Play();
		Player.UI().GetComponent<UIScript>().RestartLevel();
		Player.Run(0);
		Assert.NotSame(manager, GameManager.Instance);
		Assert.True(Cam.mainFlying);
		Assert.All(Cam.models, m => Assert.True(m.activeSelf));
	}

	[Fact]
	public void TheLeaderboardSignsInAndShows() {
		Player.UI().GetComponent<UIScript>().LeaderBoard();
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("leaderboard shown", console.ToString());
	}

	[Fact]
	public void TeleportParksTheCarThatHitTheBody() {
		Tap();
		Player.Car();
		Player.Run(3);
		Assert.True(Score > 0);
		GameObject car = GameObject.Find("car");
		// The car that hit the body is parked at -999 on each axis with its CarMove off.
		Assert.Equal(new Vector3(-999, -999, -999), car.transform.position);
		Assert.False(car.GetComponent<CarMove>().enabled);
	}

	[Fact]
	public void HitsCountOnlyAfterASecondAndOverTheThreshold() {
		Cam.Play();
		Player.Run(3);
		// With no wait after the click, the first hit falls inside the first second and scores 0;
		// after a second, speed 2 stays under the threshold and speed 8 counts.
		Player.Click(400, 240);
		Assert.Equal(0, Hit(11, 8));
		Player.Run(1);
		Assert.Equal(0, Hit(11, 2));
		Assert.True(Hit(11, 8) > 0);
	}
}
