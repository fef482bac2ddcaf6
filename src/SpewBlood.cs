/*
 * Reacts to collisions of a ragdolled body. Each hit faster than veloTreshold and outside a
 * 0.1-second cooldown plays sounds, spawns blood, adds an impulse chosen by the other collider's
 * layer and adds score. Hard hits may sever a random limb through Mutilator, or on layer 13 split
 * the body by swapping the mesh and spawning lowerPart. Both disable entries of colliders and add
 * blood trails, and ResetModel undoes all of this.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpewBlood : MonoBehaviour {
	private Transform trans;
	/// <summary>
	/// Indices 4 and 5 are used directly; random picks use only indices below Length-2, so with six
	/// entries a hit chooses among 0 to 3.
	/// </summary>
	public GameObject[] bloods;
	/// <summary>
	/// Minimum relative collision speed for any reaction; raised by 1.6x once all four limbs are
	/// gone and restored from veloTreshOrig in ResetModel.
	/// </summary>
	public float veloTreshold;
	public float veloTreshOrig;
	public float velo;
	public float forceMax;
	private float bloodTime;
	private float bloodTimeRec = 0.1f;
	[HideInInspector] public bool ragdolled;
	private int layer;
	private AudioSource asource;
	public AudioClip[] hitClips,horns;
	public AudioClip policeSiren;
	private Rigidbody rbody;
	private int incScore;
	public SkinnedMeshRenderer origMesh,swapMesh,upperhalfMesh;
	private bool isSplit;
	/// <summary>
	/// Index layout used below: 0-1 left leg, 2-3 right leg, 4-5 left hand, 6-7 right hand; the
	/// half split disables 0 to 3.
	/// </summary>
	public Collider[] colliders;
	public GameObject  lowerPart;
	public GPGDemo gpg;
	private int carsHit = 0;
	private bool nolHand = false;
	private bool norHand = false;
	private bool nolLeg = false;
	private bool norLeg = false;
	public enum BodyParts{
		lHand,
		rHand,
		lLeg,
		rLeg,
	};
	public void SetProb(int prob){
		detachProb = prob;
	}
	/// <summary>
	/// A detach happens when Random.Range(0, detachProb) returns 0, so 7 gives a 1 in 7 chance; a
	/// hit above 15 lowers it to 1 in 6 until the next detach restores detachProbOrig.
	/// </summary>
	private int detachProb = 7;
	private int detachProbOrig = 7;
	/// <summary>
	/// Limbs still attached; each detachment removes one, and the remaining count decides airstrike
	/// rewards and the all-limbs achievement.
	/// </summary>
	private List<BodyParts> body;
	private float removeTime;
	public GameObject bonusText;
	private List<GameObject> bloodTrails = new List<GameObject>();
	private Vector3 oldpos;
	private Vector3 newpos;
	private Vector3 media;
	private Vector3 velocity;
	private Vector3 oldvelocity;
	private float dvelo;
	public Bomber bomber;
	void Start(){


		asource = GetComponent<AudioSource> ();
		trans = transform;		
		rbody = GetComponent<Rigidbody> ();
		sTouch = Camera.main.GetComponent<ScreenTouch> ();
		body = new List<BodyParts>();
		FillBodyList ();
		veloTreshOrig = veloTreshold;

	}
	private void FillBodyList(){
		body.Clear ();
		body.Add(BodyParts.lHand);
		body.Add(BodyParts.lLeg);
		body.Add(BodyParts.rHand
		);
		body.Add(BodyParts.rLeg);
		nolHand = false;
		norHand = false;
		nolLeg = false;
		norLeg = false;
	}
	public void SetRagdolled(bool active){
		StartCoroutine (Ragdoll (active));
	}
	IEnumerator Ragdoll(bool active){
		// Collisions stay ignored for the first second after SetRagdolled, since ragdolled is
		// still false; limbs then cannot detach for another four seconds.
		yield return new WaitForSeconds (1f);
		ragdolled = active;
		removeTime = Time.time+ 4f;
	}
	ScreenTouch sTouch;
	void ActivateColliders(){
		for (int i = 0; i < colliders.Length; i++) {
			colliders[i].enabled = true;
		}
	}
	public void ResetModel(){ 
		bomber.DeActivate ();
		carsHit = 0;
		veloTreshold = veloTreshOrig;
		sTouch.Initialize ();
		FillBodyList ();
		for (int i = 0; i < bloodTrails.Count; i++) {
			if (bloodTrails[i]) {
				Destroy (bloodTrails[i]);
			}
		}
		bloodTrails.Clear ();
		ActivateColliders ();
		swapMesh.sharedMesh = origMesh.sharedMesh;
		isSplit = false;
	}
	void ResetTimeScale(){ 
		Time.timeScale = 1f;
	}
	void OnCollisionEnter(Collision collision){ 
		velo = collision.relativeVelocity.magnitude;
		
		if(ragdolled && Time.time>bloodTime && velo>veloTreshold){
			layer = collision.collider.gameObject.layer;
			// Contacts with layer 8, the layer the push raycast in ToRagdoll targets, are ignored
			// and do not renew the cooldown.
			if(layer == 8){ 
				return;
			}
			if(velo>15){
				detachProb = 6;
			}
			// Detaching needs the 2-second gap since the last detach, a limb left, speed above 9,
			// the random roll and an unsplit body.
			if(Time.time > removeTime && body.Count>0 && velo>9 && Random.Range(0,detachProb) == 0 && !isSplit){ 
				detachProb = detachProbOrig;
				removeTime = Time.time + 2f;
				BodyParts bodyPart = body [Random.Range (0, body.Count)];
				switch (bodyPart) {
				case BodyParts.lHand:
					colliders[4].enabled = false;
					colliders[5].enabled = false;
					nolHand = true;
					break;
				case BodyParts.lLeg:
					colliders[0].enabled = false;
					colliders[1].enabled = false;
					nolLeg = true;
					break;
				case BodyParts.rHand:
					colliders[6].enabled = false;
					colliders[7].enabled = false;
					norHand = true;
					break;
				case BodyParts.rLeg:
					colliders[2].enabled = false;
					colliders[3].enabled = false;	
					norLeg = true;
					break;
				}
				// Slow motion at 0.57 speed; Invoke counts scaled time, so normal speed returns
				// after about 2.3 real seconds.
				Time.timeScale = 0.57f;
				Invoke("ResetTimeScale",1.3f);
				bonusText.SetActive (true);
				GameManager.Instance.IncreaseScore(500);
				// Removing before the count checks means 3 are left after the first limb and 1
				// after the third, and both of those reward an airstrike.
				body.Remove (bodyPart);
				if(body.Count == 0){
					gpg.OnRevealAchievement("ACHIEVEMENT_ID_ALL_LIMBS");
					veloTreshold *= 1.6f;


				}else if(body.Count == 3){ 
					bomber.AirstrikeRewarded();

				}else if(body.Count == 1){
					bomber.AirstrikeRewarded();
				}

				// The flags, already updated by the switch, tell Mutilator which limbs are now
				// missing.
				GameObject part = Mutilator.Instance.Mutilate (bodyPart, nolHand, norHand, nolLeg, norLeg, 0, Vector3.zero, velo);
				Instantiate(bloods[4],trans.position,Quaternion.identity);
				// One blood effect rides the severed part, while each blood trail follows the body
				// until ResetModel removes it.
				GameObject blood = Instantiate(bloods[5],trans.position,Quaternion.identity);
				blood.transform.parent = part.transform.GetChild (0).GetChild (0);
				GameObject bloodTrail = Instantiate(bloods[5],trans.position,Quaternion.identity);
				bloodTrail.transform.parent = trans;
				bloodTrails.Add (bloodTrail);
			}

			
			asource.PlayOneShot(hitClips[Random.Range(0,hitClips.Length)]);
			// Car layers 11 and 14 count toward the ten-car achievement and launch the body
			// upward: speed 10 gives an impulse of 14, capped at forceMax.
			if(layer == 11 || layer == 14){
				carsHit ++;
				if(carsHit == 5){ 

				}else if(carsHit == 10){ 
					gpg.OnRevealAchievement("ACHIEVEMENT_ID_CARS_HIT");

				}
				if(layer == 14){ 
					asource.PlayOneShot(policeSiren);
				}else{

					asource.PlayOneShot(horns[Random.Range(0,horns.Length)]);
				}

				Instantiate(bloods[Random.Range(0,bloods.Length-2)],trans.position,Quaternion.identity);
				rbody.AddForce(Vector3.up* Mathf.Clamp(velo*1.4f,1.0f,forceMax),ForceMode.Impulse );
			}else if(layer == 12){
				Instantiate(bloods[Random.Range(0,bloods.Length-2)],trans.position,Quaternion.identity);
				rbody.AddForce(Vector3.up* Mathf.Clamp(velo*1.4f,0,forceMax),ForceMode.Impulse );
				carsHit =0;
			}else if(layer == 13 ){
				//Axe
				if(!isSplit && velo>10 && !nolHand &&!norHand && !nolLeg && !norLeg){
					Time.timeScale = 0.57f;
					Invoke("ResetTimeScale",1.3f);
					gpg.OnRevealAchievement("ACHIEVEMENT_ID_SPLIT");
					swapMesh.sharedMesh = upperhalfMesh.sharedMesh;
					isSplit = true;
					colliders[0].enabled = false;
					colliders[1].enabled = false;
					colliders[2].enabled = false;
					colliders[3].enabled = false;
					GameObject go = Instantiate(lowerPart,trans.position , trans.rotation);
					
					Rigidbody[] rbodies = go.GetComponentsInChildren<Rigidbody>();
					
					for(int i = 0; i<rbodies.Length;i++){ 
						rbodies[i].velocity = rbody.velocity;
					}
					Instantiate(bloods[4],trans.position,Quaternion.identity);
					GameObject bloodTrail = Instantiate(bloods[5],trans.position,Quaternion.identity);
					bloodTrail.transform.parent = trans;
					bloodTrails.Add (bloodTrail);
					GameObject blood = Instantiate(bloods[5],trans.position,Quaternion.identity);
					blood.transform.parent = go.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
				}else{ 
					Instantiate(bloods[0],trans.position,Quaternion.identity);
					rbody.AddForce(-collision.relativeVelocity.normalized * Mathf.Clamp(velo,1f,forceMax),ForceMode.Impulse );
				}
				
			}else if(layer == 15){
				Instantiate(bloods[Random.Range(0,bloods.Length-2)],trans.position,Quaternion.identity);
				rbody.AddForce(-collision.relativeVelocity.normalized * Mathf.Clamp (velo*1.5f,3f,forceMax),ForceMode.Impulse );
				rbody.AddForce(Vector3.up* Mathf.Clamp(velo*2f,0,forceMax),ForceMode.Impulse );
			}else{
				Instantiate(bloods[0],trans.position,Quaternion.identity);
				rbody.AddForce(-collision.relativeVelocity.normalized * Mathf.Clamp (velo*1f,0.5f,forceMax),ForceMode.Impulse );				rbody.AddForce(Vector3.up* Mathf.Clamp(velo*1.4f,0,forceMax),ForceMode.Impulse );
			}
			bloodTime = Time.time + bloodTimeRec ;
			// Score grows with impact speed: 12.34 gives (int)123.4 = 123 points.
			incScore = (int)(velo * 10);
			GameManager.Instance.IncreaseScore(incScore);
			
			
		}
	}
}
