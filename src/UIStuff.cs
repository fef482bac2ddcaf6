using UnityEngine;

/// <summary>
/// The restart button's handler for the model in play.
/// </summary>
public class UIStuff : MonoBehaviour {

	[HideInInspector] public ToRagdoll toRag;

	public void Restart(){
		toRag.ReAnimate ();
		toRag.rdollTarget.GetComponent<SpewBlood> ().ResetModel ();
		Camera.main.GetComponent<cameraCNTRL> ().Restart ();
		RelayEvents.RaiseRestart ();
	}
}
