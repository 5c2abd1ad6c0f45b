/*
 * Spinning shot that pushes its parent along the parent's facing: a small push in Start, then a
 * push 100 times larger on the first Update that has a parent.
 */
using UnityEngine;

public class Ken : commonShot {
	private float r;
	private bool fst;
	// Use this for initialization
	protected new void Start () {
		r = 0;
		StartCoroutine (WaitAndOver());

		if(parent!=null)
		parent.acc += ClassTool.AddArrow(parent.transform.eulerAngles.z,1);
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
		if(fst ==false && parent!=null)
		{
			fst = true;
			parent.acc += ClassTool.AddArrow(parent.transform.eulerAngles.z,100);
		}
		if(parent!=null)
		parent.SetViewPoint(parent.transform.position+ClassTool.AddArrow3d(parent.transform.eulerAngles.z,1));
		transform.localEulerAngles = new Vector3(0,0,r);
		// Spins at 1000 degrees per second, whatever the frame rate.
		r+= Time.deltaTime*1000;
	}
}
