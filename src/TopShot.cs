using UnityEngine;

public class TopShot : commonShot {

	void Start()
	{
		this.rigidbody2D.AddForce(acc);
		StartCoroutine(WaitAndOver());
	}
	// Update is called once per frame
	void Update () {
		// The view point is the parent's position plus AddArrow3d of its z angle; parent must be
		// set.
		parent.SetViewPoint(parent.transform.position+ClassTool.AddArrow3d(parent.transform.eulerAngles.z));

	}
}
