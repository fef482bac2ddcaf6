using UnityEngine;

/// <summary>
/// Hands the model that ReAnimate stood up back to the camera.
/// </summary>
public class DeactivateBridge2 : MonoBehaviour {

	public void SetModel(){
		RelayEvents.RaiseModelSet ();
	}
}
