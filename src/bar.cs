using UnityEngine;
using System.Collections;

/// <summary>
/// Slides off to the right and destroys itself after 2.1 s, then clears main's isStarted flag.
/// </summary>
public class bar : MonoBehaviour {
    private main m;
    // Use this for initialization
	private void Awake () {
        StartCoroutine(WaitAndOver());
        this.m = GameObject.Find("main").GetComponent<main>();
	}
	
	// Update is called once per frame
	private void Update () {
        // Called every frame; iTween drops a MoveTo equal to the running one, so the slide runs once.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", 10, "time", 2.1f, "easetype", iTween.EaseType.easeInBack));
	}
    IEnumerator WaitAndOver()
    {
        print("DoSomething Loop");
        // Keep this wait equal to the iTween time in Update so the object is destroyed as the
        // slide ends.
        yield return new WaitForSeconds(2.1f);//ここの数値を変更
        print("DoSomething 2");
        Destroy(gameObject);
        this.m.isStarted = false;

    }
}
