using UnityEngine;

/// <summary>
/// Plain shot that is pushed once at start and reports its position to parent.
/// </summary>
public class hakugeki : commonShot {
    // Use this for initialization
    void Start () {
        rigidbody2D.AddForce(acc);
        // Base Start runs after the push is applied.
        base.Start();
    }
    
    // Update is called once per frame
    void Update () {
        if(parent!=null){
            parent.SetViewPoint(transform.position);
        }
    }
}
