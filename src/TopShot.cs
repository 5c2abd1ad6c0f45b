using UnityEngine;

public class TopShot : commonShot {

	void Start()
	{
		this.rigidbody2D.AddForce(acc);
		StartCoroutine(WaitAndOver());
	}
	// Update is called once per frame
	void Update () {
		// The view point is 1 unit ahead of the parent along its z angle; parent must be set.
		parent.SetViewPoint(parent.transform.position+ClassTool.AddArrow3d(parent.transform.eulerAngles.z,1));

	}
}
