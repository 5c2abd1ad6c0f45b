/*
 * Title screen. Start switches the music, loads GlobalParam and shows an ad. A coroutine enables
 * the buttons after one second. OnGUI then offers store, start and web buttons, and Escape quits
 * the application.
 */
using UnityEngine;
using System.Collections;

public class titol : MonoBehaviour {
	public Texture2D PushTexture;
	public Texture2D BuyTexture;
	public Texture2D WebTexture;
	private bool uiFlag = false;
	// Use this for initialization
	void Start () {
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.PlayBGM(3);

		// Until WaitAndCall sets uiFlag, OnGUI draws nothing, so no button can be pressed in the
		// first second.
		StartCoroutine( WaitAndCall() );

		GlobalParam.GetInstance().Load();
		if (AdMobManager.instance != null) {
			AdMobManager.instance.show();
		}
	}

	void Awake () {
	}

	// Update is called once per frame
	void Update () {
		if( Input.GetKeyDown( "escape" ) ){
			// Any exception from the sound effect or the quit call is swallowed, so Escape never
			// throws here.
			try {
				SoundManager.Instance.PlaySE(5);
				Application.Quit ();
			}catch (System.Exception) {   // 引数で指定した型と一致する例外をキャッチ
			}
		}
	}




	IEnumerator WaitAndCall(){
		//指定時間だけ制御を手放す
		yield return new WaitForSeconds( 1 );
		
		uiFlag = true;
		
	}

	void OnGUI()
	{
		if(uiFlag){
			GUIStyle textStyle = new GUIStyle ();
			textStyle.alignment = TextAnchor.MiddleCenter;           // テキスト表示位置を中央基準

			// Each button also fires from its joystick key through the direct KeyDown check.
			if (ClassTool.Button(Screen.width/4 - 55,Screen.height*3/4 - 55,110,110,BuyTexture,KeyCode.JoystickButton2) || ClassTool.KeyDown(KeyCode.JoystickButton2)) {
				SoundManager.Instance.PlaySE(5);
				// The store scene loads only when the half-second fade to black completes.
				CameraFade.StartAlphaFade(Color.black,false,0.5f, 0.5f,() => {
					Application.LoadLevel("InAppPurchaseSample2_Store" );
				});
			}
			// Start can also be triggered with the Space key.
			if (ClassTool.Button(Screen.width/2 - 105,Screen.height*3/4 - 105,210,210,PushTexture,KeyCode.JoystickButton1) || ClassTool.KeyDown(KeyCode.Space)) {
				ClassTool.LoadLevel("Laboratory");
				ClassTool.ButtonEffect(Screen.width/2,Screen.height*3/4);
			}
			
			// The three buttons sit at one quarter, one half and three quarters of the screen
			// width, all at three quarters of its height.
			if (ClassTool.Button(Screen.width/2 + Screen.width/4 - 55,Screen.height*3/4 - 55,110,110,WebTexture,KeyCode.JoystickButton3) || ClassTool.KeyDown(KeyCode.JoystickButton3)) {
				SoundManager.Instance.PlaySE(5);
				Application.OpenURL ("http://www.sample-games.example/psp.html");
			}
		}
	}
}
