/*
 * Collapses a laser shot to zero thickness and destroys it when the tween ends. While the laser
 * exists, it keeps updating its parent's view point from the parent's position and z angle.
 */
using UnityEngine;

public class laser : commonShot
{
    public int anm=0;
    void Awake()
    {
        // anm is read in Awake, so only the serialized or prefab value decides this. Setting it
        // after Instantiate is too late. With 0, y shrinks over 0.6 s; any other value shrinks x
        // over 0.2 s.
        if (anm == 0)
        {
            iTween.ScaleTo(gameObject, iTween.Hash(
                   "oncomplete", "CompleteHandler",
                   "oncompleteparams", "Complete",
                   "y", 0,
                   "time", 0.6f,
                   "easetype", iTween.EaseType.easeInOutBounce));
        }
        else
        {
            iTween.ScaleTo(gameObject, iTween.Hash(
                   "oncomplete", "CompleteHandler",
                   "oncompleteparams", "Complete",
                   "x", 0,
                   "time", 0.2f,
                   "easetype", iTween.EaseType.easeInOutBounce));
        }
    }

    // Update実行単位
    void Update()
    {
        if (parent != null)
        {
            // The target is the parent's position plus a ClassTool.AddArrow3d offset built from
            // the parent's z angle and 1.0.
            parent.SetViewPoint(parent.transform.position+ ClassTool.AddArrow3d(parent.transform.eulerAngles.z,1.0f));
        }


    }

    void CompleteHandler(string message)
    {
        Destroy(gameObject);
    }
}
