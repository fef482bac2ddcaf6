using UnityEngine;

/// <summary>
/// Drives a car straight ahead; Teleport turns it off when it parks the car.
/// </summary>
public class CarMove : MonoBehaviour {

	public float speed = 20f;

	void Update () {
		transform.Translate (Vector3.forward * speed * Time.deltaTime);
	}
}
