/*
 * Melee shot that spawns a slash effect mesh and pushes its owner forward once along its heading.
 * Each frame it also keeps the owner's view point one unit ahead of it.
 */
using UnityEngine;

public class slash : commonShot {
	
	private GameObject slashPrefab;
	private bool fst = false;
	// Use this for initialization
	void Start () {
		this.slashPrefab = (GameObject)Resources.Load ("Slash09_Mesh");
		StartCoroutine (WaitAndOver());
		 Instantiate(slashPrefab, 
		             transform.position, 
		             Quaternion.AngleAxis(90, Vector3.right));
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!fst && parent != null) {
			fst = true;
			// The fst flag limits this push to the first frame on which parent is set.
			parent.acc += ClassTool.AddArrow(parent.transform.eulerAngles.z,100);
		}
		if (parent != null) {
			parent.SetViewPoint( parent.transform.position + ClassTool.AddArrow3d (parent.transform.eulerAngles.z, 1));
		}

	}
}
