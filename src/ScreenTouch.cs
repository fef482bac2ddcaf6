/*
 * Turns camParent about the world up axis by speed degrees per unit of one-finger drag while
 * canRotate is set. It sums the turning in turned, so Initialize can undo all of it in one step.
 */
using UnityEngine;

/// <summary>
/// Circles the camera about the model with a one-finger drag.
/// </summary>
public class ScreenTouch : MonoBehaviour {

	[HideInInspector] public bool canRotate;
	public float speed = 0.3f;
	private cameraCNTRL cam;
	private float turned;

	void Start () {
		cam = GetComponent<cameraCNTRL> ();
	}

	void Update () {
		if (canRotate && Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			float angle = Input.GetTouch (0).deltaPosition.x * speed;
			turned += angle;
			cam.camParent.rotation = Quaternion.Euler (0, angle, 0) * cam.camParent.rotation;
		}
	}

	public void Initialize(){
		cam.camParent.rotation = Quaternion.Euler (0, -turned, 0) * cam.camParent.rotation;
		turned = 0;
	}
}
