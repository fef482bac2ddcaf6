/*
 * Switches a character between animator-driven and physics-driven states. Awake makes every child
 * rigidbody kinematic and lighter so the Animator moves the bones, and the Restart event calls
 * Activate, which enables firing and starts periodic growls. A click whose raycast hits layer 8
 * hands the body to physics, pushes the hit rigidbody, notifies the camera and the GameManager,
 * and marks the SpewBlood on rdollTarget as ragdolled. ReAnimate later returns to animation and
 * re-enables firing.
 */
using UnityEngine;
using System.Collections;

public class ToRagdoll : MonoBehaviour {

	/// <summary>
	/// Ragdoll
	/// </summary>
	private Rigidbody neckRb, hipRb, rb1, rb2;
	private CharacterJoint cj;
	private bool hShot;
	private Rigidbody[] rBodies;
	private CharacterJoint[] joints;
	private ConfigurableJoint[] cjoints;
	private CharacterController cc;
	private Animator _anim;
	private AudioSource aSource;
	public Collider[] extraColliders;
	
	public float force;
	public float dragi,angular;
	public GameObject rdollTarget;

	[HideInInspector]public bool allowFire = false;

	public GameObject bridge;
	public AudioClip[] pushes;
	private int i;
	void Awake(){
		
		rBodies = gameObject.GetComponentsInChildren<Rigidbody>();
		
		joints = gameObject.GetComponentsInChildren<CharacterJoint>();
		cjoints = gameObject.GetComponentsInChildren<ConfigurableJoint>();
		_anim = GetComponent<Animator> ();
		aSource = rdollTarget.GetComponent<AudioSource> ();
		
		for(int i=0;i<rBodies.Length;i++){ 
			rBodies[i].isKinematic = true;
			rBodies[i].drag=dragi;
			rBodies[i].angularDrag = angular;
			rBodies[i].collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			// Masses are divided by 20, so a 10 kg limb becomes 0.5 kg before any force is
			// applied.
			rBodies[i].mass /= 20f;

		}
		for(int i=0;i<joints.Length;i++){ 
			joints[i].enableProjection = true;
			joints[i].enablePreprocessing = false;
		}
		for(int i=0;i<cjoints.Length;i++){ 
			cjoints[i].enablePreprocessing = false;		
		}
		allowFire = false;
		
	}
	public GameObject resButton, prev, next;

	private void Start(){

		// Random.Range with ints excludes the maximum, so rnd is 0, 1 or 2 and picks one of three
		// idle poses.
		int rnd = Random.Range (0, 3);
		switch (rnd) {
		case 0:
			_anim.SetBool ("idle1", true);
			break;
		case 1:
			_anim.SetBool ("idle2", true);
			break;
		case 2:
			_anim.SetBool ("idle3", true);
			break;
		}

	}
	/// <summary>
	/// Activate runs on every Restart event only while this component is enabled.
	/// </summary>
	void OnEnable(){
		RelayEvents.Restart += Activate;
	}

	void OnDisable(){
		RelayEvents.Restart -= Activate;
	}

	public void Activate(){
		Time.timeScale = 1f;
		StartCoroutine (Growl ());
		allowFire = true;
	}
	public AudioClip[] zombieSounds, zombieHurts;
	IEnumerator Growl(){
		while (true) {
			// Waits a whole number of seconds from 3 to 7 between growls; the loop ends only when
			// InitiateRagdoll stops all coroutines.
			yield return new WaitForSeconds (Random.Range (3, 8));
			aSource.PlayOneShot (zombieSounds [Random.Range (0, zombieSounds.Length)]);
		}
	}
	IEnumerator PlayAnim(){
		while (true) {
			int rnd = Random.Range (0, 3);
			switch (rnd) {
			case 0:
				_anim.SetTrigger ("roar");
				break;
			case 1:
				_anim.SetTrigger ("swipe");
				break;
			case 2:
				_anim.SetTrigger ("jump");
				break;
			case 3:
				_anim.SetTrigger ("punch");
				break;
			}
			yield return new WaitForSeconds (Random.Range (2, 5));
		}
	}

	public void ReAnimate(){
		
		
		// Makes the bodies kinematic again before enabling the Animator, so the animation rather
		// than physics moves the bones.
		for(int i=0;i<rBodies.Length;i++){ 
			
			rBodies[i].isKinematic = true;
		}
		_anim.enabled = true;
		
		
		rdollTarget.GetComponent<SpewBlood>().ragdolled = false;
		allowFire = true;
		Invoke ("ShowBridge", 0.2f);
		
		
	}
	
	public void ShowBridge(){
		bridge.GetComponent<DeactivateBridge2> ().SetModel ();
	}
	public void InitiateRagdoll(bool headshot){


		// Stops the growl loop before the Animator is turned off and the bodies become dynamic.
		StopAllCoroutines ();
		_anim.enabled = false;
		GameManager.Instance.Ragdolled (); 
		for(int i=0;i<rBodies.Length;i++){ 
			
			rBodies[i].isKinematic = false;
			rBodies[i].collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		}
	}
	
	
	private void SetExtraColliders(bool activate){ 
		for (int i = 0; i < extraColliders.Length; i++) {
			
			extraColliders[i].enabled = activate;
			
		}
	}
	
	void Update(){
		
		MouseFire();
	}
	
	private void CheckForTap(){
		while (allowFire && i < Input.touchCount) {
			if(Input.GetTouch(i).phase == TouchPhase.Began){
				Ray camRay = Camera.main.ScreenPointToRay (Input.GetTouch(i).position);
				Debug.Log("TAP !");
				RaycastHit hit;
				if(Physics.Raycast (camRay,out hit,Mathf.Infinity)){
					
					if(hit.collider.gameObject.layer == 8){ 
						GameManager.Instance.StartTimer();
						
						Camera.main.GetComponent<cameraCNTRL>().SetRagdoll();
						InitiateRagdoll(false);
						hit.rigidbody.AddForce(-hit.normal * force,ForceMode.Impulse); 
						rdollTarget.GetComponent<SpewBlood>().SetRagdolled(true);
						allowFire = false;
						aSource.PlayOneShot(pushes[Random.Range(0,pushes.Length)]);
					}
				}
			}else if(Input.GetTouch(i).phase == TouchPhase.Moved){
				
			}
			i++;
		}
	}

	public AudioClip[] ripVoices;
	private void MouseFire(){
		if(allowFire &&Input.GetButtonDown("Fire1")){
			Ray camRay = Camera.main.ScreenPointToRay (Input.mousePosition);  
			RaycastHit hit;
			if(Physics.Raycast (camRay,out hit,Mathf.Infinity)){ 
				// Only a ray hit on layer 8 pushes; the impulse goes along -normal, into the
				// surface that was hit, with size force.
				if(hit.collider.gameObject.layer == 8){ 
					GameManager.Instance.StartTimer();
					
					Camera.main.GetComponent<cameraCNTRL>().SetRagdoll();
					InitiateRagdoll(false);
					hit.rigidbody.AddForce(-hit.normal * force,ForceMode.Impulse); 
					rdollTarget.GetComponent<SpewBlood>().SetRagdolled(true);
					// Firing is closed after one push and reopens only through Activate or
					// ReAnimate.
					allowFire = false;
					aSource.PlayOneShot(pushes[Random.Range(0,pushes.Length)]);
					aSource.PlayOneShot(zombieHurts[Random.Range(0,zombieHurts.Length)]);
				} 
			}
		}
	}
	private void DisableBridge(){ 
		bridge.SetActive (false);
	}
}
