/*
 * Scrolling selection screen for options. Awake fills one sprite per entry of commonData's
 * optionData and starts Scroll on the option saved for the current character. Each frame, Update
 * turns drag, inertia or axis input into AddScroll and moves Scroll by it. It then lays out the
 * sprites, works out the selected index, and shows that option's text. OnGUI confirms the choice,
 * saves it to GlobalParam and returns to the menu.
 */
using UnityEngine;

public class optionSelect : MonoBehaviour {

	private GameObject sp;
	private GameObject mainCamera;
	private int stage;
	private GameObject stageImage;
	public bool WasTouch = false;
	public bool IsTouch = false;
	public bool IsMove = false;
	public bool IsWingman = false;
	public float ScrollPoint = 0.0f;
	public float AddScroll = 0.0f;
	public float Scroll = 0.0f;
	private string gameSceneName = "main";
	private string text = string.Empty ;
	private string[] message = {"Brake","Snap","Slowly","Destruction","Strike","X Laser","cccc","CCCC" };
	/// <summary>
	/// Distance in scroll units between neighbouring options. Sprites are placed at this value
	/// divided by 100 world units apart.
	/// </summary>
	private float space = 320;
	public float unlockAnm = 0;
	public float selectAnm = 0;
	public Texture2D StartTexture;
	public Texture2D UnlockTexture;
	public Texture2D BackTexture;
	private SpriteRenderer[] sr;
	private float bteen = 0;
	private TextMesh tm;
	private TextMesh tm2;
	// Use this for initialization
	void Awake () {
		// Scene objects named sprite0 up to spriteN-1 must exist, one for each entry of
		// optionData.
		sr = new SpriteRenderer[commonData.GetInstance ().optionData.Length ];
		for (int i = 0;i<sr.Length;i++) {
			sp = GameObject.Find ("sprite"+i);
			sr[i] = sp.GetComponent<SpriteRenderer> ();
			SpriteRenderer _sr = commonData.GetInstance().optionData[i].GetComponent<SpriteRenderer>();
			sr[i].sprite = _sr.sprite ;	
		}
		GlobalParam.GetInstance().Load();
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		stage = GlobalParam.GetInstance().option[GlobalParam.GetInstance().cha];
		// Starting exactly on a slot, for example stage 2 gives Scroll 640, makes Update derive
		// the same stage: (640+192)/320 = 2.
		Scroll = stage * space - bteen;
		IsMove = false;

		if (SoundManager.Instance != null) {	
			SoundManager.Instance.StopBGM();
			SoundManager.Instance.PlayBGM(2);
		}

		if (AdMobManager.instance != null) {
			AdMobManager.instance.show();
		}
		
		tm = GameObject.Find ("info" ).GetComponent<TextMesh> ();
		tm2 = GameObject.Find ("info2" ).GetComponent<TextMesh> ();
	}

	void FixedUpdate( )
	{
		// Decays the release speed on each fixed step, giving inertia until its magnitude drops
		// under 5 and snapping takes over.
		AddScroll *= 0.972f;
	}

