using UnityEngine;

public class score : MonoBehaviour {
	private main m;
	public int scoreText;
	// Use this for initialization
	void Awake () {
		if (GameObject.Find ("main") != null) {
			m = GameObject.Find ("main").GetComponent<main> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnGUI(){
		// The scene must contain an object named Score. It is looked up on every OnGUI call.
		TextMesh tm = (TextMesh)GameObject.Find("Score" ).GetComponent("TextMesh");
		
		// With no "main" object, m stays null and the text is never written.
		if(m != null ){
			if(m.isMenu()){
				tm.text = "Stage:" + m.stagenumber;
			}else{
				tm.text = scoreText.ToString();
			}
		}
	}
}
