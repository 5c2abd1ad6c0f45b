using UnityEngine;

public class MessageIn : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Grows the object's y scale to 1 with a bouncing ease over 0.6 s.
		iTween.ScaleTo(gameObject,iTween.Hash("y",1,"time",0.6f,"easetype",iTween.EaseType.easeInOutBounce));
	}
	
	// Update is called once per frame
	void Update () {
	}
}
