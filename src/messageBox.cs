/*
 * Shows a text box whose text goes into every child TextMesh. The text is either set once through
 * Message or EnMessage, or paged through MessageList or EnMessageList with an optional prefab per
 * page. Only the setter matching the system language, Japanese or other, takes effect, and setting
 * text raises ViewFlag and ClassTool.MessageFlag. Update hides the box while the main scene's menu
 * is open; otherwise, unless Mode is set, a press then release calls NextMessage, which shows the
 * next page or deactivates the box and clears both flags.
 */
using UnityEngine;

/// <summary>
/// メッセージボックス
/// </summary>
public class messageBox : MonoBehaviour 
{
	public bool ViewFlag;
	public bool Mode;//trueならメッセージをスキップしない
	public string Message {
			// 引数 value で値の割り当て処理
			set {
			if(Application.systemLanguage!=SystemLanguage.Japanese) return;
			push=false;
			ViewFlag =true;
			ClassTool.MessageFlag=true;
			for(int i = 0; i < transform.childCount; i ++){
				Transform tform = transform.GetChild(i);
				TextMesh tm =tform.gameObject.GetComponent<TextMesh>();
				
				tm.text = value;
			}
		}
		
	}
	
	public string[] MessageList;
	public string[] ObjList;
	public int[] XList;
	public int[] YList;
	public string[] EnMessageList;
	public string EnMessage {
			// 引数 value で値の割り当て処理
			set {
			if(Application.systemLanguage==SystemLanguage.Japanese) return;
			push=false;
			ViewFlag =true;
			ClassTool.MessageFlag=true;
			for(int i = 0; i < transform.childCount; i ++){
				Transform tform = transform.GetChild(i);
				TextMesh tm =tform.gameObject.GetComponent<TextMesh>();
				
				tm.text = value;
			}
		}
		
	}
	GameObject oldObj=null; 
	main m;
	
	/// <summary>
	/// Set while the mouse or joystick button is held; the page turns on the first frame after
	/// release.
	/// </summary>
	private bool push=false;
	void Awake(){
		GameObject obj = GameObject.Find("main");
		if(obj!=null){
			m = obj.GetComponent<main>();
		}
	}
	void Start () {
		GetComponent<Renderer>().enabled=false;
		for(int i = 0; i < transform.childCount; i ++){
			Transform tform = transform.GetChild(i);
			tform.gameObject.GetComponent<Renderer>().enabled=false;
		}
		if(Application.systemLanguage==SystemLanguage.Japanese){
			if(MessageList!=null&&MessageList.Length>0){
				Message = MessageList[0];
			}
		}else{
			if(EnMessageList!=null&&EnMessageList.Length>0){
				EnMessage = EnMessageList[0];
			}
		}
		// ObjList must be non-null here, and XList and YList need at least as many entries as
		// there are pages.
		if(ObjList.Length>0){
			SetObj(ObjList[0],XList[0],YList[0]);
		}
	}
	
	int count=0;
	void Update () {
		if(m!=null&&m.isMenu()){
			//非表示
			GetComponent<Renderer>().enabled=false;
			for(int i = 0; i < transform.childCount; i ++){
				Transform tform = transform.GetChild(i);
				tform.gameObject.GetComponent<Renderer>().enabled=false;
			}
			ClassTool.MessageFlag =false;
			return;
		}
		GetComponent<Renderer>().enabled=true;
		for(int i = 0; i < transform.childCount; i ++){
			Transform tform = transform.GetChild(i);
			tform.gameObject.GetComponent<Renderer>().enabled =true;
		}
		if(Mode)return;
		if(Input.GetMouseButton(0)||Input.GetKeyDown(KeyCode.JoystickButton1)){
			push=true;
		}else if(push){
			NextMessage(); 
		}
		
	}
	
	public void NextMessage(){
		ClassTool.Se(26);
		count ++;
		//前のオブジェクト削除
		if(oldObj!=null){
			Destroy(oldObj);
		}
		
		if(MessageList!=null&&MessageList.Length>count ){
			push=false;
			// Falls back to the Japanese page when the English list has no entry at count.
			if(Application.systemLanguage==SystemLanguage.Japanese||EnMessageList.Length<=count){
				Message = MessageList[count];
			}else{
				EnMessage = EnMessageList[count];
			}
			//新規オブジェクト作成
			if(ObjList.Length>0){
			SetObj(ObjList[count],XList[count],YList[count]);
			}
		}else{//メッセージボックスの非表示	
			this.gameObject.SetActive(false);
			ViewFlag=false;
			ClassTool.MessageFlag =false;
		}
	}
	//Instantuateで生成
	private void SetObj(string obj,int x,int y){
		if(obj==string.Empty){ return;}
			// x and y are in an 853x480 reference layout scaled to the screen and placed 10 units
			// from the camera; e.g. x 426 on a 1706-pixel-wide screen gives 852. An empty name
			// creates nothing and leaves oldObj unchanged.
			Vector3 sc = Camera.main.ScreenToWorldPoint(new Vector3(x*Screen.width/853,y*Screen.height/480,10));
			oldObj=(GameObject)Instantiate(Resources.Load<GameObject >(obj),sc,Quaternion.identity);
	}
}
