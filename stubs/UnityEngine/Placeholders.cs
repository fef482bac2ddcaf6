// A stand-in for the Unity engine: placeholders for sound, animation and art, and Social, the
// stand-in for the Google Play Games sign-in, leaderboard and achievements service.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object { }
	public class AudioSource : Behaviour {
		public float volume = 1f;
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip.name);
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
		/// <summary>
		/// A trigger stays set here; Unity resets it once a transition uses it.
		/// </summary>
		public void SetTrigger(string name) => SetBool(name, true);
	}

	public class Mesh : Object { }
	public class SkinnedMeshRenderer : Component {
		public Mesh sharedMesh;
	}

	public class LocalUser {
		public bool authenticated;
		/// <summary>
		/// Always succeeds at once here; Unity's can report failure.
		/// </summary>
		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			callback(true);
		}
	}

	public static class Social {
		public static LocalUser localUser = new LocalUser();
		public static Dictionary<string, double> progress = new Dictionary<string, double>();
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Social.progress[achievementID] = progress;
			Console.WriteLine($"achievement {achievementID} {progress}");
			callback(true);
		}
		public static void ShowLeaderboardUI() => Console.WriteLine("leaderboard shown");
	}
}
