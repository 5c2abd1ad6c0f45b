using UnityEngine;

/// <summary>
/// Slides to x 0 while the sikou object's height pulses in a loop.
/// </summary>
public class enemyTrun : MonoBehaviour {
    GameObject info;
    // Use this for initialization
	private void Awake () {
	    iTween.MoveTo(gameObject,iTween.Hash("x",0,"time",1.1f,"easetype",iTween.EaseType.easeInBack));
        // Needs an object named sikou in the scene or ScaleTo gets null.
        info  =GameObject.Find("sikou");
        iTween.ScaleTo(info,iTween.Hash("y",0,"time",1.1f,"easetype",iTween.EaseType.easeInBack,"looptype",iTween.LoopType.loop));
	}
    // Update is called once per frame
    void Update () {
    
    }
}
