using UnityEngine;

public class stageUpDwon : MonoBehaviour {
	private float c ;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Adding cos steps makes a sine-shaped bob. A cycle takes about 628 frames.
		transform.position = new Vector3(transform.position.x,transform.position.y + 0.005f * Mathf.Cos(c),transform.position.z);
		c += 0.01f;
	}
}
