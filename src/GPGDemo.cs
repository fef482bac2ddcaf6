using UnityEngine;

/// <summary>
/// The game's side of the Google Play Games sign-in, leaderboard and achievements.
/// </summary>
public class GPGDemo : MonoBehaviour {

	public void LogIn(){
		Social.localUser.Authenticate ((bool success) => {
			Debug.Log ("login " + success);
		});
	}

	public void OnShowLeaderBoard(){
		Social.ShowLeaderboardUI ();
	}

	public void OnRevealAchievement(string id){
		Social.ReportProgress (id, 100.0f, (bool success) => {});
	}
}
