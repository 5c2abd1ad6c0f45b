/*
 * A cluster shot that spends its first 31 physics steps without spawning and from then on releases
 * one sub-shot every FixedUpdate. Each sub-shot gets a random heading, a speed of 8 to 16 and the
 * parent's type and rotation, and is removed after 6 seconds. Update keeps the parent's view point
 * on this shot.
 */
using UnityEngine;
public class claster : commonShot {
    public commonShot clasterPrefab;
    private int count;
    // Use this for initialization
    void Start () {
        base.Start();
        rigidbody2D.AddForce(acc);    
    }
    void FixedUpdate () {
        if(count>30){
            
            commonShot tmp = (commonShot)Instantiate(
                    clasterPrefab,transform.position+ClassTool.AddArrow3d(transform.eulerAngles.z,0.1f),Quaternion.identity);
            tmp.acc = ClassTool.AddArrow(transform.eulerAngles.z+Random.Range(0,360),Random.Range(8,16));
            tmp.type = type;
            tmp.FallTime(Random.Range(0.1f,4f));
            tmp.transform.eulerAngles = transform.eulerAngles;
            
            Destroy(tmp.gameObject,6f);
        }
        count++;
    }
    void Update(){
        if(parent!=null){
            parent.SetViewPoint(transform.position);
        }
    }
}
