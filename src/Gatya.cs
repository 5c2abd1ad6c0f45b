/*
 * Runs the investment screen that turns stakes into a new aircraft. Three buttons each raise one
 * stake level, and every level multiplies that slot's amount by ten. The confirm button deducts
 * the total and draws one aircraft from commonData's list at random, weighting each by rarity,
 * with a large bonus for aircraft whose stored triple matches the stakes. The result is written
 * into GlobalParam's unlock counts and saved. OnGUI does all the input handling, and any open
 * messageBox blocks the buttons until it is dismissed.
 */
using UnityEngine;
using System.Collections;

public class Gatya : MonoBehaviour {

	public Texture2D[] GatyaTexture;
	public Texture2D PushTexture;
	public Texture2D PushTexture2;
	public Texture2D BackTexture;
	
	private GameObject explodePrefab;
	private GameObject mystical;
	private SpriteRenderer sr;
	private GameObject sp;
	/// <summary>
	/// Stake level per slot, from 0 to 4; a slot's amount is 10 to the power of its level, so level
	/// 0 counts as 1.
	/// </summary>
	private int[] bet = new int[3];
	private GameObject[] betPrefab = new GameObject[3];
	private TextMesh[] tmBet = new TextMesh[3];
	/// <summary>
	/// Index into commonData's plBalls of the aircraft just drawn, read by WaitAndOver.
	/// </summary>
	private int getBall;
	private TextMesh tm;
	private TextMesh tm2;
	private messageBox mbPrefab;
	private messageBox mb;
	/// <summary>
	/// Tutorial messages still to show on this screen; OnGUI counts it down from 2 to 0.
	/// </summary>
	private int infoCount;

