using UnityEngine;

public class OptionData : MonoBehaviour {
	/// <summary>
	/// Data-only component; fields are set in the inspector and read by other scripts.
	/// </summary>
	public string name;
	public string info;
	public int useAp;
	public int setAp;
	public OptionAction Action;
	public bool button;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
