/*
 * Blocks respond to hits through SetAcc, choosing their effect by the GameObject's name. The named
 * hazard blocks explode, show a loss message and cost score, while block8 breaks open into a kaku
 * shot. Prefabs load in Start and the main reference in Awake, so both must have run before a hit
 * arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class block : MonoBehaviour {

    private GameObject explodePrefab;
    private commonShot kakuPrefab;
    private main m;
    private static Dictionary<string, int> bd = new Dictionary<string,int>(){
    };
    
    // Use this for initialization
    void Start () {
        explodePrefab =Resources.Load<GameObject>("fx_fire_ball_b");
        kakuPrefab =Resources.Load<commonShot>("kaku");

    }
    private void Awake() {
        this.m = GameObject.Find("main").GetComponent<main>();
    }
	// Update is called once per frame
	void Update () {
	}
    void SetAcc(DamegeInfo d)
    {
        Debug.Log("hit $gameObject $(collision.gameObject.name)");
        
        // Names not listed here fall through with no effect, and the block stays in place.
        switch (name)
        {
            case "block0":
            case "block6":
            case "block7":
            case "block15":
                GameObject tmp = (GameObject)Instantiate(this.explodePrefab, transform.position,Quaternion.AngleAxis(90f,Vector3.right));
                Destroy(tmp, 10f);
                tmp = (GameObject)Instantiate(Resources.Load<GameObject>("lossMsg"), transform.position,Quaternion.AngleAxis(this.m.mainBall.transform.eulerAngles.z,Vector3.forward));
                Destroy(tmp, 4f);
                Destroy(gameObject);
                
                // The penalty is floored at zero: a score of 6 becomes -4 and is then reset to 0.
                GlobalParam.GetInstance().score-=10;
                if (GlobalParam.GetInstance().score<0)
                {
                    GlobalParam.GetInstance().score = 0;
                }
                break;
            case "block8":
                // The spawned shot starts unrotated at the block's position with type 0.
                commonShot b = (commonShot)Instantiate(kakuPrefab, transform.position, Quaternion.identity);
                b.type=0;
                b.FallTime(0f);
                Destroy(b,10f);
                Destroy(gameObject);
                break;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
    }
    
}
