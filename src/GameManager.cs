/*
 * Holds the single score and round timer that the scripts reach through Instance. Play hands
 * control from the menu to the model and raises ModelSet and then Restart. IncreaseScore counts
 * only while the timer started by StartTimer runs.
 */
using UnityEngine;

/// <summary>
/// Starts play on the chosen model and keeps the round's score and timer.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager Instance;
	public float roundTime = 60f;
	public int score;
	[HideInInspector] public float timeLeft;
	private bool running;

	void Awake () {
		Instance = this;
	}

	public void Play(){
		cameraCNTRL cam = Camera.main.GetComponent<cameraCNTRL> ();
		cam.mainMenuOn = false;
		cam.mainFlying = false;
		RelayEvents.RaiseModelSet ();
		RelayEvents.RaiseRestart ();
	}

	public void StartTimer(){
		timeLeft = roundTime;
		running = true;
	}

	public void Ragdolled(){
		score = 0;
	}

	public void IncreaseScore(int amount){
		if (running) {
			score += amount;
		}
	}

	void Update () {
		if (!running) {
			return;
		}
		timeLeft -= Time.deltaTime;
		// The timer stops at exactly zero and the score is kept.
		if (timeLeft <= 0) {
			timeLeft = 0;
			running = false;
			Debug.Log ("round over, score " + score);
		}
	}
}
