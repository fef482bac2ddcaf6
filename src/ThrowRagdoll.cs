using UnityEngine;

public class ThrowRagdoll : MonoBehaviour {
	public Rigidbody[] target;
	public int testPos;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Pushes one random listed body, or the first when headshot is set, with sideways force six
	/// times and upward force four times hitforce.
	/// </summary>
	public void Throw(float hitforce,Vector3 dir,bool headshot){ 
		int rnd = Random.Range (0, target.Length);
		if(headshot){
				rnd = 0;
		}
		target [rnd].AddForce (dir * hitforce*6, ForceMode.Impulse); 
		target [rnd].AddForce (Vector3.up* hitforce*4, ForceMode.Impulse); 
	}
}
