/*
 * Flies the plane toward a point height units above the ragdoll's hips. Once it is within one
 * frame's step, it spawns the explosion and throws the ragdoll, then keeps going the same way
 * until leaveTime has passed and switches itself off. AirstrikeRewarded has to run before Update,
 * because it sets the toRag that Update reads.
 */
using UnityEngine;

/// <summary>
/// The airstrike: the plane flies in over the ragdoll in play, drops on it and throws it, then
/// leaves.
/// </summary>
public class Bomber : MonoBehaviour {

	public float speed = 30f, height = 15f, distance = 45f, force = 5f, leaveTime = 1f;
	public GameObject explosion;
	private ToRagdoll toRag;
	private Vector3 dir;
	private bool dropped;
	private float leaveAt;

	public void AirstrikeRewarded(){
		toRag = GameObject.Find ("UI").GetComponent<UIStuff> ().toRag;
		Transform body = toRag.rdollTarget.transform;
		// The plane starts distance units behind the body along the body's facing and height units
		// up; with the body at the origin facing +z, that is (0, 15, -45).
		transform.position = body.position - body.rotation * Vector3.forward * distance + Vector3.up * height;
		dropped = false;
		gameObject.SetActive (true);
		Camera.main.GetComponent<cameraCNTRL> ().bomberOn = true;
	}

	void Update () {
		Vector3 body = toRag.rdollTarget.transform.position;
		if (!dropped) {
			Vector3 over = body + Vector3.up * height - transform.position;
			dir = over.normalized;
			if (over.magnitude > speed * Time.deltaTime) {
				transform.position += dir * speed * Time.deltaTime;
				return;
			}
			dropped = true;
			leaveAt = Time.time + leaveTime;
			Instantiate (explosion, body, Quaternion.identity);
			toRag.GetComponent<ThrowRagdoll> ().Throw (force, dir, false);
		}
		transform.position += dir * speed * Time.deltaTime;
		if (Time.time > leaveAt) {
			DeActivate ();
		}
	}

	public void DeActivate(){
		Camera.main.GetComponent<cameraCNTRL> ().bomberOn = false;
		gameObject.SetActive (false);
	}
}
