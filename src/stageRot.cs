using UnityEngine;

public class stageRot : MonoBehaviour {

	// Use this for initialization
	void Start () {
		iTween.ScaleTo(gameObject,iTween.Hash("y",0,"time",1.1f,"easetype",iTween.EaseType.easeInBack,"looptype",iTween.LoopType.loop));
	}

	// Update is called once per frame
	void Update () {
		// Adds 100 degrees per frame, so the spin speed follows the frame rate.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z+100f);
	}
}
