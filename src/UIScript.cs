/*
 * Handles UI button actions: reloads the active scene by name to restart, and signs in before
 * showing the leaderboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIScript : MonoBehaviour {

	GPGDemo gpg;
	// Use this for initialization
	void Start () {
		gpg = GameObject.Find("LeaderBoard").GetComponent<GPGDemo>();

	}
	
	public void RestartLevel(){ 
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}
	
	public void LeaderBoard(){ 
		gpg.LogIn ();
		gpg.OnShowLeaderBoard ();
	}
}