	// Update is called once per frame
	void Update () {
		if( Input.GetKeyDown( "escape" ) ){
			ClassTool.LoadLevel("menu");

		}

		float adjust = 192.0f;

		WasTouch = IsTouch;
		IsTouch = Input.GetButton("Fire1");
		
		if(IsTouch && !WasTouch){
			ScrollPoint = Input.mousePosition.x;
			AddScroll = 0;
			IsMove = false;
			
		}
		if(IsTouch){
			// While held, the speed is the horizontal mouse movement in pixels since the last
			// frame. Dragging right lowers Scroll.
			AddScroll = Input.mousePosition.x - ScrollPoint;
			ScrollPoint = Input.mousePosition.x;
		}else if(AddScroll > -5 && AddScroll < 5){
			// Snap step toward a slot. For Scroll 400: (400+192)/320 truncates to 1, the target is
			// 320, and AddScroll is 80/33 ≈ 2.4, so Scroll shrinks toward 320.
			AddScroll = -((int)((Scroll + adjust)/space) * space - Scroll)/33;
		}
		if(Input.GetAxisRaw("Horizontal") < 0){
			AddScroll = -15 * Input.GetAxisRaw("Horizontal");
		}
		if(Input.GetAxisRaw("Horizontal") > 0){
			AddScroll = -15 * Input.GetAxisRaw("Horizontal");
		}
		if(AddScroll > 5 || AddScroll < -5){
			IsMove = true;
		}
		Scroll -= AddScroll * Time.deltaTime * 50;
		if(Scroll <0){
			Scroll = 0;
		}
		// Clamping to (n-1)*320 keeps the derived stage index at most n-1, because (n-1)*320+192
		// over 320 truncates to n-1.
		if(Scroll > (sr.Length-1) * space){
			Scroll = (sr.Length-1) * space;
		}
		for(int i=0;i<sr.Length;i++){
			sr[i].transform.position = new Vector3((-Scroll + space * i)/100, 0, -0.5f);
			if(GlobalParam.GetInstance().optionUnlock[i] >= 1){
				sr[i].color = new Color(0.7f,0.7f,0.7f,1);
			}else{
				sr[i].color = new Color(0,0,0,0.5f);
			}
		}
		stage = (int)((Scroll + adjust)/space);
		int unlocked = 0;
		unlocked = GlobalParam.GetInstance().optionUnlock[stage];
		if(unlocked >= 1){
			sr[stage].color = new Color(1,1,1,1);
		}
		OptionData option = commonData.GetInstance().optionData[stage];
		tm.text  = option.name;

		
		if(unlocked >= 1){
			tm2.text = option.info + System.Environment.NewLine;	
			tm2.text += "使用時ＡＰ:" + option.useAp + System.Environment.NewLine;
			tm2.text += "装備ＡＰ:" + option.setAp + System.Environment.NewLine;
		}else{
			tm2.text = option.info + System.Environment.NewLine;
			tm2.text += "使用時ＡＰ:" + option.useAp + System.Environment.NewLine;
			tm2.text += "装備ＡＰ:" + option.setAp + System.Environment.NewLine;
			tm2.text += "" + System.Environment.NewLine;
			tm2.text += "未開放";
		}
		
		
		if(this.selectAnm > 0){
			// For 0.5 s after a confirm, the selected sprite is scaled back from 2 toward 1.
			iTween.ScaleTo(GameObject.Find("sprite"+stage),iTween.Hash("x",1,"y",1,"time",0.5f));
		}else{
			
		}
		
		this.selectAnm -= Time.deltaTime;
		this.unlockAnm -= Time.deltaTime;
	}

	void OnGUI()
	{
		// While unlockAnm is positive, no buttons are drawn.
		if(this.unlockAnm > 0){
			return;
		}
		GUIStyle textStyle = new GUIStyle ();
		textStyle.alignment = TextAnchor.MiddleCenter;           // テキスト表示位置を中央基準
		
		if(GlobalParam.GetInstance().optionUnlock[stage] >= 1){
			if (ClassTool.Button(Screen.width/2 - 105,Screen.height*3/4 - 105,210,210,StartTexture) || ClassTool.KeyDown(KeyCode.JoystickButton1)||ClassTool.KeyDown(KeyCode.Space)) {
				selectAnm = 0.5f;
				iTween.ScaleTo(GameObject.Find("sprite"+stage),iTween.Hash("x",2,"y",2,"time",0.1f));

				// The ball whose option is set is picked by the same wingFlag test as the saved
				// slot below.
				ball balldata = commonData.GetInstance().plBalls[GlobalParam.GetInstance().wingFlag ? GlobalParam.GetInstance().wingman : GlobalParam.GetInstance().cha].GetComponent<ball>();
				balldata.optionData = commonData.GetInstance().optionData[stage];

				// wingFlag sends the choice to the wingman's slot, as for the ball updated above.
				if(GlobalParam.GetInstance().wingFlag){
					GlobalParam.GetInstance().option[GlobalParam.GetInstance().wingman] = stage;
				}else{
					GlobalParam.GetInstance().option[GlobalParam.GetInstance().cha] = stage;
				}
				// Save runs before the scene change, so the menu reads the new choice.
				GlobalParam.GetInstance().Save();
				ClassTool.LoadLevel("menu");
				ClassTool.ButtonEffect(Screen.width/2,Screen.height*3/4);
			}
		}
		
		// Back is available even when the selected option is locked.
		if (ClassTool.Button(Screen.width - 110,Screen.height - 110,110,110,BackTexture) || ClassTool.KeyDown(KeyCode.JoystickButton0)) {
			ClassTool.LoadLevel("menu");
			ClassTool.ButtonEffect(Screen.width,Screen.height);
		}
	}
	

}
