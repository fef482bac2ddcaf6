using UnityEngine;

/// <summary>
/// Relays the game's restart and model-set events to whoever listens.
/// </summary>
public static class RelayEvents {

	public delegate void Relay();
	public static event Relay Restart, ModelSet;

	public static void RaiseRestart(){
		if (Restart != null) {
			Restart ();
		}
	}

	public static void RaiseModelSet(){
		if (ModelSet != null) {
			ModelSet ();
		}
	}
}
