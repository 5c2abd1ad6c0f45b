/*
 * Shows a marker 0.7 seconds after it spawns, fades it to transparent over 1.7 seconds, and then
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class laderPoint : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(WaitAndOver());
        // Hiding it here keeps the marker invisible for the whole wait.
        renderer.enabled = false;
    }


    public IEnumerator WaitAndOver()
    {

        yield return new WaitForSeconds(0.7f);

        renderer.enabled = true;
        // When this fade finishes, iTween calls CompleteHandler by name, and that handler destroys
        // the object.
        iTween.ColorTo(gameObject, iTween.Hash(
               "oncomplete", "CompleteHandler",
               "oncompleteparams", "Complete",
               "a", 0,
               "time", 1.7f,
               "easetype", iTween.EaseType.easeInOutBounce));


    }

    void CompleteHandler(string message)
    {
        Destroy(gameObject);
    }

    // Update実行単位
    void Update()
    {
    }
}
