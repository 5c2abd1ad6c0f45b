/*
 * Floating damage number. Awake starts a 0.9-second bouncing squash of the y scale to 0, and its
 * oncomplete callback CompleteHandler destroys the object. SetDamage moves it to z -10, writes the
 * value and picks a random red tint.
 */
using UnityEngine;

public class damegeView : MonoBehaviour {
    // Use this for initialization
    public damegeView () {
        
    }
	
    void Awake () {
        iTween.ScaleTo(this.gameObject,iTween.Hash("oncomplete","CompleteHandler","oncompleteparams","Complete","y",0,"time",0.9f,"easetype",iTween.EaseType.easeInOutBounce));
        
    }
    public void SetDamage(int d){
        transform.position=new Vector3(transform.position.x,transform.position.y,-10f);
        TextMesh tm=gameObject.GetComponent<TextMesh>();
        tm.text=d.ToString();
        tm.color = new Color(Random.Range(0.4f,1f),0.1f,0.2f);
    }
    private void CompleteHandler(string message)
    {
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update () {
        
    }
    
}
