/*
 * Shot that gets one push at start and keeps the parent's view on itself.
 */
using UnityEngine;

public class Shot : commonShot {
	void Start()
	{
		this.rigidbody2D.AddForce(acc);
		StartCoroutine(WaitAndOver());
		base.Start();

	}
	void Update()
	{
		//	視点座標の設定
		if(parent!=null)
		{
			parent.SetViewPoint(this.transform.position);
		}
	}
}
