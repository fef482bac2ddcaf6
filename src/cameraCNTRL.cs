/*
 * Drives the main camera through three modes chosen each LateUpdate: a fly-by along its right
 * axis, a follow of the ragdolled player, and an approach to camTarget that ends by parenting to
 * camParent and enabling touch rotation. In the selection menu, SetModels lowers a holder of three
 * models and rotates it toward the selected slot's pose, NextLoc and PrevLoc change the slot, and
 * Play keeps only its model. SetRagdoll switches into follow mode and Restart returns the camera
 * to the RESTART marker.
 */
using UnityEngine;
using System.Collections;

public class cameraCNTRL : MonoBehaviour {
	
	public float smoothLook,smoothFollow, smoothMain, smoothMainLook, upwards, backwards;
	public float folDistanceSqr;
	private Transform _transform; 
	public Transform player;
	private Vector3 pos;
	public bool ragdolled;
	private Vector3 restartPos;
	private AudioSource asource;
	
	public Transform[]  wps;
	public Transform flyLookTarget;
	public float flyLookSmooth,flySpeed;
	public bool canRotCam;
	[HideInInspector] public bool mainMenuOn=true;
	private ScreenTouch sTouch;
	public Transform camTarget;
	public Transform camParent;
	public GameObject[] models;

	public Transform[] posses;
	public Transform modelLook;
	private GameObject modelsPos;
	/// <summary>
	/// Selected slot, 1 to 3, mapping to posses[curLoc - 1] and models[curLoc - 1].
	/// </summary>
	private int curLoc = 0;
	private Vector3 curLocRot;

	public GameObject objective;

	public bool bomberOn;
	public Transform bomber;
	Vector3 newPos = Vector3.zero;
	Vector3 prevPos = Vector3.zero;
	Vector3 startPos = new Vector3(-48.74f, 30.13f, -11.54f);
	Vector3 startLook = new Vector3(1.4801f,273.3947f,-0.0001f);
	Vector3[] locations = new Vector3[] { 
		new Vector3(-74.418f,7.487f,-9.337f)



	}; 

	[HideInInspector] public bool mainFlying = true;
	// Use this for initialization
	void Start () {
		_transform = transform;
		startPos = GameObject.Find ("CAMSTART").transform.position;
		restartPos = GameObject.Find ("RESTART").transform.position;
		startLook = GameObject.Find ("CAMSTART").transform.eulerAngles;
	
		_transform.position = startPos;
		_transform.rotation =  Quaternion.Euler(startLook);
		prevPos = player.position;
		 asource = GetComponent<AudioSource>();
		 sTouch = GetComponent<ScreenTouch>();

		modelsPos = GameObject.Find ("pos");
		// The model holder starts 10 units up and SetModels moves it back down by the same amount.
		modelsPos.transform.Translate (Vector3.up * 10);
		curLocRot = posses [0].localEulerAngles;
		curLoc = 1;
		bomberOn = false;
	}


	public void SetModels(){
		modelsPos.transform.Translate (-Vector3.up * 10);
		StartCoroutine(RotateModels());
		curLocRot = posses [0].localEulerAngles;
	}
	IEnumerator RotateModels(){
		while (true) {
			models[0].transform.LookAt(modelLook);
			models[1].transform.LookAt(modelLook);
			models[2].transform.LookAt(modelLook);
			yield return new WaitForEndOfFrame();
			// Eases the holder's rotation toward curLocRot at deltaTime times 3 each frame, so it
			// approaches the selected pose without a fixed end time.
			modelsPos.transform.localRotation = Quaternion.Slerp  (modelsPos.transform.localRotation,
   		                                    Quaternion.Euler(curLocRot),Time.deltaTime*3f);


		}
	}
	
	void OnEnable(){ 
		RelayEvents.ModelSet += SetModel;
	}
	
	void OnDisable(){ 
		RelayEvents.ModelSet -= SetModel;
	}
	
	/// <summary>
	/// Run through the ModelSet event; it re-reads the tagged look, move and parent targets and
	/// resets prevPos to the new player position.
	/// </summary>
	private void SetModel(){ 
		camTarget = GameObject.FindGameObjectWithTag("CamTarget").GetComponent<Transform>();
		player =  GameObject.FindGameObjectWithTag("LookTarget").GetComponent<Transform>();

		prevPos = player.position;
		camParent = GameObject.FindGameObjectWithTag("RotateTarget").GetComponent<Transform>();
	}

