using UnityEngine;

/// <summary>
/// Takes a limb off the ragdoll in play: swaps in the mesh without the missing limbs and throws
/// the severed part up from where the limb was.
/// </summary>
public class Mutilator : MonoBehaviour {

	public static Mutilator Instance;
	public GameObject[] parts;
	public Mesh[] meshes;
	// The first collider of each limb's pair in SpewBlood.colliders, in BodyParts order.
	private int[] limbColliders = { 4, 6, 0, 2 };

	void Awake () {
		Instance = this;
	}

	public GameObject Mutilate(SpewBlood.BodyParts bodyPart, bool nolHand, bool norHand, bool nolLeg, bool norLeg, int type, Vector3 pos, float velo){
		SpewBlood spew = GameObject.Find ("UI").GetComponent<UIStuff> ().toRag.rdollTarget.GetComponent<SpewBlood> ();
		int missing = (nolHand ? 1 : 0) + (norHand ? 2 : 0) + (nolLeg ? 4 : 0) + (norLeg ? 8 : 0);
		spew.swapMesh.sharedMesh = meshes [missing];
		Transform limb = spew.colliders [limbColliders [(int)bodyPart]].transform;
		GameObject part = Instantiate (parts [(int)bodyPart], limb.position, limb.rotation);
		Rigidbody[] rbodies = part.GetComponentsInChildren<Rigidbody> ();
		for (int i = 0; i < rbodies.Length; i++) {
			rbodies[i].AddForce (Vector3.up * velo, ForceMode.Impulse);
		}
		return part;
	}
}
