/*
 * Homing missile. Start applies the launch force acc, FixedUpdate pushes it forward by speed and
 * turns it by rot, and Update recomputes rot toward the parent's lock-on target, or sets it to
 * zero when there is none.
 */
using UnityEngine;

public class Missile : commonShot {
	private float rot;
	public GameObject smookPrefab;
	int count;

	// Use this for initialization
	protected new void Start () {
		rigidbody2D.AddForce(acc);
		StartCoroutine (WaitAndOver());
		base.Start();
	}

	void FixedUpdate()
	{		
		rigidbody2D.AddForce(ClassTool.AddArrow(transform.eulerAngles.z,speed));
		rigidbody2D.AddTorque(rot);
		// Smoke spawns on every second physics step, and each puff is destroyed after 3 seconds.
		if(smookPrefab != null && count%2 == 0)
		{
			GameObject smook = (GameObject)Instantiate(smookPrefab,transform.position,Quaternion.AngleAxis(90,Vector3.right));
			Destroy(smook.gameObject,3f);
		}
		count ++;
	}

	// Update is called once per frame
	void Update () {
		if(parent!=null)
		parent.SetViewPoint(transform.position);
		if(parent != null && parent.lockonBall != null)
		{
			// The turn from ClassTool.Homing is scaled by 80 and by frame time.
			rot = ClassTool.Homing(parent.lockonBall.transform,transform,18)*80*Time.deltaTime;
		}else
		{
			rot = 0;
		}
	}
}
