/*
 * Shows a timed hint once the menu closes. Awake hides this object's renderer and the MessageBack
 * backdrop, Update shows both on every frame the menu is closed and starts WaitAndOver once, and
 * the coroutine changes the InfoText lines before deactivating that object.
 */
using UnityEngine;
using System.Collections;

public class InfoMessage : MonoBehaviour {
	public int no;
	private GameObject infoText;
	private bool started;
	private main m;
	
	void Awake()
	{
		m = GameObject.Find("main").GetComponent<main>();
		infoText = GameObject.Find("MessageBack");
		renderer.enabled = false;
		infoText.renderer.enabled = false;
	}
	
	void Start () {
	}
	
	void Update () {
		if(m.isMenu()==false && started==false)
		{
			// The timed hints start only once, the first frame the menu is closed.
			started = true;
			StartCoroutine (WaitAndOver());
		}
		if(m.isMenu()) return;
		renderer.enabled = true;
		// MessageBack is looked up again on every frame, so the backdrop is still shown if that
		// object appears after Awake.
		infoText = GameObject.Find("MessageBack");
		if(infoText!=null)
		{
			infoText.renderer.enabled = true;
		}
	}

    IEnumerator WaitAndOver()
    {
       GameObject text = GameObject.Find("InfoText");
        TextMesh tm = (TextMesh)text.GetComponent("TextMesh");   
       
       yield return new WaitForSeconds (3.1f);
		switch(no)
		{
		case 0:
			tm.text = "敵生首を壁に叩きつけて倒しましょう！";
			yield return new WaitForSeconds (5.1f);
			tm.text = "敵とはブツかってもダメージはありません";
			break;
		case 1:
			tm.text = "自分が光っている時に指を放すと技を出します";
			yield return new WaitForSeconds (5.1f);
			tm.text = "";
			break;
		}
		// For no 0 or 1 the hint stays up about 14.3 s in all (3.1 + 5.1 + 6.1) before InfoText is
		// deactivated.
		yield return new WaitForSeconds (6.1f);
		text.SetActive (false);
    }
}
