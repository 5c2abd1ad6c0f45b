using UnityEngine;

public class yubi : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Both tweens loop, restarting from the start values each cycle. The x scale tweens to
		// -0.55, which mirrors the sprite.
		iTween.ScaleTo(gameObject,iTween.Hash("x",-0.55f,"looptype",iTween.LoopType.loop));
		iTween.ColorTo(gameObject,iTween.Hash("a",0.7f ,"time",2,"easetype",iTween.EaseType.easeOutBounce,"looptype",iTween.LoopType.loop));

	}

	// Update is called once per frame
	void Update () {

	}
}