	void Awake () {
		mystical = GameObject.Find("mystical_01");
		mystical.SetActive(false);

		explodePrefab = Resources.Load<GameObject>("Flare Combo");

		for (var i = 0; i < 3; i++) {
			betPrefab[i] = Resources.Load<GameObject>("bet" + i);
		}
		sp = GameObject.Find("sprite0");
		sr = sp.GetComponent<SpriteRenderer>();
		sp.SetActive(false);
		
		mbPrefab = Resources.Load<messageBox>("messageBox");
		
		tm = GameObject.Find ("info").GetComponent<TextMesh>();
		tm.text = "";
		tm2 = GameObject.Find ("info2").GetComponent<TextMesh>();
		if (Application.systemLanguage == SystemLanguage.Japanese){
			tm2.text = "総資産：" + GlobalParam.GetInstance().score + "億円";
		}
		else {
			tm2.text = "" + GlobalParam.GetInstance().score + "GOLD";
		}
		// First-visit tutorial: the first message opens here and OnGUI chains the next two. The
		// global counter is set to 1 so later visits skip the tutorial once it has been saved.
		if (GlobalParam.GetInstance().infoCount == 0) {
			mb = Instantiate(mbPrefab, Vector3.zero, Quaternion.identity) as messageBox;
			mb.Message = "資金をかけると";
			mb.EnMessage = "When investment" ;
			for (var i = 0; i < 3; i++){
				// The x values match the centres of the three stake buttons drawn in OnGUI (left
				// edge plus half of 210).
				var pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 5 + Screen.width / 6 * i, Screen.height * 1 / 4 + 100, -10f));			
				pos.z = 0.1f;
				var prefab = Instantiate(Resources.Load<GameObject>("yubi"),
				                         pos,
				                         Quaternion.identity) as GameObject;
				// Parenting the pointer objects to the box ties their lifetime and placement to
				// its transform.
				prefab.transform.parent = mb.transform;
			}
			infoCount = 2;
			GlobalParam.GetInstance().infoCount = 1;
		}
		for (var i = 0; i < 3; i++) {
			tmBet[i] = GameObject.Find ("bet" + i).GetComponent<TextMesh>();
			tmBet[i].text = "";
		
		}
	}
	void Update () {
	}
	/// <summary>
	/// Waits 1.1 seconds, then shows the drawn aircraft's sprite and name. It runs after OnGUI has
	/// already incremented unlock, so a count above 1 means the aircraft was owned before.
	/// </summary>
	IEnumerator WaitAndOver() {
		print ("DoSomething Loop");
		yield return new WaitForSeconds(1.1f);


		sp.SetActive(true);
		mystical.SetActive(true);
		sr.sprite = ClassTool.Load("f" + getBall, "f" + getBall);
		ball b = commonData.GetInstance().plBalls[getBall].GetComponent<ball>();
		tm.text = b.name;
		if (Application.systemLanguage == SystemLanguage.Japanese){
			if (GlobalParam.GetInstance().unlock[getBall] > 1) {
				tm2.text = "機数が1増えました：" + GlobalParam.GetInstance().unlock[getBall] + "機";
			}
			else {
				tm2.text = "機体が使用可能になりました";
			}
		}
		else {
			if (GlobalParam.GetInstance().unlock[getBall] > 1) {
				tm2.text = "Machine addition：" + GlobalParam.GetInstance().unlock[getBall] + "";
				}
			else {
				tm2.text = "Machine available";
			}
		}
		print ("DoSomething 2");
	}
	void ModalWindowCallback (int	windowId){
	}
	void OnGUI () {
	
		GUIStyle myButtonStyle = new GUIStyle();
		myButtonStyle.alignment = TextAnchor.MiddleCenter;
		// Opens the next tutorial box each time the previous one is gone or hidden. Text for 2 is
		// followed by text for 1.
		if (infoCount > 0) {
			if (mb == null || !mb.ViewFlag) {
				mb = Instantiate(mbPrefab, Vector3.zero, Quaternion.identity) as messageBox;
				switch (infoCount) {
				case 2:
					mb.Message = "資金に応じた機体が開発されます" + System.Environment.NewLine + "（失敗することもあります）";
					mb.EnMessage = "To match the funds will be developed";
					break;
				case 1:
					mb.Message = "資金をかけた後、決定して下さい";
					mb.EnMessage = "After the investment, to determine";
					var pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 3 / 4, Screen.height * 1 / 4 + 100, -10f));
					pos.z = 0.1f;
					var prefab = Instantiate(Resources.Load<GameObject>("yubi"),
					                         pos,
					                         Quaternion.identity) as GameObject;
					prefab.transform.parent = mb.transform;
					break;
				}
				infoCount--;
			}
		}
		int cost;
		var keys = new KeyCode[3] { KeyCode.JoystickButton2, KeyCode.JoystickButton3, KeyCode.JoystickButton4 };
		for (var i = 0; i < 3; i++){
			if (ClassTool.Button(Screen.width / 5 - 105 + Screen.width / 6 * i, Screen.height * 3 / 4 - 105, 210, 210, GatyaTexture[i], keys[i])){
				// Stake presses are ignored while any message box is showing.
				if (mb == null || !mb.ViewFlag) {
					sp.SetActive(false);
					mystical.SetActive(false);
					// Computes the total as if this slot were already raised one level. With all
					// levels at 0, pressing slot 0 gives 10 + 1 + 1 = 12.
					switch (i) {
					case 0:
						cost = (int)(Mathf.Pow(10f, bet[0] + 1) + Mathf.Pow(10f, bet[1]) + Mathf.Pow(10f, bet[2]));
						break;
					case 1: 
						cost = (int)(Mathf.Pow(10f, bet[0]) + Mathf.Pow(10f, bet[1] + 1) + Mathf.Pow(10f, bet[2]));
						break;
					default:
						cost = (int)(Mathf.Pow(10f, bet[0]) + Mathf.Pow(10f, bet[1]) + Mathf.Pow(10f, bet[2] + 1));
						break;
					}
					// Level 4 is the ceiling, so each slot can reach at most 10^4.
					if (bet[i] >= 4) {
						mb = Instantiate(mbPrefab, Vector3.zero, Quaternion.identity) as messageBox;
						mb.Message = "最大金額です";
						mb.EnMessage = "The maximum amount" ;
						ClassTool.ButtonEffect(Screen.width / 5 + Screen.width / 6 * i, Screen.height * 3 / 4, 16);
					}
					else if (cost > GlobalParam.GetInstance().score) {
						mb = Instantiate(mbPrefab, Vector3.zero, Quaternion.identity) as messageBox;
						mb.Message = "総資産がたりません";
						mb.EnMessage = "Do not have enough money" ;
						ClassTool.ButtonEffect(Screen.width / 5 + Screen.width / 6 * i, Screen.height * 3 / 4, 16);
					}
					else {
						// The stake is committed only here; score itself is not touched until
						// confirm, and the displayed balance is a preview.
						bet[i]++;
						if (Application.systemLanguage == SystemLanguage.Japanese){
							tmBet[i].text = Mathf.Pow(10f, bet[i]) + "億円";
							tm2.text = "総資産：" + (GlobalParam.GetInstance().score - cost).ToString("#,0") + "億円";

						}
						else {
							tmBet[i].text = Mathf.Pow(10f, bet[i]) + "GOLD";
							tm2.text = "" + (GlobalParam.GetInstance().score - cost).ToString("#,0") + "GOLD";
						}
						tm.text = "";
						// Each level stacks a chip 50 px higher and 5 px further right above the
						// button.
						var pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 5 + Screen.width / 6 * i + bet[i] * 5 - 10, bet[i] * 50 + Screen.height * 1 / 4 + 100, 10f));
						pos.z = -0.1f;
						Instantiate(betPrefab[i], 
						            pos,
						            Quaternion.identity);
						ClassTool.ButtonEffect(Screen.width / 5 + Screen.width / 6 * i, Screen.height * 3 / 4, 4);
					}
				}
			}
		}
		// With nothing staked the sum is 1+1+1 = 3. So cost <= 3 means no stake, and the confirm
		// button shows PushTexture2.
		cost = (int)(Mathf.Pow(10f, bet[0]) + Mathf.Pow(10f, bet[1]) + Mathf.Pow(10f, bet[2]));
		Texture2D confirmTexture;
		if (cost <= 3) {
			confirmTexture = PushTexture2;
		}
		else {
			confirmTexture = PushTexture;
		}
		// The confirm button also responds to the Space key.
		if (ClassTool.Button(Screen.width * 3 / 4 - 105, Screen.height * 3 / 4 - 105, 210, 210, confirmTexture, KeyCode.JoystickButton1) || ClassTool.KeyDown(KeyCode.Space)){
			if (mb == null || !mb.ViewFlag) {
				cost = (int)(Mathf.Pow(10f, bet[0]) + Mathf.Pow(10f, bet[1]) + Mathf.Pow(10f, bet[2]));
				if (cost <= 3) {
					mb = Instantiate(mbPrefab, Vector3.zero, Quaternion.identity) as messageBox;
					mb.Message = "資金をかけてください";
					mb.EnMessage = "Please take the money";
				}
				else {

					// Deducts the stake, then clears every object tagged "bet".
					GlobalParam.GetInstance().score-=cost;
					foreach(var go in GameObject.FindGameObjectsWithTag("bet")) {
						Destroy(go);
					}
					var draw = 0;
					var index = 0;
					foreach (var p in commonData.GetInstance().plBalls) { 
						ball balldata = p.GetComponent<ball>();

						
						// Rarity weight is 3^(5 - Rare): Rare 5 gives 1 and Rare 1 gives 81.
						// Matching aircraft gain 1000 plus 100 for each capture recorded at their
						// index.
						draw += (int)Mathf.Pow(3, 5 - balldata.Rare);
											 		 if (balldata.gatya[0] == bet[0]
										 			    && balldata.gatya[1] == bet[1]
						 			    && balldata.gatya[2] == bet[2]) {
												draw+=100 * GlobalParam.GetInstance().capture[index] + 1000;
										    }
				 			 index++;
					}
					// The integer Random.Range excludes the upper bound, so the draw falls in 0 to
					// total - 1.
					draw = Random.Range(0, draw);
					index = 0;
					// Must repeat the exact weights and order of the first loop. index stops at the
					// aircraft whose cumulative weight covers the draw.
					foreach (var p in commonData.GetInstance().plBalls) { 
		 			 	ball balldata = p.GetComponent<ball>();
					 
						draw -= (int)Mathf.Pow(3, 5 - balldata.Rare);
								
									if (balldata.gatya[0] == bet[0]
					 		 		    && balldata.gatya[1] == bet[1]
					  		  && balldata.gatya[2] == bet[2]) {
						 			draw -= 100 * GlobalParam.GetInstance().capture[index] + 1000;
					 	  		}
								// Because the draw is below the total, subtracting the same
								// weights in the same order goes negative before the list ends.
								if (draw < 0) break;
						index++;
					}


		 			Instantiate(explodePrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
					getBall = index;
					StartCoroutine (WaitAndOver ());
					// Increments the unlock count and saves right away, so the spent stake and the
					// new aircraft persist together.
					GlobalParam.GetInstance().unlock[index]++;
					GlobalParam.GetInstance().Save();
					// Resets all three stakes and their labels for the next round.
					for (var i = 0; i < 3; i++) {
						bet[i] = 0;
						tmBet[i].text = "";
					}
					ClassTool.ButtonEffect(Screen.width * 3 / 4, Screen.height * 3 / 4, 28);
				}
			}
		}
		if (ClassTool.Button(Screen.width - 110, Screen.height - 110, 110, 110, BackTexture)
		    || ClassTool.KeyDown(KeyCode.JoystickButton0)) {
			ClassTool.LoadLevel("Laboratory");
			ClassTool.ButtonEffect(Screen.width, Screen.height);
		}

	}
}
