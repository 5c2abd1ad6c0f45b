/*
 * Runs an endless chain of two iTween animations on this object. A looping fade toward alpha 0.7
 * calls CompleteHandler2 when it completes, which rotates z back to 0 and then calls
 * CompleteHandler again.
 */
using UnityEngine;

public class kubi : MonoBehaviour {
    private void Start() {
        // The empty string only fills the parameter slot. The handler never reads its argument.
        CompleteHandler(string.Empty);
    }
    private void CompleteHandler(string message)
    {
        // iTween finds the oncomplete targets by name at runtime, so renaming either handler
        // silently breaks the chain.
        iTween.ColorTo(gameObject, iTween.Hash(
             "oncomplete", "CompleteHandler2",
             "oncompleteparams", "Complete",
             "a", 0.7f,
             "time", 2.0f,
             "easetype", iTween.EaseType.easeOutBounce,
             "looptype", iTween.LoopType.loop));

    }

    private void CompleteHandler2(string message)
    {
        iTween.RotateTo(gameObject, iTween.Hash(
             "oncomplete", "CompleteHandler",
             "oncompleteparams", "Complete",
             "z", 0,
             "time", 2.0f,
             "easetype", iTween.EaseType.easeOutBounce));

    }

    private void Update()
    {
    }
}
