/*
 * Pickup items that pulse their alpha in a looping tween and act when a collider tagged plBall
 * touches them. The item field picks the effect: a coin adds 100 to the reward counter, and a
 * repair kit restores 200 to the touching ball. Each shows a floating message turned to the main
 * ball's z angle and then removes itself. The main object is looked up in Awake so it exists for
 * that rotation.
 */
using UnityEngine;
using System.Collections;

public class coin : MonoBehaviour {
    private main m;
    public Item item;
    // Use this for initialization
    private float r;
    
	void Start () {
        iTween.ColorTo(gameObject,iTween.Hash("a", 0.7f,"time",2f,"easetype",iTween.EaseType.easeOutBounce,"looptype",iTween.LoopType.loop));
        
    }
    
    private void Awake() {
        this.m = GameObject.Find("main").GetComponent<main>();
    }
	// Update is called once per frame
	void Update () {
        // r advances 4 radians per second and wraps at pi, so it cycles about every 0.79 seconds.
        r += 4f * Time.deltaTime;
        if(r>Mathf.PI){
            r=0f;
        }
	}
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag== "plBall")
        {
            switch (this.item)
            {
                case Item.Coin://コイン
                    GameObject tmp = (GameObject)Instantiate(Resources.Load<GameObject>("coinMsg"), transform.position,Quaternion.AngleAxis(m.mainBall.transform.eulerAngles.z,Vector3.forward));
                    Destroy(tmp, 4f);
                    SoundManager.Instance.PlaySE(4);
                    GlobalParam.GetInstance().getGold+=100;
                    Destroy(gameObject);
                    break;
                case Item.Repair://修理キット
                    tmp = (GameObject)Instantiate(Resources.Load<GameObject>("repairMsg"), transform.position,Quaternion.AngleAxis(m.mainBall.transform.eulerAngles.z,Vector3.forward));
                    Destroy(tmp, 4f);
                    SoundManager.Instance.PlaySE(29);
                    ball b = collision.gameObject.GetComponent<ball>();
                    b.Repair(200);
                    Destroy(gameObject);
                    break;
            }
        }
    }    
	IEnumerator WaitAndOver()
	{
		yield return new WaitForSeconds(3f);
        Destroy(gameObject);
	}
}
