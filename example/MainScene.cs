/*
 * Creates every object the game scripts reach by name, tag or component at run time, and fills in
 * their public fields. Build makes the shared objects first, then three zombies through Model, and
 * the camera last, because the camera's fields need the finished models and the first model's
 * hips. Make places every object, and Bone and Chain add physics bodies on top of it. Objects used
 * only as templates for Instantiate are parked at below.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scene "Main" that the scripts expect, as the engine would load it. Art and sound
/// are named placeholders; prefabs wait far below the map.
/// </summary>
public static class MainScene {
	static readonly Vector3 below = new Vector3(0, -500, 0);

	public static void Build() {
		// Index 5 becomes bloodTrail and indices 0 to 4 become blood0 to blood4, so the trail is
		// bloods[5].
		GameObject[] bloods = Enumerable.Range(0, 6).Select(i => Make(i == 5 ? "bloodTrail" : "blood" + i, below)).ToArray();
		GameObject lowerPart = Chain("lowerPart", 4);
		GPGDemo gpg = Make("LeaderBoard", Vector3.zero).AddComponent<GPGDemo>();
		// Bomber, Mutilator and Player find this object by the name UI, so the name has to stay.
		GameObject ui = Make("UI", Vector3.zero);
		ui.AddComponent<UIStuff>();
		ui.AddComponent<UIScript>();
		Make("GameManager", Vector3.zero).AddComponent<GameManager>();
		Mutilator mutilator = Make("Mutilator", Vector3.zero).AddComponent<Mutilator>();
		// Mutilator indexes parts with (int)bodyPart, so this order has to follow the BodyParts
		// values.
		mutilator.parts = new[] { Chain("lHand", 2), Chain("rHand", 2), Chain("lLeg", 2), Chain("rLeg", 2) };
		// Mutilator picks meshes[missing], where missing adds 1, 2, 4 and 8 for a lost left hand,
		// right hand, left leg and right leg; 16 entries cover 0 to 15, and losing both legs gives
		// 12, which is body12.
		mutilator.meshes = Enumerable.Range(0, 16).Select(i => new Mesh { name = "body" + i }).ToArray();
		GameObject plane = Make("Bomber", below);
		Bomber bomber = plane.AddComponent<Bomber>();
		bomber.explosion = Make("explosion", below);
		// Kept inactive so that its Update does not run until AirstrikeRewarded has set the target
		// and activated it.
		plane.SetActive(false);
		GameObject bridge = Make("bridge", Vector3.zero);
		bridge.AddComponent<DeactivateBridge2>();
		GameObject objective = Make("objective", Vector3.zero);
		objective.SetActive(false);
		GameObject car = Make("car", new Vector3(-999, -999, -999));
		// CarMove is off so that the car stays still until Player.Car enables it.
		car.AddComponent<CarMove>().enabled = false;
		GameObject carBody = Make("carBody", Vector3.zero, car);
		carBody.layer = 11;
		carBody.AddComponent<SphereCollider>().radius = 1;
		GameObject teleport = Make("Teleport", new Vector3(500, 0, 500));
		teleport.AddComponent<Teleport>();
		SphereCollider trigger = teleport.AddComponent<SphereCollider>();
		trigger.radius = 2;
		trigger.isTrigger = true;
		Make("CAMSTART", new Vector3(-40, 20, -10)).transform.LookAt(Vector3.zero);
		Make("RESTART", new Vector3(-20, 10, -10));
		Transform modelLook = Make("modelLook", new Vector3(0, 0, -10)).transform;

		// The carousel: turned to posses[k], it brings models[k] to the front, facing modelLook.
		GameObject pos = Make("pos", Vector3.zero);
		Transform[] posses = new Transform[3];
		GameObject[] models = new GameObject[3];
		for (int k = 0; k < 3; k++) {
			posses[k] = Make("pose" + k, Vector3.zero, pos).transform;
			posses[k].localEulerAngles = new Vector3(0, 120 * k, 0);
			// Model 0 lands at (0, 0, -3), on the side toward modelLook at z = -10; models 1 and 2
			// sit on the same 3-unit circle, 120 degrees apart.
			models[k] = Model(k, Make("zombie" + k, Quaternion.Euler(0, -120 * k, 0) * new Vector3(0, 0, -3), pos), bridge, bloods, lowerPart, gpg, bomber);
			models[k].transform.LookAt(modelLook);
		}

		GameObject cam = Make("Main Camera", Vector3.zero);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<ScreenTouch>();
		cameraCNTRL cntrl = cam.AddComponent<cameraCNTRL>();
		cntrl.flyLookTarget = Make("flyLookTarget", Vector3.zero).transform;
		cntrl.models = models;
		cntrl.posses = posses;
		cntrl.modelLook = modelLook;
		cntrl.objective = objective;
		cntrl.bomber = plane.transform;
		// The first child of the hips is LookTarget, because Model creates it before the head and
		// the limbs, so player is model 0's LookTarget.
		cntrl.player = models[0].GetComponent<ToRagdoll>().rdollTarget.transform.GetChild(0);
		cntrl.smoothLook = cntrl.smoothMain = cntrl.smoothMainLook = 3;
		cntrl.smoothFollow = 2;
		cntrl.flyLookSmooth = 1;
		cntrl.flySpeed = 5;
	}

	/// <summary>A zombie: animated root, targets for the camera, and ragdoll bones on layer 8.</summary>
	static GameObject Model(int k, GameObject root, GameObject bridge, GameObject[] bloods, GameObject lowerPart, GPGDemo gpg, Bomber bomber) {
		root.AddComponent<Animator>();
		GameObject rotateTarget = Make("RotateTarget", Vector3.up, root);
		rotateTarget.tag = "RotateTarget";
		Make("CamTarget", new Vector3(0, 0.5f, 4), rotateTarget).tag = "CamTarget";
		GameObject hips = Bone("hips", Vector3.up, 0.3f, root);
		Make("LookTarget", Vector3.up * 0.2f, hips).tag = "LookTarget";
		Bone("head", Vector3.up * 0.6f, 0.2f, hips);
		// In the order of SpewBlood.colliders: left leg, right leg, left hand, right hand.
		Vector3[] limbs = { new(-0.15f, -0.45f, 0), new(-0.15f, -0.85f, 0), new(0.15f, -0.45f, 0), new(0.15f, -0.85f, 0),
			new(-0.45f, 0.2f, 0), new(-0.7f, 0.2f, 0), new(0.45f, 0.2f, 0), new(0.7f, 0.2f, 0) };

		ToRagdoll rag = root.AddComponent<ToRagdoll>();
		rag.rdollTarget = hips;
		rag.bridge = bridge;
		rag.force = 6;
		rag.dragi = 2;
		rag.angular = 1;
		rag.pushes = Clips("push");
		rag.zombieSounds = Clips("growl" + k);
		rag.zombieHurts = Clips("hurt");
		rag.ripVoices = Clips("rip");
		root.AddComponent<ThrowRagdoll>().target = new[] { hips.GetComponent<Rigidbody>() };

		hips.AddComponent<AudioSource>();
		SpewBlood spew = hips.AddComponent<SpewBlood>();
		// Eight bones, two per limb, in the order of limbs; Mutilator's limbColliders {4, 6, 0, 2}
		// pick the first of each pair, so the left hand is colliders[4], at (-0.45, 0.2, 0) from
		// the hips.
		spew.colliders = limbs.Select((at, i) => Bone("limb" + i, at, 0.12f, hips).GetComponent<SphereCollider>()).ToArray();
		spew.bloods = bloods;
		spew.veloTreshold = 3;
		spew.forceMax = 20;
		spew.hitClips = Clips("hit");
		spew.horns = Clips("horn");
		spew.policeSiren = Clips("siren")[0];
		Mesh body = new Mesh { name = "body" };
		// origMesh and swapMesh start as two renderers on one shared Mesh; Mutilator later
		// replaces only swapMesh's mesh.
		spew.origMesh = Skin(root, body);
		spew.swapMesh = Skin(root, body);
		spew.upperhalfMesh = Skin(root, new Mesh { name = "upper half" });
		spew.lowerPart = lowerPart;
		spew.gpg = gpg;
		spew.bomber = bomber;
		spew.bonusText = Make("bonusText", Vector3.up * 3, root);
		spew.bonusText.SetActive(false);
		return root;
	}

	/// <summary>
	/// local is an offset added to the parent's world position and is not turned by the parent's
	/// rotation; with no parent it is a world position. A child at (0, 1, 0) under a parent at (2,
	/// 0, 0) lands at (2, 1, 0).
	/// </summary>
	static GameObject Make(string name, Vector3 local, GameObject parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			local += parent.transform.position;
		}
		go.transform.position = local;
		return go;
	}

	static GameObject Bone(string name, Vector3 local, float radius, GameObject parent) {
		GameObject bone = Make(name, local, parent);
		bone.layer = 8;
		bone.AddComponent<Rigidbody>().mass = 20;
		bone.AddComponent<SphereCollider>().radius = radius;
		return bone;
	}

	/// <summary>A prefab: a root holding a chain of bodies so many deep.</summary>
	static GameObject Chain(string name, int depth) {
		// Only the links get bodies, not the root; with depth 4 the links stack at 0.3, 0.6, 0.9
		// and 1.2 above the root, each parented to the one before.
		GameObject root = Make(name, below), link = root;
		for (int i = 0; i < depth; i++) {
			link = Make(name + i, Vector3.up * 0.3f, link);
			link.AddComponent<Rigidbody>();
		}
		return root;
	}

	static AudioClip[] Clips(string name) => new[] { new AudioClip { name = name } };

	static SkinnedMeshRenderer Skin(GameObject root, Mesh mesh) {
		SkinnedMeshRenderer skin = root.AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = mesh;
		return skin;
	}
}
