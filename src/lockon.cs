/*
 * Draws a lock-on marker that grows in from zero scale, sits on lockonBall, and rotates to face
 * parent.
 */
using UnityEngine;

public class lockon : MonoBehaviour {

    public ball lockonBall=null;
    public ball parent=null;
    float scale;

void Start()
{
    iTween.ScaleTo(gameObject, iTween.Hash("x", 0,"time",1.5f,"easetype", iTween.EaseType.easeInBack, "looptype", iTween.LoopType.loop));
    scale = 0;
}

// Update実行単位
void Update()
{

    // At a rate of 2.0 per second, scale passes 1 after 0.5 s, and the manual growth then stops.
    scale+=Time.deltaTime*2.0f;
    if(scale <= 1.0f)
    {
    transform.localScale = new Vector3(scale,scale,1.0f);
    }

    if(lockonBall != null)
    {
        transform.position = lockonBall.transform.position;
    }

    if(parent != null)
    {
        Vector3 v = (parent.transform.position - transform.position);
        v.Normalize();
        v *= 2.0f;
        // The result of GetArrow is multiplied by Rad2Deg, so it is treated as radians. The
        // doubling of v does not change its direction.
        transform.eulerAngles = new Vector3(0, 0, ClassTool.GetArrow(new Vector2(v.x, v.y), Vector2.zero)*Mathf.Rad2Deg);
    }


}
}