	// Update is called once per frame
	void LateUpdate () {
		if(Time.timeScale!=0){ 
					// Volume falls with height: for y between 0 and 8 it is 1, at y 16 it is 0.5,
					// and it never drops below 0.5.
					asource.volume = Mathf.Clamp(8f/_transform.position.y,0.5f,1f);

		}


		// mainFlying is checked first, so follow mode starts only after the Ragdoll coroutine
		// clears it.
		if(mainFlying){ 
			_transform.Translate(Vector3.right*flySpeed*Time.deltaTime);
			_transform.rotation = Quaternion.Slerp(_transform.rotation,Quaternion.LookRotation(flyLookTarget.position - transform.position),Time.deltaTime*flyLookSmooth);
		}else if(ragdolled){ 

			pos = player.position + (_transform.position - player.position).normalized * 12;
			newPos.x = pos.x;
			newPos.y = Mathf.Clamp(player.position.y,9f,999);
			newPos.z = pos.z;
			
			if(!bomberOn){ 
					// Keeps the camera on its current side of the player at distance 12, never
					// below height 9.
					pos = player.position + (_transform.position - player.position).normalized * 12;
					newPos.x = pos.x;
					newPos.y = Mathf.Clamp(player.position.y,9f,999);
					newPos.z = pos.z;
				_transform.position = Vector3.Lerp(_transform.position,newPos,Time.deltaTime*smoothFollow);

					_transform.rotation = Quaternion.Slerp(_transform.rotation,Quaternion.LookRotation(player.position - (_transform.position )),Time.deltaTime*smoothLook);
			}else{
				// With the bomber active the camera moves to the far side of the player from the
				// bomber, at least 3 high and three times faster, aiming 4 units above the player.
				pos = player.position + (player.position - bomber.position ).normalized * 12;
				newPos.x = pos.x;
				newPos.y = Mathf.Clamp(player.position.y,3f,999);
				newPos.z = pos.z;
				_transform.position = Vector3.Lerp(_transform.position,newPos,Time.deltaTime*smoothFollow*3);
				_transform.rotation = Quaternion.Slerp(_transform.rotation,Quaternion.LookRotation(player.position - (_transform.position ) + Vector3.up*4),Time.deltaTime*smoothLook);
			}


		}else if(!mainMenuOn){ 

				if(!canRotCam){ 
					// Lerps toward camTarget until the squared distance drops below 0.001, then
					// parents to camParent and hands rotation to ScreenTouch.
					if((_transform.position - camTarget.transform.position).sqrMagnitude>0.001f){ 
						_transform.position = Vector3.Lerp(_transform.position,camTarget.transform.position,Time.deltaTime*smoothMain);
					}else if((_transform.position - camTarget.transform.position).sqrMagnitude<0.001f){ 
						_transform.parent = camParent;
						canRotCam = true;
						sTouch.canRotate = true;
					}
				}

				if(canRotCam){ 
					_transform.LookAt(player.position);
				}else{ 
				_transform.rotation = Quaternion.Slerp(_transform.rotation,Quaternion.LookRotation(player.position - _transform.position),Time.deltaTime*smoothMainLook);
				}
		


		}

	}
	public void SetRagdoll(){
		objective.SetActive(false);
		StartCoroutine (Ragdoll ());
	}
	IEnumerator Ragdoll(){ 
		// Half a second after the push the camera detaches from its parent and switches to follow
		// mode.
		yield return new WaitForSeconds(0.5f);
		ragdolled=true; 
		_transform.parent = null;
		canRotCam = false;
		sTouch.canRotate = false;
		mainFlying = false;
	}
	public void Restart(){ 
		
		canRotCam = false;
		sTouch.canRotate = false;
		ragdolled = false;
		_transform.position = restartPos;
		_transform.rotation = Quaternion.Euler(startLook);
		bomberOn = false;
	}
	public void NextLoc(){ 
		// Cycles 1 to 2 to 3 and back to 1; PrevLoc walks the same cycle backward.
		switch (curLoc) {
		case 1:
			curLocRot = posses[1].localEulerAngles;
			curLoc = 2;
			break;
		case 2: 
			curLocRot = posses[2].localEulerAngles;
			curLoc = 3;
			break;
		case 3:
			curLocRot = posses[0].localEulerAngles;
			curLoc = 1;
			break;
		}
	}
	public void PrevLoc(){ 
		switch (curLoc) {
		case 1:
			curLocRot = posses[2].localEulerAngles;
			curLoc = 3;
			break;
		case 2: 
			curLocRot = posses[0].localEulerAngles;
			curLoc = 1;
			break;
		case 3:
			curLocRot = posses[1].localEulerAngles;
			curLoc = 2;
			break;
		}
	}
	public void Play(){ 

		// Stops RotateModels before the unselected models are deactivated and the chosen one is
		// unparented and given to UIStuff.
		StopAllCoroutines ();
		objective.SetActive(true);
		switch (curLoc) {
		case 1:
			models[1].SetActive(false);
			models[2].SetActive(false);	
			models[0].transform.parent = null;
			GameObject.Find ("UI").GetComponent<UIStuff> ().toRag = models [0].GetComponent<ToRagdoll> ();
			break;
		case 2:
			models[0].SetActive(false);
			models[2].SetActive(false);
			models[1].transform.parent = null;
			GameObject.Find ("UI").GetComponent<UIStuff> ().toRag = models [1].GetComponent<ToRagdoll> ();
			break;
		case 3:
			models[0].SetActive(false);
			models[1].SetActive(false);
			models[2].transform.parent = null;
			GameObject.Find ("UI").GetComponent<UIStuff> ().toRag = models [2].GetComponent<ToRagdoll> ();
			break;
		}
		GameManager.Instance.Play ();
	}
}
