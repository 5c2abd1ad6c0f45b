using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class fullscreen : MonoBehaviour {
    // Use this for initialization
	private void Start () {
	
	}
    private void Awake () {
        
    }
    // Update is called once per frame
    private void Update () {
    
    }
}
