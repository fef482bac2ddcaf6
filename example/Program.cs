using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Does the engine's part: loads the scene "Main", runs frames at 30 a second, and turns one
// typed command a line into what the player does, with a status line after each.
SceneManager.Register("Main", MainScene.Build);
SceneManager.LoadScene("Main");
Player.Run(0);
System.Console.WriteLine(Player.Status());
string line;
while ((line = System.Console.ReadLine()) != null) {
	string[] word = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
	if (word.Length == 0) continue;
	System.Console.WriteLine("> " + line);
	if (Player.Ragdoll() == null && (word[0] == "throw" || word[0] == "car" || word[0] == "restart")) {
		System.Console.WriteLine("no ragdoll yet: play first");
		continue;
	}
	float Number(int i, float otherwise) => word.Length <= i ? otherwise : float.Parse(word[i], CultureInfo.InvariantCulture);
	try {
		switch (word[0]) {
			case "run": Player.Run(Number(1, 1)); break;
			case "select": Player.Camera().SetModels(); break;
			case "next": Player.Camera().NextLoc(); break;
			case "prev": Player.Camera().PrevLoc(); break;
			case "play": Player.Camera().Play(); break;
			case "drag": Player.Drag(Number(1, 0)); break;
			case "click": Player.Click(Number(1, 400), Number(2, 240)); break;
			case "throw": Player.Throw((int)Number(1, 0), Number(2, 10)); break;
			case "car": Player.Car(); break;
			case "restart": Player.UI().GetComponent<UIStuff>().Restart(); break;
			case "reload": Player.UI().GetComponent<UIScript>().RestartLevel(); break;
			case "leaderboard": Player.UI().GetComponent<UIScript>().LeaderBoard(); break;
			default:
				System.Console.WriteLine("unknown command; try run N, select, next, prev, play, drag DX, click [X Y], throw LAYER SPEED, car, restart, reload, leaderboard");
				continue;
		}
	} catch (System.FormatException) {
		System.Console.WriteLine("can't read a number in: " + line);
		continue;
	}
	System.Console.WriteLine(Player.Status());
}

/// <summary>What the player does, each as the engine would hand it to the scripts.</summary>
public static class Player {
	public static cameraCNTRL Camera() => UnityEngine.Camera.main.GetComponent<cameraCNTRL>();
	public static GameObject UI() => GameObject.Find("UI");
	/// <summary>The hips of the ragdoll in play, or null before play.</summary>
	public static GameObject Ragdoll() => UI().GetComponent<UIStuff>().toRag?.rdollTarget;

	/// <summary>Runs frames at 30 a second for the given seconds, and at least one.</summary>
	public static void Run(float seconds) {
		for (int i = 0; i < System.Math.Max(1, (int)System.Math.Round(seconds * 30)); i++) Engine.Frame(1 / 30f);
	}

	public static void Drag(float dx) {
		Input.AddTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector3(dx, 0, 0) });
		Run(0);
	}

	public static void Click(float x, float y) {
		Input.Click(new Vector3(x, y, 0));
		Run(0);
	}

	/// <summary>Throws an object of the layer from in front of the ragdoll, to hit it at the speed.</summary>
	public static void Throw(int layer, float speed) {
		GameObject hips = Ragdoll();
		Vector3 dir = (hips.transform.position - Camera().transform.position).normalized;
		GameObject thrown = new GameObject("thrown") { layer = layer };
		// Far enough that it meets the body in its second frame, when its speed can be measured.
		thrown.transform.position = hips.transform.position - dir * (0.8f + speed / 20);
		thrown.AddComponent<SphereCollider>();
		Rigidbody rb = thrown.AddComponent<Rigidbody>(), body = hips.GetComponent<Rigidbody>();
		rb.velocity = body.velocity + dir * speed;
		rb.drag = body.drag;
	}

	/// <summary>Sends the car at the ragdoll from 20 units away, with the Teleport trigger 20 units past it.</summary>
	public static void Car() {
		GameObject hips = Ragdoll();
		GameObject car = GameObject.Find("car");
		car.transform.position = hips.transform.position - Vector3.right * 20;
		car.transform.rotation = Quaternion.LookRotation(Vector3.right);
		GameObject.Find("Teleport").transform.position = hips.transform.position + Vector3.right * 20;
		car.GetComponent<CarMove>().enabled = true;
	}

	public static string Status() {
		cameraCNTRL cam = Camera();
		string mode = cam.mainFlying ? "flying" : cam.ragdolled ? "following" : cam.canRotCam ? "orbiting" : "approaching";
		GameObject hips = Ragdoll();
		return string.Format(CultureInfo.InvariantCulture, "score {0} | round {1:F1} s | timeScale {2:F2} | camera {3} {4} | ragdoll {5}",
			GameManager.Instance.score, GameManager.Instance.timeLeft, Time.timeScale, cam.transform.position, mode,
			hips == null ? "none" : hips.transform.position.ToString());
	}
}
