/*
 * Idle-income screen. Gold grows by kasan for each second since the saved date and is capped at
 * maxScore, and the player can spend gold to raise kasan. Update recomputes the displayed total on
 * every frame without saving, while Calculation adds the accrued gold to score, restarts the clock
 * and saves. OnGUI handles the upgrade confirmation through upFlag and reviewObj, and calls
 * Calculation before leaving for another scene so that elapsed earnings are kept.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

//訓練場
public class Laboratory : MonoBehaviour {
	public Texture2D StartTexture;
	public Texture2D PushTexture;
	public Texture2D PushTexture2;
	public Texture2D BackTexture;
	public Texture2D OkTexture;
	public Texture2D CancelTexture;
	
	private GameObject explodePrefab;
	private GameObject betPrefab;
	private SpriteRenderer sr;//ちょうど良い枠
	private GameObject sp;
	private int getBall;//選んだボール
	private TextMesh tm;//情報テキスト
	private TextMesh tm2;
	private int goldNow;//現在金額
	public Texture2D GatyaTexture;
	private messageBox mbPrefab;//メッセージボックスのプレファベ
	private messageBox reviewObj;//実際のボックス
	/// <summary>
	/// True while the upgrade confirmation in reviewObj is waiting for OK or Cancel.
	/// </summary>
	private bool upFlag;//アップデート確認フラグ
	
	void Awake()
	{
		explodePrefab = Resources.Load<GameObject>("Flare Combo");
		betPrefab = Resources.Load<GameObject>("bet");
		sp = GameObject.Find("sprite0");
		sr = sp.GetComponent<SpriteRenderer>();//スプライトを取得
		sp.SetActive(false);
        tm = (TextMesh)GameObject.Find("infoGold").GetComponent( "TextMesh"); //テキストメッシュを取得し初期化
        tm2 = (TextMesh)GameObject.Find("info2").GetComponent( "TextMesh"); //テキストメッシュを取得し初期化
		// Must run before Update reads score, date and kasan from GlobalParam.
		GlobalParam.GetInstance().Load();
		mbPrefab = Resources.Load<messageBox>("messageBox");
		if(SoundManager.Instance != null)
		{
			SoundManager.Instance.transform.position = Vector3.zero;
		}
	}
	
	void Update()
	{		
		//計算
		goldNow = GlobalParam.GetInstance().score + (int)(DateTime.Now - DateTime.Parse(GlobalParam.GetInstance().date, CultureInfo.InvariantCulture)).TotalSeconds * GlobalParam.GetInstance().kasan;
		// At the cap, score is set to maxScore and the clock restarts, so the displayed total
		// stays at maxScore until gold is spent.
		if(goldNow > GlobalParam.GetInstance().maxScore){
			GlobalParam.GetInstance().score = GlobalParam.GetInstance().maxScore;//プレイヤーデータのスコアに入力
			goldNow = GlobalParam.GetInstance().maxScore;
			GlobalParam.GetInstance().date = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		}
		if(Application.systemLanguage == SystemLanguage.Japanese)
		{
			tm.text  = "総資産:"+goldNow.ToString("#,0")+"億円";
			tm2.text  = "生産力:"+GlobalParam.GetInstance().kasan+"億円";
		}else
		{
			tm.text  = goldNow.ToString("#,0")+"GOLD";
			tm2.text  = "PRODUCTIVITY:"+GlobalParam.GetInstance().kasan+"GOLD";
		}
	}
	
	IEnumerator WaitAndOver()
    {
       print ("DoSomething Loop");
       yield return new WaitForSeconds (1.1f);
		sp.SetActive(true);
		sr.sprite = ClassTool.Load("f"+getBall,"f"+getBall);
		ball b = commonData.GetInstance().plBalls[getBall].GetComponent<ball>();
		tm.text = b.name;
		if(GlobalParam.GetInstance().unlock[getBall] >= 1)
		{
			tm2.text = "LEVEL UP "+GlobalParam.GetInstance().unlock[getBall];
		}else
		{
			tm2.text = "UNLOCK";
		}
       print ("DoSomething 2");
    }


	private void Calculation()
	{
		// An empty date starts the clock now, so the first call adds nothing.
		if(GlobalParam.GetInstance().date==string.Empty)
		{
			GlobalParam.GetInstance().date = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		}
		// Uses the same formula as Update, but here the result is added to score permanently.
		GlobalParam.GetInstance().score += (int)(DateTime.Now - DateTime.Parse(GlobalParam.GetInstance().date, CultureInfo.InvariantCulture)).TotalSeconds * GlobalParam.GetInstance().kasan;
		if(GlobalParam.GetInstance().score > GlobalParam.GetInstance().maxScore)
		{
			GlobalParam.GetInstance().score = GlobalParam.GetInstance().maxScore;
		}
		// Restarting the clock right after adding keeps the same seconds from being counted twice.
		GlobalParam.GetInstance().date = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		GlobalParam.GetInstance().Save();
	}
	
	//GUI表示を実施する
	void OnGUI()
	{
		// No buttons are drawn or handled while ClassTool.FadeFlag is set.
		if(ClassTool.FadeFlag) return;
		GUIStyle gs = new GUIStyle();
        gs.alignment = TextAnchor.MiddleCenter; //centering
		// While the confirmation is open, only OK and Cancel are handled. Each one returns, so the
		// buttons below are not processed in the same frame.
		if(upFlag == true)
		{
			if(GUI.Button(new Rect(Screen.width / 2 - 105,Screen.height * 3 / 4 - 105,210,210), OkTexture,gs) || ClassTool.KeyDown(KeyCode.JoystickButton1)		//ボタンを追加
			    || ClassTool.KeyDown(KeyCode.Space)){
				ClassTool.ButtonVisible = true;
				reviewObj.NextMessage();
				reviewObj = null;
				// Accrued gold is added to score before the cost is taken. For example, kasan 3
				// costs 2^3 * 10 = 80, and kasan then becomes 4. The deduction and the new kasan
				// are written by the next Calculation call.
				Calculation();
				GlobalParam.GetInstance().score -= (int)Mathf.Pow(2,GlobalParam.GetInstance().kasan)*10;
				GlobalParam.GetInstance().kasan ++;
				upFlag = false;
				return;
			}
			
			if(GUI.Button(new Rect(Screen.width / 2 - 105+200,Screen.height * 3 / 4 - 105,210,210), CancelTexture,gs) || ClassTool.KeyDown(KeyCode.JoystickButton0)		//ボタンを追加
			    || ClassTool.KeyDown(KeyCode.Space)){
				ClassTool.ButtonVisible = true;
				reviewObj.NextMessage();
				reviewObj = null;
				upFlag = false;
				return;
			}
		}else if(reviewObj != null)
		{
			// In this branch OK also opens an external page before the box is closed.
			if(GUI.Button(new Rect(Screen.width / 2 - 105,Screen.height * 3 / 4 - 105,210,210), OkTexture,gs) || ClassTool.KeyDown(KeyCode.JoystickButton1)		//ボタンを追加
			    || ClassTool.KeyDown(KeyCode.Space)){
				Application.OpenURL("https://play.google.com/store/apps/details?id=example.game");
				ClassTool.ButtonVisible = true;
				reviewObj.NextMessage();
				reviewObj = null;
				return;
			}
			
			if(GUI.Button(new Rect(Screen.width / 2 - 105+200,Screen.height * 3 / 4 - 105,210,210), CancelTexture,gs) || ClassTool.KeyDown(KeyCode.JoystickButton0)		//ボタンを追加
			    || ClassTool.KeyDown(KeyCode.Space)){
				ClassTool.ButtonVisible = true;
				reviewObj.NextMessage();
				reviewObj = null;
				return;
			}
		}
		
		
		Texture2D pt;
		// The cost doubles with each level: 2^kasan * 10. The same test chooses the button texture
		// here and, below, whether a confirmation or a shortfall message appears.
		if(goldNow >= Mathf.Pow(2,GlobalParam.GetInstance().kasan)*10)
		{
			pt = PushTexture;
		}else
		{
			pt = PushTexture2;
		}
		
		if(ClassTool.Button(Screen.width * 1 / 4 - 55,Screen.height * 3 / 4 - 55,110,110, pt,KeyCode.JoystickButton2) 
		   || ClassTool.KeyDown(KeyCode.Space)){
			//採掘場をアップ
			if(goldNow >= Mathf.Pow(2,GlobalParam.GetInstance().kasan)*10)
			{
				//メッセージボックスを生成
				reviewObj = (messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
				reviewObj.Message = ((int)Mathf.Pow(2,GlobalParam.GetInstance().kasan)*10) + "億で生産力をアップしますか？"+System.Environment.NewLine+
					"生産力:"+GlobalParam.GetInstance().kasan + "→" + (GlobalParam.GetInstance().kasan+1);
				reviewObj.EnMessage = ((int)Mathf.Pow(2,GlobalParam.GetInstance().kasan)*10) + "GOLD  UP PRODUCTIVITY?"+System.Environment.NewLine+
					"PRODUCTIVITY:"+GlobalParam.GetInstance().kasan + "→" + (GlobalParam.GetInstance().kasan+1);
				// Other ClassTool buttons are hidden, and upFlag sends the following frames to the
				// OK/Cancel branch above.
				ClassTool.ButtonVisible = false;
				reviewObj.Mode = true;
				upFlag = true;
				ClassTool.ButtonEffect(Screen.width / 4,Screen.height * 3 / 4,4);
			}else
			{
				//メッセージボックスを生成
				messageBox mb = (messageBox)Instantiate(mbPrefab,Vector3.zero,Quaternion.identity);
				// This message changes no state, so the upgrade can be tried again once enough
				// gold has built up.
				mb.Message = "生産額をアップするには"+ Mathf.Pow(2,GlobalParam.GetInstance().kasan)*10 +"億円必要です";
				mb.EnMessage = "NEED UP PRODUCTIVITY "+ Mathf.Pow(2,GlobalParam.GetInstance().kasan)*10 +"GOLD";
				ClassTool.ButtonEffect(Screen.width / 4,Screen.height * 3 / 4);
			}
		}

		// Each scene-leaving button calls Calculation first so earnings up to now are saved.
		if(ClassTool.Button(Screen.width / 2 - 105,Screen.height * 3 / 4 - 105,210,210, StartTexture,KeyCode.JoystickButton1)){
			Calculation();
			ClassTool.LoadLevel("Menu");	
			ClassTool.ButtonEffect(Screen.width / 2,Screen.height * 3 / 4);
		}		
		
		if(ClassTool.Button(Screen.width / 4*3 - 55,Screen.height * 3 / 4 - 55,110,110, GatyaTexture, KeyCode.JoystickButton3)){
			Calculation();
			ClassTool.LoadLevel("Gatya");	
			ClassTool.ButtonEffect(Screen.width / 4*3,Screen.height * 3 / 4);
		}
						
		if(ClassTool.Button(Screen.width - 110,Screen.height -110,110,110, BackTexture,KeyCode.JoystickButton0)){
			Calculation();
			ClassTool.LoadLevel("Titol");	
			ClassTool.ButtonEffect(Screen.width,Screen.height);
		}	
	}
}
