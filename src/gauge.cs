/*
 * A charge gauge whose bar y scale loops toward 1 each second. Once the left mouse button is up,
 * Update passes the bullet and the scale plus one (0.5 gives 1.5) to the ball's CallPowerAction
 * and destroys itself. SetAction must run before the first Update.
 */
using UnityEngine;

public class gauge : MonoBehaviour {

    private SButton prButton;
    private delegate void delegateAction2(commonShot bullet,float time);
    private delegateAction2 action;
    private commonShot bullet;
    
    private GameObject bar;
    // Use this for initialization
	private void Awake () {
	    prButton=GameObject.Find("pr").GetComponent<SButton>();
        bar = GameObject.Find("bar");
        iTween.ScaleTo(bar,iTween.Hash("y",1,"time",1f,"easetype",iTween.EaseType.easeInOutBounce,"looptype",iTween.LoopType.loop));
	}
    public void SetAction(ball a,commonShot b){
        bullet = b;
        action = a.CallPowerAction;
    }
    // Update is called once per frame
	private void Update () {
        if(!Input.GetMouseButton(0))
        {
            float count = bar.transform.localScale.y+1f;
            action(bullet,count);
            Destroy(gameObject);
        }
	}
}
