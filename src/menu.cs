/*
 * Runs the hangar scene, a horizontally scrolled strip of 14 craft sprites where the player picks
 * a main craft or, in wingman mode, a wingman, and trades design codes that unlock wingmen. Update
 * turns touch, mouse or axis input into Scroll, snaps it to the nearest slot, derives the selected
 * index stage from it, colours slots by unlock state and fills the two info TextMeshes. OnGUI then
 * draws the buttons for the current mode. IsWingman picks which unlock array and saved index
 * apply, and IsCode picks the screen. Choices are written to the GlobalParam singleton and saved
 * before any scene load.
 */
using UnityEngine;
using System;

/// <summary>
/// ハンガーシーン
/// </summary>
public class menu : MonoBehaviour {
	/// <summary>
	/// Previous and current frame state of Fire1, compared to detect the frame a press starts.
	/// </summary>
	public bool WasTouch ;
	public bool IsTouch ;
	public bool IsMove;
	public  bool IsWingman=false;
	/// <summary>
	/// Code-exchange screen: 0 normal, 1 choose give or take, 2 enter a received code, 3 show own
	/// code; any value above 0 moves the slots off screen and blanks the craft name.
	/// </summary>
	int IsCode=0;
	/// <summary>
	/// Last pointer x in pixels; AddScroll is the per-frame pointer delta while held, or the
	/// snapping and inertia speed after release; Scroll is the strip offset in pixels, 320 per
	/// slot.
	/// </summary>
	public float ScrollPoint;
	public float AddScroll;
	public float Scroll;
	/// <summary>
	/// Countdown timers in seconds, reduced in Update; OnGUI draws nothing while unlockAnm is
	/// positive, and selectAnm keeps the selected sprite easing back to scale 1.
	/// </summary>
	public float unlockAnm=0;
	public float selectAnm=0;
	private string gameSceneName = "main";
	GameObject sp;
	GameObject mainCamera;
	GameObject mystical;
	int stage;
	GameObject stageImage;
	//送信コード
	public Texture2D OkTexture;
	public Texture2D CodeTexture;
	public Texture2D StartTexture;
	public Texture2D WingmanTexture;
	public Texture2D UnlockTexture;
	public Texture2D BackTexture;
	public Texture2D OptionTexture;
	public Texture2D CopyTexture;
	public Texture2D PasteTexture;
	public Texture2D GiveTexture;
	public Texture2D TakeTexture;
	public Texture2D TwTexture;
	public GUIStyle gs;
	//文字入力
	private string text = string.Empty;
	SpriteRenderer[] sr;
	messageBox mbPrefab;
	messageBox reviewObj;
	private string[] message = new string[]{"Brake","Snap","Slowly","Destruction","Strike","X Laser","cccc","CCCC"};
	/// <summary>
	/// Slot spacing in scroll pixels; slot i is centred when Scroll equals i*space - bteen.
	/// </summary>
	private float space = 320f;
	private float bteen=0;
	TextMesh tm ;
	TextMesh tm2 ;
	private string pst = string.Empty;
	void Awake () {
		// One renderer per craft slot; its length of 14 also bounds Scroll and the random wingman
		// pick, so it has to match the unlock arrays and plBalls.
		sr = new SpriteRenderer[14];
		for ( int i = 0 ; i < sr.Length ; i ++ )
		{
			// Sprite fN goes onto scene object spriteN, so the scene needs sprite0 through
			// sprite13.
			Sprite obj = ClassTool.Load( "f" + i , "f" + i );
			sp = GameObject.Find("sprite"+i);
			sr[i] = sp.GetComponent<SpriteRenderer>();
			sr[i].sprite = obj;
		}
		// Saved data is loaded before cha is read, so the strip opens centred on the last chosen
		// craft.
		GlobalParam.GetInstance().Load();
		GlobalParam.GetInstance().stageSelectFlag = true;
 		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		stage = GlobalParam.GetInstance().cha;
		Scroll = stage*space - bteen;
		IsMove = false;
		if(SoundManager.Instance!=null){
			SoundManager.Instance. StopBGM();
			SoundManager.Instance.PlayBGM(2);
		}
		if(AdMobManager.instance!=null){
				AdMobManager.instance.show();
		}
		mbPrefab = Resources.Load<messageBox>("messageBox");
		mystical=GameObject.Find("mystical_02");
		tm = GameObject.Find("info").GetComponent<TextMesh>();
		tm2 = GameObject.Find ("info2").GetComponent<TextMesh>();
	}
	//慣性
	void FixedUpdate () {
		// Reduces the release speed by 2.8% per physics step, giving inertia once the pointer is
		// lifted; while held, Update overwrites it each frame.
		AddScroll*=0.972f;
	}
	void Update () {
		// The local space shadows the field with the same value; zoom 192 shifts the rounding so a
		// slot counts as selected once Scroll is within 192 below or 128 above its centre.
		float zoom=192;
		float space = 320;
		//スクロール
		WasTouch = IsTouch;
		IsTouch = Input.GetButton("Fire1");
		// On the first frame of a press the drag restarts from the current pointer, so no jump is
		// carried over from the last touch.
		if(IsTouch&&!WasTouch){
			this.ScrollPoint = Input.mousePosition.x;
			AddScroll = 0;
			IsMove = false;
		}
		if(IsTouch){
			this.AddScroll = Input.mousePosition.x - ScrollPoint;
			this.ScrollPoint = Input.mousePosition.x;
		}else if(AddScroll>-5&&AddScroll<5){
			AddScroll = -(((int)((Scroll+zoom)/space)*space)-Scroll)/33f;
		}
		// Axis input overrides the drag with a fixed speed of 15 opposite to the axis sign, so
		// pressing right raises Scroll toward higher slots.
		if(Input.GetAxisRaw("Horizontal" )<0){
			AddScroll =-15*Input.GetAxisRaw("Horizontal" );
		}
		if(Input.GetAxisRaw("Horizontal")>0){
			AddScroll =-15*Input.GetAxisRaw("Horizontal" );
		}
		if(AddScroll>5||AddScroll<-5){
			IsMove = true;
		}
		//スクロールの移動
		Scroll -= AddScroll*Time.deltaTime*50;
		if(Scroll<0)Scroll=0;
		if(Scroll>(sr.Length-1)*space)Scroll=(sr.Length-1)*space;
		
		//スロットの座標
		for(int i = 0; i < sr.Length; i ++){
			// Pixels convert to world units at 100 per unit, putting the selected slot near x 0;
			// in code screens y 100 moves the strip out of view.
			sr[i].transform.position = new Vector3((((-Scroll+space*i)/100)),IsCode>0?100:0,-0.5f);
			
 			// Unlocked slots are grey and locked ones half-transparent black, using wingUnlock in
 			// wingman mode and unlock otherwise; the selected slot is brightened further below.
 			if(IsWingman){
 				if(GlobalParam.GetInstance().wingUnlock[i]>=1){
 				  	sr[i].color =new Color(0.7f,0.7f,0.7f,1);
 				}else{
				 	sr[i].color = new Color(0,0,0,0.5f);
 				}
 			}else{
 				if(GlobalParam.GetInstance().unlock[i]>=1){
				 sr[i].color =new Color(0.7f,0.7f,0.7f,1);
 				}else{
				 	sr[i].color = new Color(0,0,0,0.5f);
				}
 			} 
		}
		//選択したスロットのチェック
		stage = (int)((Scroll+zoom)/space);
		int unlock;
		if(IsWingman){
			unlock = GlobalParam.GetInstance().wingUnlock[stage];
		}else{
			unlock = GlobalParam.GetInstance().unlock[stage];
		}

		if(unlock>=1){
			sr[stage].color =new Color(1,1,1,1);
		}
		// Stats come from the ball component of the player prefab with the same index.
		ball data = commonData.GetInstance().plBalls[stage].GetComponent<ball>();
		
		if(IsCode>0){
			tm.text=string.Empty;
		}else{
			tm.text=data.name;
		}
		//情報欄
		switch(IsCode){
		case 1 :
			tm2.text="友達に設計コードを教えて僚機をプレゼント！"+Environment.NewLine+"友達の持っている設計コードを入力すると僚機が使用可能になります";
			break;
		case 2 :
			tm.text="僚機を受取る";
			tm2.text="友達のくれた設計コードを入力すると僚機が使用可能になります";
			break;
		case 3 :
			tm.text="僚機を贈る"; 
			tm2.text="友達へ設計コードをおしえよう";
			break;
		default:
			tm2.text=string.Empty;
			if(!IsWingman){
				// Slot 0 shows an infinite count; other slots show their unlock value as the
				// count.
				if(stage==0){
					tm2.text+="残機:無限"+Environment.NewLine;
				}else{
					tm2.text+="残機:"+unlock+Environment.NewLine;
				}
			}
			tm2.text+=data.info+Environment.NewLine;
			tm2.text+="MAIN WEAPON:"+data.prBullet.name+Environment.NewLine;
			tm2.text+="SUB WEAPON:"+data.subBullet.name+Environment.NewLine;
			tm2.text+="AP:"+data.MaxAp+Environment.NewLine;
			tm2.text+="LIFE:"+data.maxLife+Environment.NewLine;
			tm2.text+="SPEED:"+data.speed+Environment.NewLine;
			tm2.text+="ARMOR:"+data.Armor+Environment.NewLine;
			// Cost is the sum of 10 raised to each of the three gatya values, e.g. 1, 2 and 3 give
			// 10+100+1000 = 1110.
			tm2.text+="開発費:"+(int)(Mathf.Pow (10,data.gatya[0])+Mathf.Pow (10,data.gatya[1])+Mathf.Pow (10,data.gatya[2]))+"億"+Environment.NewLine;
			break;
		}
		
		// After a decision scales the sprite to 2, this restarts a 0.5 s tween back to 1 every
		// frame until the timer runs out.
		if(selectAnm>0){
			iTween.ScaleTo(GameObject.Find("sprite"+stage), iTween.Hash("x", 1, "y", 1,  "time", 0.5f));
		}
		selectAnm-=Time.deltaTime;
		unlockAnm-=Time.deltaTime;
	}
	void OnGUI () {
		if(unlockAnm>0)return;
		// Local style for layout only; the text fields use the inspector style this.gs instead.
		GUIStyle gs = new GUIStyle();
		gs.alignment = TextAnchor.MiddleCenter;
		//ボタンイベント
		if(IsWingman){
			switch(IsCode){
			case 1 :
				//友達から受取る
				if(ClassTool.Button(Screen.width/4-50,Screen.height*3/4- 50,110, 110, TakeTexture,KeyCode.JoystickButton3)){
					IsCode=2;
				}
				//友達に渡す
				if(ClassTool.Button(Screen.width/4*3-50,Screen.height*3/4- 50,110, 110, GiveTexture,KeyCode.JoystickButton2)){
					IsCode=3;
				}
				break;
			case 2 :
				// Text comes from the paste button or the field; the field is not drawn while a
				// message box is showing.
				Rect code = new Rect(Screen.width /2-200,Screen.height /2 - 20,400,50);
				if(ClassTool.Button(Screen.width/4*3-50,Screen.height*3/4- 50,110, 110, PasteTexture,KeyCode.JoystickButton3)){
					text = ClassTool.ImportString();
					ClassTool.ButtonEffect(Screen.width/4*3,Screen.height*3/4);
				}
				if(reviewObj==null||!reviewObj.ViewFlag){
					text = GUI.TextField(code, text ,20,this.gs); // テキストフィールドの作成
				}
				//送信ボタン
				if(ClassTool.Button( Screen.width /2-50-55, Screen.height*3/4-50-55,210,210, OkTexture,KeyCode.JoystickButton1 )) {
					byte[] data = new byte[0];
					try{
					data = Convert.FromBase64String(text);
					}catch (Exception e){	
					}
					if(text==string.Empty){
					 	reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
						reviewObj.Message="設計コードを入力かペーストして下さい";
						reviewObj.EnMessage="PLEASE INPUT OR PASTE THE DESIGN CODE";
						break;
					}
					if(text =="0000"){
						GlobalParam.GetInstance().Load(true);
						GlobalParam.GetInstance().Save();
						reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
						reviewObj.Message="デバッグ";
						reviewObj.EnMessage="debug";
						break;
					}
					if(data.Length==6){
						// Layout matches what case 3 builds: id, year minus 2000, month, day,
						// check byte; the sixth byte is not read here.
						byte id =  data[0];
						byte year = data[1];
						byte month = data[2];
						byte day = data[3];
						byte checkCode=data[4];
						if(id==GlobalParam.GetInstance().id){
							reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
							reviewObj.Message="自分の設計コードは使用できません";
							reviewObj.EnMessage="YOU CAN NOT USE MY DESIGN CODE";
							break;
						} 
						// The check byte is the field sum modulo 67 plus 15, so it lies in 15..81;
						// e.g. a sum of 74 gives 74%67+15 = 22.
						if(((id+year+month+day)%67+15)!=checkCode){
							reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
							reviewObj.Message="設計コードが正しくありません";
							reviewObj.EnMessage="DESIGN CODE IS ERROR";
							break;
						}
						// A code stays valid until seven days after the date it carries.
						if(DateTime.Now>new DateTime(year+2000,month,day).AddDays(7)){
							reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
							reviewObj.Message="設計コードの有効期限が過ぎています";
							reviewObj.EnMessage="EXPIRATION DATE OF THE DESIGN CODE HAS PASSED";
							break;
						}
						bool flag=false;
						// giveId holds redeemed sender ids, with 0 marking an empty slot; the id
						// goes into the first empty slot, so the same sender is rejected next
						// time. If the array holds only other ids, nothing is recorded and the
						// code still passes.
						for(int i = 0 ; i< GlobalParam.GetInstance().giveId.Length;i++){
							int d = GlobalParam.GetInstance().giveId[i];
							if(d==0){
								GlobalParam.GetInstance().giveId[i]=id;
								break;
							}
							if(d==id){
								reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
								reviewObj.Message="既に使用済みの設計コードです";
								reviewObj.EnMessage="IT IS ALREADY USED IN THE DESIGN CODE";
								flag=true;
								break;
							}
						}
						if(flag)break;
						flag=true;
						// flag ends true only when every slot in wingUnlock is unlocked.
						for(int i = 0 ; i< sr.Length;i++){
							if(GlobalParam.GetInstance().wingUnlock[i]==0){
								flag=false;
								break;
							}
						}
						if(flag){
							reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
							reviewObj.Message="既に全ての僚機が使用可能です";
							reviewObj.EnMessage="ALL WINGMAN HAS BEEN UNLOCKED";
							break;
						}
						// Tries at most 200 random slots; the first locked one hit is unlocked and
						// saved. If no try hits a locked slot, nothing changes and no message is
						// shown.
						for(int i = 0 ; i <200 ; i ++){
							int rnd = UnityEngine.Random.Range(0,sr.Length);
							if(GlobalParam.GetInstance().wingUnlock[rnd]==0){
								reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
								ball  balldata= commonData.GetInstance().plBalls[rnd].GetComponent<ball>();
								reviewObj.Message="僚機["+balldata.name +"]が使用可能になりました";
								reviewObj.EnMessage="UNLOCK WINGMAN ["+balldata.name+"]";
								GlobalParam.GetInstance().wingUnlock[rnd] = 1;
								GlobalParam.GetInstance().Save();
								break;
							}
						}
					}else{
						reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
						reviewObj.Message="設計コードが正しくありません";
						reviewObj.EnMessage="DESIGN CODE IS ERROR";
					}
					
				}
				break;
			case 3 :
				Rect code2 = new Rect(Screen.width /2-200,Screen.height /2 - 20,400,50);
				string code2st=string.Empty;
				try{
					// Own code: id, year minus 2000, month, day, the same check byte that case 2
					// verifies, and a constant 15, encoded as 8 Base64 characters.
					byte useId =  (byte)GlobalParam.GetInstance().id;//自分のid
					byte year = (byte)(DateTime.Now.Year-2000);//年
					byte month = (byte)(DateTime.Now.Month);//月
					byte day = (byte)(DateTime.Now.Day);//日
					byte code2s =((byte)((GlobalParam.GetInstance().id+year+month+day)%67+15));//認証コード
					byte[] array = {useId,year,month,day,code2s,15};
					code2st = System.Convert.ToBase64String(array);
				} catch( Exception e ) {
				}
				if(reviewObj==null||!reviewObj.ViewFlag){
					// The return value is discarded, so the field only displays the code.
					GUI.TextField(code2, code2st ,20,this.gs); // テキストフィールドの作成
				}
				//送信ボタン
				if(ClassTool.Button( Screen.width /2-50, Screen.height*3/4-50,110, 110, CopyTexture,KeyCode.JoystickButton3 )) {
					reviewObj=(messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
					reviewObj.Message="設計コードをコピーしました" + Environment.NewLine + "メールなどに貼って友達に教えよう";
					reviewObj.EnMessage="I'VE COPIED THE DESIGN CODE" + Environment.NewLine + "TELL A FRIEND BY E-MAIL";
					ClassTool.ExportString(code2st);
					ClassTool.ButtonEffect(Screen.width /2,Screen.height*3/4);
		
				}
				break;
			case 0 :
				//設計コードへ
				if(ClassTool.Button(Screen.width/4-50,Screen.height*3/4- 50,110, 110, CodeTexture,KeyCode.JoystickButton2)){
					mystical.SetActive(false);
					IsCode=1;
					ClassTool.ButtonEffect(Screen.width/4,Screen.height*3/4);
				}
				// Options and confirm appear only when the selected wingman is unlocked.
				if(GlobalParam.GetInstance().wingUnlock[stage]>=1){//僚機の有無
					//options
					if(ClassTool.Button(Screen.width/4*3-50,Screen.height*3/4- 50,110, 110, OptionTexture,KeyCode.JoystickButton3)){
						GlobalParam.GetInstance().wingFlag=IsWingman;
						GlobalParam.GetInstance().wingman = stage;
						GlobalParam.GetInstance().Save();
						ClassTool.LoadLevel("OptionSelect");
						ClassTool.ButtonEffect(Screen.width/4*3,Screen.height*3/4);
					}
					//決定
					if( ClassTool.Button( Screen.width /2-50-55, Screen.height*3/4-50-55,210,210, OkTexture,KeyCode.JoystickButton1 )
					   ||ClassTool.KeyDown(KeyCode.Space) ) {
						selectAnm=0.5f;
						iTween.ScaleTo(GameObject.Find("sprite"+stage), iTween.Hash("x", 2, "y", 2,  "time", 0.1f));
						GlobalParam.GetInstance().wingFlag=IsWingman;
						GlobalParam.GetInstance().wingman = stage;
						GlobalParam.GetInstance().Save();
						// Confirming leaves wingman mode: the background goes back to menu and the
						// strip recentres on the saved main craft.
						IsWingman=false;
						SpriteRenderer b = GameObject.Find("backImage").GetComponent<SpriteRenderer>();
						b.sprite=ClassTool.Load("menu","menu");
						GlobalParam.GetInstance().wingman = stage;
						stage = GlobalParam.GetInstance().cha;
						Scroll = stage*space - bteen;
						ClassTool.ButtonEffect(Screen.width /2,Screen.height*3/4);
					}
				}
				break;
			}
		}else{
			// Slot 0 is forced unlocked, so the first craft is always available.
			if(GlobalParam.GetInstance().unlock[0]<=0)GlobalParam.GetInstance().unlock[0]=1;
			if(GlobalParam.GetInstance().unlock[stage]>=1){//機体の有無
				//僚機モードへ
				if(ClassTool.Button(Screen.width/4-50,Screen.height*3/4- 50,110, 110, WingmanTexture,KeyCode.JoystickButton2)){
					IsWingman = true;
					SpriteRenderer b = GameObject.Find("backImage").GetComponent<SpriteRenderer>();
					b.sprite=ClassTool.Load("menu2","menu2");
					GlobalParam.GetInstance().cha = stage;
					stage = GlobalParam.GetInstance().wingman;
					Scroll = stage*space - bteen;
					ClassTool.ButtonEffect(Screen.width/4,Screen.height*3/4);
				}
				//options
				if(ClassTool.Button(Screen.width/4*3-50,Screen.height*3/4- 50,110, 110, OptionTexture,KeyCode.JoystickButton3)){
					GlobalParam.GetInstance().wingFlag=IsWingman;
					GlobalParam.GetInstance().cha = stage;
					GlobalParam.GetInstance().Save();
					ClassTool.LoadLevel("OptionSelect");
					ClassTool.ButtonEffect(Screen.width/4*3,Screen.height*3/4);
				}
				//決定
				if(GlobalParam.GetInstance().fullVersion==128||stage<5) {
					if( ClassTool.Button( Screen.width /2-50-55, Screen.height*3/4-50-55,210,210, StartTexture,KeyCode.JoystickButton1 ) ||ClassTool.KeyDown(KeyCode.Space)) {
						selectAnm=0.5f;
						iTween.ScaleTo(GameObject.Find("sprite"+stage), iTween.Hash("x", 2, "y", 2,  "time", 0.1f));
						GlobalParam.GetInstance().wingFlag=IsWingman;
						GlobalParam.GetInstance().cha = stage;
						GlobalParam.GetInstance().Save();
						ClassTool.LoadLevel("main");
						ClassTool.ButtonEffect(Screen.width /2,Screen.height*3/4);
					}
				}else{//ステージ解放画面へ移行
					if( ClassTool.Button( Screen.width /2-50-55, Screen.height*3/4-50-55,210,210, UnlockTexture )
					|| ClassTool.KeyDown(KeyCode.JoystickButton1)) {
						ClassTool.LoadLevel("InAppPurchaseSample2_Store");
						ClassTool.ButtonEffect(Screen.width /2,Screen.height*3/4);
					}
				}
			}
		}
		//Back
		if( ClassTool.Button( Screen.width -110, Screen.height - 110,110,110, BackTexture,KeyCode.JoystickButton0)
		   ||ClassTool.KeyDown(KeyCode.Escape) ) {
			// Back steps out one screen: 0 leaves the scene, 1 returns to normal and shows
			// mystical_02 again, and 2 or 3 return to the choice screen.
			switch(IsCode){
			case 0:
				ClassTool.LoadLevel("Laboratory");
				break;
			case 1 :
				mystical.SetActive(true);
				IsCode=0;
				break;
			case 2 :
			case 3 :
				IsCode=1;
				break;
			}
			ClassTool.ButtonEffect(Screen.width,Screen.height);
		}
 	}
	
}
