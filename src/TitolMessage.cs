using UnityEngine;

public class TitolMessage : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The message grows to full y scale in 0.6s. When that finishes, CompleteHandler starts a
		// shake.
		iTween.ScaleTo(this.gameObject,
		               iTween.Hash(
			"oncomplete","CompleteHandler",
			"oncompleteparams","Complete",
			"y", 1,"time",0.6f,"easetype",iTween.EaseType.easeInOutBounce));
	}
	/// <summary>
	/// iTween calls this by name; the message argument is not used.
	/// </summary>
	void CompleteHandler(string message)
	{
		// A small sideways shake that loops forever.
		iTween.ShakePosition(this.gameObject,
		                     iTween.Hash("x",-0.05,"looptype",iTween.LoopType.loop));
	}
	// Update is called once per frame
	void Update () {
	
	}
}
