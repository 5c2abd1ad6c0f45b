/*
 * Hides the object and its direct children at start. Once no menu is open, it shows them after
 * startTime seconds and deactivates the object time seconds later.
 */
using UnityEngine;
using System.Collections;

public class TimeLost : MonoBehaviour {
	//	出現時間
	public float startTime = 0.0f;
	private main m;
	public float time=3.1f;
	// Use this for initialization
	void Awake()
	{
		m =GameObject.Find("main").GetComponent<main>();
	}
	void Start () {
		renderer.enabled=false;
		// Only direct children are hidden, and each is expected to have a renderer.
		for(int i=0;i<this.transform.childCount;i++)
		{
			Transform child = this.transform.GetChild(i);
			child.gameObject.renderer.enabled=false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The root's renderer turns on only after the first wait, so this runs every frame until
		// then.
		if(m.isMenu() || renderer.enabled)
			return;
		StartCoroutine(WaitAndOver());
	}
	IEnumerator WaitAndOver()
	{
		yield return new WaitForSeconds(startTime);
		renderer.enabled=true;

		for(int i=0;i<this.transform.childCount;i++)
		{
			Transform child = this.transform.GetChild(i);
			child.gameObject.renderer.enabled=true;
		}
		yield return new WaitForSeconds(time);
		this.gameObject.SetActive(false);
	}
}
