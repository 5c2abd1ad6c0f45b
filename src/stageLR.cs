using UnityEngine;

/// <summary>
/// Holds per-stage settings only and has no behaviour of its own.
/// </summary>
public class stageLR : MonoBehaviour {
	public int bgm;
	public bool wingman;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
