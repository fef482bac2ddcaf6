using UnityEngine;

/// <summary>
/// Parks any car entering the trigger far off-map with its movement off, keeping it for reuse.
/// </summary>
public class Teleport : MonoBehaviour {

    Vector3 poolLoc = new Vector3(-999, -999, -999); 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter( Collider other){ 
        // Expects the trigger collider to be a child of the car that carries CarMove.
        other.transform.parent.GetComponent<CarMove>().enabled = false;
        other.transform.parent.position = poolLoc;
	}
}
