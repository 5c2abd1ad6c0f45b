/*
 * Runs one unit in a turn-based 2D arena. The player's units (Type 0) and the enemies (any other
 * Type) share this class, and m.Trun picks which turn slot (No) may act. Each frame, Update
 * refreshes the HUD and the lock-on marker, then hands control to InputPlayer (touch, keyboard or
 * joystick) or to InputEnemy (a state machine over enemyAction). Both write acc and rot, which
 * FixedUpdate applies as force and torque and then clears. Every move, shot and defence is paid
 * from Ap through UseAp; when a whole side's Ap is spent, UseAp advances the turn and calls
 * TrunStart on every unit. Hits arrive by SendMessage("SetAcc") and by collisions and all pass
 * through Damege, which updates life and, at zero, destroys the unit or starts the game-over
 * sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using System; 
using System.Linq; 

public class ball : MonoBehaviour {

	/// <summary>
	/// The class declares its own name field; Capture matches on gameObject.name, so it does not
	/// read this value.
	/// </summary>
	public string name;
	public string info;
	public Shape shape;
	public string[] sceneName;
	/// <summary>
	/// Only entries 0 and 1 are read, as collision tags in OnCollisionEnter2D and
	/// OnCollisionExit2D, so the array needs at least two elements.
	/// </summary>
	public string[] objectName;

	/// <summary>
	/// Start overwrites this with Stop, so every enemy enters InputEnemy in the Stop state whatever
	/// the inspector sets.
	/// </summary>
	public EnemyAction enemyAction=EnemyAction.Scan;

	private delegate void delegateAction();
	/// <summary>
	/// Per-frame hook called from Update. SetSlow and KasokuAction install it only while it is
	/// null, and their coroutines clear it after 4 s and 1 s, so at most one of these effects runs
	/// at a time; Lost also clears it.
	/// </summary>
	private delegateAction action;

	private float lostFlag=0;
	private  bool Push=false;
	private  bool colorFlag=false;

	/// <summary>
	/// 0 marks the player's side and every other value is handled as an enemy; Damege gives 1, 2
	/// and 3 their own destruction branches. SetType changes it and retags the object.
	/// </summary>
	public int Type=0;

	/// <summary>
	/// Defence for the current turn. TrunStart resets it to None for the acting side, and the def
	/// buttons or the roll in InputEnemy set Guard or Kaihi. SetAcc applies the Guard or Kaihi
	/// handling only when the incoming DamegeInfo carries this same value.
	/// </summary>
	private DefAction defAction=DefAction.None;

	/// <summary>
	/// InitBall lowers this by optionData.setAp before filling Ap. The HUD bar is 19*Ap/MaxAp wide,
	/// so Ap 500 of 1000 draws 9.5.
	/// </summary>
	public int MaxAp=1000;
	public float turnSpeed=8f;
	public float turnAp=3f;

	/// <summary>
	/// Rises once per FixedUpdate and is reset to 0 on every enemyAction change, so the limits in
	/// InputEnemy (6, 50, 130, 200, 300, 400) count physics steps spent in the current state.
	/// Update also uses it to blink the red life bar.
	/// </summary>
	public int enemyCount=0;

	/// <summary>
	/// FixedUpdate lowers this each step, and when it lands on exactly -1 WaitAndCall reveals the
	/// unit; Update does nothing until it drops below -5. An enemy with Delay 0 is revealed on its
	/// first step, while the player's value of -1 from Start passes -1 without starting the
	/// coroutine.
	/// </summary>
	public int Delay=0;
	public int level=0;
	private  int Power=10;
	/// <summary>
	/// Shot cool-down. Shots set it from the bullet's rapid (Wave and Slow use 10), Update lowers
	/// it by 10 per second, and the two Waza methods fire only while it is negative, so rapid 10
	/// means roughly one second between shots.
	/// </summary>
	private  float interval=0;
	/// <summary>
	/// Turn slot: a unit acts only while m.Trun equals it. No 0 owns the shared buttons and
	/// triggers game over in PlayerDed; a Type 0 unit with No 1 also drives the buttons unless
	/// autoFlag is set.
	/// </summary>
	private  int No=0;
	public int Ap=0;
	public int Rare=0;

	/// <summary>
	/// TrunStart sets this to 10 and Update lowers it by 10 per second, so no unit moves during
	/// roughly the first second of its turn.
	/// </summary>
	public float wait=10;

    public OptionData optionData;

	// Accelerator
	public Vector2 acc=new Vector2();

	// Accelerator 
	private Vector2 nextAcc=new Vector2();

	/// <summary>
	/// Position snapshot taken on enemyAction changes; Move and Find compare against it to notice a
	/// unit that has stopped moving.
	/// </summary>
	private Vector3 oldPosition=new Vector3();

	/// <summary>
	/// Screen-space anchors of the left and right touch pads. Zero means no anchor, so the next
	/// touch in that region becomes the anchor; InputPlayer resets an anchor to zero on calls where
	/// no touch landed in its region.
	/// </summary>
	private Vector2 oldPosRight=new Vector2();
	private Vector2 oldPosLeft=new Vector2();

	
	private GameObject explodePrefab;
	private GameObject firePrefab;
	private GameObject DestructionPrefab;
	private GameObject RingPrefab;
	private GameObject BackLightPrefab;
	private GameObject LaderPrefab;
	private GameObject ShieldPrefab;
	private GameObject SmookPrefab;
	private GameObject captureObj;
	
	private GameObject hitPrefab;
	private GameObject baundPrefab;

	/// <summary>
	/// AI target. For enemies, Update sets it each acting frame to the first visible player unit,
	/// and Damege sets it to AllBalls[0]; InputEnemy runs its state machine only while it is
	/// non-null, and Esc reads it without a check.
	/// </summary>
	private ball tgtBall;
	
	private GameObject uiButton;
	private GameObject uiLRButton;
	
	private GameObject yazirusi;


	private GameObject wingman;

	private SButton prButton;
	private SButton subButton;
	private SButton def2Button;
	private SButton def1Button;
	private SButton autoButton;
    private SButton trunEndButton;
    private SButton optionButton;
	
	public bool autoFlag=false;

	private GameObject slowPrefab;
	private GameObject slowNowPrefab;
	private GameObject slowObj;

	private lockon lockonPrefab;
	private lockon lockonObj;

	private GameObject wavePrefab;
	private GameObject togePrefab;
	private GameObject groundPrefab;
	private GameObject slashPrefab;
	private GameObject laderArrowPrefab;

	private GameObject lifeObj;
	private GameObject lifeRedObj;
	private GameObject apObj;
	private GameObject bossLifeObj;
	private GameObject defMessage1;
	private GameObject defMessage2;
	private GameObject destMessage;
	private GameObject backAttackMessage;
	private GameObject captureMessage;
	
	private GameObject defMiniMessage1;
	private GameObject defMiniMessage2;

	private GameObject eyePrefab;
	
	private GameObject landingPrefab;
	
	private GameObject coinPrefab;

	private messageBox msgBox;

	protected Animator animator;

	private damegeView damegeViewPrefab;

	private gauge gaugePrefab;

	private float rot;



	/// <summary>
	/// Makes InputEnemy roll a defence only once per turn; TrunStart clears it.
	/// </summary>
	private bool defFlag=false;

	public commonShot prBullet;
	public commonShot subBullet;

	private int eneFindCount=20;

	/// <summary>
	/// Update puts this effect on the acting player unit and parks it at a fixed far-off position
	/// at all other times.
	/// </summary>
	private GameObject redFlare;

	private GameObject fireObj;
	private GameObject eyeObj;
	private GameObject smookObj;
	private GameObject backFireObj;

	/// <summary>
	/// The scene must contain objects named main, life, lifeRed, scoop, ap, ui, uiLR, pr, sub,
	/// def1, def2, autoSw, trunEnd, option, Score, lifeView, def1Per and def2Per, because their
	/// components or references are used without a null check; only MessageBox may be absent.
	/// </summary>
	private void Awake()
	{
		m=GameObject.Find("main").GetComponent<main>();
		redFlare=GameObject.Find("RedFlareFX_Loop");
		lifeObj=GameObject.Find("life");
		lifeRedObj=GameObject.Find("lifeRed");
        scoopObj = GameObject.Find("scoop");

        apObj = GameObject.Find("ap");

        // Each pass overwrites bossLifeObj, so the last child becomes the life bar; with no
        // children it stays null and Update skips the bar.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            bossLifeObj = child.gameObject;
            lifeBarSr = bossLifeObj.GetComponent<SpriteRenderer>();
        }

		GameObject mbObj=GameObject.Find("MessageBox");
		if(mbObj!=null){
			msgBox=mbObj.GetComponent<messageBox>();
		}

		uiButton=GameObject.Find("ui");
		uiLRButton=GameObject.Find("uiLR");
		
		prButton=GameObject.Find("pr").GetComponent<SButton>();
		subButton=GameObject.Find("sub").GetComponent<SButton>();
		def1Button=GameObject.Find("def1").GetComponent<SButton>();
		def2Button=GameObject.Find("def2").GetComponent<SButton>();

		autoButton=GameObject.Find("autoSw").GetComponent<SButton>();
		trunEndButton=GameObject.Find("trunEnd").GetComponent<SButton>();

		optionButton=GameObject.Find("option").GetComponent<SButton>();

		// The option button starts hidden; TrunStart shows it only for an acting unit whose
		// optionData has button set.
		optionButton.renderer.enabled=false;

		coinPrefab=Resources.Load<GameObject>("coin");

		damegeViewPrefab = Resources.Load<damegeView>("damegeView");
		
		eyePrefab=Resources.Load<GameObject>("SimpleFlame(Red)");

		SmookPrefab=Resources.Load<GameObject>("Fire_03");
		
		defMessage1=Resources.Load<GameObject>("defMsg1");
		defMessage2=Resources.Load<GameObject>("defMsg2");
		backAttackMessage=Resources.Load<GameObject>("backAttackMsg");
		destMessage=Resources.Load<GameObject>("destMsg");
		captureMessage=Resources.Load<GameObject>("captureOkMsg");
		
		defMiniMessage1=Resources.Load<GameObject>("defMiniMsg1");
		defMiniMessage2=Resources.Load<GameObject>("defMiniMsg2");

        firePrefab = Resources.Load<GameObject>("Fire_02");
        explodePrefab = Resources.Load<GameObject>("Explosion01c");
		DestructionPrefab=Resources.Load<GameObject>("Destruction01");
        togePrefab = Resources.Load<GameObject>("Explosion01c");
        groundPrefab = Resources.Load<GameObject>("GroundFX_Fire01");

		slowPrefab = Resources.Load<GameObject>("slow");
		wavePrefab = Resources.Load<GameObject>("wave");
		slowNowPrefab = Resources.Load<GameObject>("slowNow");
		laderArrowPrefab = Resources.Load<GameObject>("laderArrow");
		gaugePrefab = Resources.Load<gauge>("gauge");
		
		hitPrefab = Resources.Load<GameObject>("Shockwave");

	
		BackLightPrefab = Resources.Load<GameObject>("BackLight");
		LaderPrefab = Resources.Load<GameObject>("Lader");
		
		ShieldPrefab = Resources.Load<GameObject>("DarkCircle01_5sec");

        RingPrefab = Resources.Load<GameObject>("Ring");

		baundPrefab = Resources.Load <GameObject> ("Flash01");
		slashPrefab = Resources.Load <GameObject> ("Slash09_Mesh");
		lockonPrefab = Resources.Load<lockon>("lockon");

        landingPrefab = Resources.Load<GameObject>("Landing01_1shot");
		
		moveAnimator=GetComponent<Animator>();
		
		if(moveAnimator!=null){
			moveAnimator.SetBool("moveFlag",false);
		}
		
		tm=GameObject.Find("Score").GetComponent<TextMesh>();
		tmLifeView=GameObject.Find("lifeView").GetComponent<TextMesh>();
		tmDef1Per=GameObject.Find("def1Per").GetComponent<TextMesh>();
		tmDef2Per=GameObject.Find("def2Per").GetComponent<TextMesh>();
		
		Application.targetFrameRate=30;
		
		this.rigidbody2D.drag=2.7f;
		
		// Child flame shown by Lockon only while a target is locked and eyeFlag is set.
		eyeObj=((GameObject)Instantiate(eyePrefab,Vector3.zero,Quaternion.AngleAxis(90.0f,Vector3.right)));
		eyeObj.transform.parent=this.transform;
		eyeObj.transform.localPosition=new Vector3(0,0.2f,-1);
		eyeObj.SetActive(false);
		
		backFireObj=((GameObject)Instantiate(Resources.Load<GameObject>("Torch(Blue)"),Vector3.zero,Quaternion.AngleAxis(90.0f,Vector3.right)));
		backFireObj.transform.parent=this.transform;
		backFireObj.transform.localPosition=new Vector3(0,-0.2f,-1);
		backFireObj.SetActive(false);


		// Smoke child, turned on by Damege once life falls below the capture threshold.
		smookObj=((GameObject)Instantiate(SmookPrefab,Vector3.zero,Quaternion.identity));
		smookObj.transform.parent=this.transform;
		smookObj.transform.localPosition=new Vector3(0,-0.2f,-1);
		smookObj.transform.localScale=new Vector3(0.1f,0.01f,0.1f);

		smookObj.SetActive(false);

		// Cannons get a separate base child; Update counter-rotates it every frame.
		if(shape==Shape.Cannon){
			baseObj=((GameObject)Instantiate(Resources.Load<GameObject>("base")
			                                 ,Vector3.zero,Quaternion.identity));
			baseObj.transform.parent=this.transform;
		}
		
		if(mySr==null){
			mySr=GetComponent<SpriteRenderer>();
		}

		// Runs the turn-0 reset at once, so the No 0 unit has its buttons enabled and its Ap
		// filled before the first Update.
		TrunStart(0);

		// The starting z angle. Update sets the base's local angle to baseRot minus the body's
		// angle, which keeps the base at baseRot in world space while the body turns.
		baseRot=this.transform.eulerAngles.z;
      
	}

	public int TrunNo{
		get{return No;}
		set{No=value;}
	}
	
	/// <summary>
	/// Fills life, lowers MaxAp by the option's setAp, adds 20 to kaihiRitu for Fcs, and then
	/// refills Ap. Each call subtracts setAp again: with MaxAp 1000 and setAp 200, one call leaves
	/// 800 and a second leaves 600.
	/// </summary>
	public void InitBall()
	{
        Debug.Log("InitBall");
		Life=maxLife;		
        if (optionData != null)
        {
            MaxAp -= optionData.setAp;
            switch (optionData.Action)
            {
                case OptionAction.Kasoku: break;
                case OptionAction.Lader: break;
                case OptionAction.None: break;
                case OptionAction.Fcs: kaihiRitu += 20; break;
            } 
        }
        Ap = MaxAp;
	}
	
	/// <summary>
	/// Picks the camera focus. With no focus set, it accepts pos when pos is within 3.5 of
	/// AllBalls[0] or this is a player unit. Otherwise pos replaces the focus only when it is
	/// nearer AllBalls[0]: with AllBalls[0] at the origin and the focus 4 away, a hit 2 away takes
	/// over.
	/// </summary>
	public void SetViewPoint(Vector3 pos)
	{
		
		if(m.AllBalls[0]==null){return;}
		
		if(!m.viewFlag){
			if(ClassTool.GetLength(m.AllBalls[0].transform.position,pos)<3.5f||Type==0)
			{
				m.scoop=1f;
				m.viewPoint=pos;
				m.viewFlag=true;
			}
			return;			
		}

		if(ClassTool.GetLength(m.AllBalls[0].transform.position,pos)
		   <ClassTool.GetLength(m.AllBalls[0].transform.position,m.viewPoint))
		{
			m.scoop=1f;
			m.viewPoint=pos;
			m.viewFlag=true;
			
		}
		
	}

	/// <summary>
	/// Recomputes lockonBall on every Update. A player unit on its turn takes the visible enemy
	/// nearest a point offset by ClassTool.AddArrow3d(facing, 2), starting from a 5-unit limit. An
	/// enemy locks AllBalls[0] only when that is its tgtBall. Being off turn, or below
	/// maxLife*hokakuRitu, leaves no lock.
	/// </summary>
	public void Lockon()
	{
		if(m.AllBalls==null){return;}
		lockonBall=null;
		if(m.Trun!=No||life<maxLife*hokakuRitu){
			lockonBall=null;
		}else if(Type==0){
			float len=5;
			foreach(ball bData in m.AllBalls){
				if(bData!=null&&bData!=this)
				{
					if(bData.Type!=0)
					{
						if(bData.lookFlag){
							float tmpLen=ClassTool.GetLength(
								ClassTool.AddArrow3d(
									transform.eulerAngles.z,2f)
								+transform.position,bData.transform.position);
							if(tmpLen<len){
								len=tmpLen;
								lockonBall=bData;
							}
						}
					}					
				}
			}
		}else if(tgtBall==m.AllBalls[0]){
			lockonBall=m.AllBalls[0];
		}

		// Marker lifecycle: destroy it when the lock is lost, create it (with sound 5) on a new
		// lock, and otherwise just repoint it at the current target.
		if(lockonObj!=null&&lockonBall==null){
			Destroy(lockonObj.gameObject);
			lockonObj=null;
		}
		

		if(lockonBall!=null && lockonPrefab!=null && lockonObj==null){
			lockonObj=((lockon)
                       (Instantiate(lockonPrefab,
                                    lockonBall.transform.position,Quaternion.identity)));
			ClassTool.Se(5);
		}
		
		if(lockonObj!=null){
			lockonObj.lockonBall=lockonBall;
			lockonObj.parent=this;
		}

		if(lockonBall!=null && eyeFlag){
			eyeObj.SetActive(true);
		}else{
			eyeObj.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Resets time scale and counters. Every unit also ends Start with life at maxLife and its
		// AI in the Stop state.
		lostFlag=0;
		Power=10;
		Time.timeScale=1;
		// Every LinecastNonAlloc and the Physics2DKai call share this buffer, so a cast reports at
		// most 5 hits.
		rh = new RaycastHit2D[5];
		slowCount=0;
		// Enemies start invisible, with a trigger collider so they pass through things, until
		// WaitAndCall reveals them.
		if(Type!=0){
			renderer.enabled=false;
			PolygonCollider2D pc=this.GetComponent<PolygonCollider2D>();
			pc.isTrigger=true;
			for(int i = 0;
			    i < this.transform.childCount; 
			    i++ ) {
				Transform child = this.transform.GetChild( i );
				child.gameObject.renderer.enabled=false;
				// The break hides only the first child's renderer; FindEnemy later sets the first
				// child's visibility from lookFlag.
				break;
			}
			if(baseObj!=null){
				baseObj.renderer.enabled=false;
			}
		}else{
			// Player units skip the reveal coroutine, because FixedUpdate decrements -1 to -2
			// before it compares.
			Delay=-1;
		}
		enemyAction=EnemyAction.Stop;
		life=maxLife;
	}

    /// <summary>
    /// Shows the unit 0.5 s after Delay reaches -1, then 0.2 s later makes the collider solid
    /// again, so a newly revealed enemy does not collide at once.
    /// </summary>
    IEnumerator WaitAndCall()
	{
		print("DoSomething Loop");
		
		yield return new WaitForSeconds(0.5f);
		
		print("DoSomething 2");
		this.renderer.enabled=true;

		yield return new WaitForSeconds(0.2f);
		PolygonCollider2D pc=this.GetComponent<PolygonCollider2D>();
		pc.isTrigger=false;
	}
	
	/// <summary>
	/// While a menu, pause or start screen is up, the body is put to sleep and no counters move.
	/// Otherwise the force and torque built in Update are applied once, and then acc and rot are
	/// zeroed so the next Update starts from nothing.
	/// </summary>
	void FixedUpdate () {
		if(m.isMenu() || m.isPause()||m.isStarted){ 
			this.rigidbody2D.Sleep();
			return;
		}
	    this.rigidbody2D.AddForce(acc);
		this.rigidbody2D.AddTorque(rot);
		if(hitTime<=0 && Type==0 && rd!=null){
			rd.color=Color.white;
		}
		
		// Once hitTime turns negative, the red tint set by Damege is cleared.
		if(hitTime<0){
			mySr.color=Color.white;
		}
		
		rot=0;
		// The animator parameter is written only when the moving state changes, using an
		// acceleration magnitude of 0.1 as the threshold.
		if(moveAnimator!=null){
			if(acc.magnitude>0.1f){
				if(moveStatus==false){
					moveAnimator.SetBool("moveFlag",true);
				}
				moveStatus=true; 
			}else{
				if(moveStatus==true){
					moveAnimator.SetBool("moveFlag",false);
				}
				moveStatus=false;
			}
		}
       
		acc=Vector2.zero;
		if(Power==0){
			colorFlag=true;
		}
		Power--;
		enemyCount++;
		// Delay reaches -1 exactly once, so the reveal coroutine starts a single time.
		Delay--;
		if(Delay==-1){
			StartCoroutine(WaitAndCall());
		}
	}

	
	/// <summary>
	/// The order each frame is the base, the slow factor, the action hook, the boss bar, lock-on,
	/// the timers, and then per-Type control. The final deltaTime scaling turns the per-frame input
	/// into the values FixedUpdate applies.
	/// </summary>
	void Update()
	{
		if(m.isMenu() || m.isPause()||m.isStarted){ 
			return;
		}		
		// Holds the unit idle until Delay has dropped below -5 in FixedUpdate.
		if(Delay>=-5){
			return;
		}
		eneFindCount--;
        float tmp_speed = speed;

		if(baseObj!=null){
			baseObj.transform.localPosition=Vector3.zero;
			baseObj.transform.localEulerAngles=
				new Vector3(0,0,-this.transform.eulerAngles.z+baseRot);
		}
		// A slowed unit moves at 3 percent of its speed: 720 becomes 21.6.
		if(slowObj!=null){
			tmp_speed*=0.03f;
		}
		if(action!=null){
			action();
		}
		// The bar is 5*life/maxLife wide. While hitTime is running it alternates every 4
		// commonCount ticks with a red bar drawn at life minus hitDamege. hitDamege is negative,
		// so the red bar shows the life before the hit: life 6, maxLife 10 and a hit of -2 give
		// red 4 against cyan 3.
		if (bossLifeObj != null)
		{
			bossLifeObj.SetActive(true);
			if (hitTime < 0f || m.commonCount/4%2==0)
			{
				lifeBarSr.color = new Color(.5f, 1f, 1f);
				bossLifeObj.transform.localScale =
					new Vector3(5f * life / maxLife
								, 1f, 1f);
			}
			else
			{
				lifeBarSr.color = Color.red;
				bossLifeObj.transform.localScale =
					new Vector3(5f * (life - hitDamege) / maxLife
					            , 1f, 1f);
			}
		}
		// Lockon reads other balls that may already be destroyed; the exception is swallowed so
		// the rest of Update still runs.
		try {
			Lockon();
		} catch (MissingReferenceException e) {
			// おまじない
			
		}
		wait-=Time.deltaTime*10;
		if(backFireFlag&&lookFlag)
		{
			backFireObj.SetActive(true);
		}else{
			backFireObj.SetActive(false);
		}
		switch(Type)
		{
			// Player units: the red flare follows the unit whose turn it is.
			case 0:
				if(No==m.Trun){
					redFlare.transform.position=this.transform.position;
				}else{
					redFlare.transform.position=new Vector3(88.0f,33.0f,2f);
				}
				// The condition reduces to No 0 on turn 0, or any player unit on turn 1. The bars
				// are 19 units wide at full life or Ap.
				if((No==0 && m.Trun==0)
				   ||(No==1 && m.Trun==1)
				   ||m.Trun==1){
					// During hitTime the red bar blinks with enemyCount, showing the life before
					// the hit behind the current bar.
					if(hitTime<0||enemyCount/2%2==0){
						lifeRedObj.SetActive(false);
					}else{
						lifeRedObj.SetActive(true);

						lifeRedObj.transform.localScale =
							new Vector3(19f*(life-hitDamege) / maxLife
								, 1f, 1f);

					}
					lifeObj.transform.localScale =
						new Vector3(19f*life / maxLife
							, 1f, 1f);

					apObj.transform.localScale =
						new Vector3(19f*Ap / MaxAp
							, 1f, 1f);
				}
				// A player unit other than No 0 moves the object named wingman onto itself every
				// frame and shows it.
				if(No==0){
					// nothing
				}else{
					if(wingman==null){
						wingman=GameObject.Find("wingman");
					}
					wingman.renderer.enabled=true;
					
					wingman.transform.position=this.transform.position;

				}
				
				if((No==m.Trun || No==0))
				{
					colorFlag=false;
					if(m.commonCount%10==0&&Power<0){
					}
					
					// The first pass only looks the objects up. After that the arrow and both
					// touch pads are hidden here every frame before InputPlayer runs, so a pad
					// stays visible only while a touch keeps reactivating it.
					if(yazirusi==null){
						wingman=GameObject.Find("wingman");
						wingman.renderer.enabled=false;
						yazirusi=GameObject.Find("yazirusi");
					}else{
						yazirusi.SetActive(false);
						uiButton.SetActive(false);
						uiLRButton.SetActive(false);
					}
										
					// Manual control starts only on this unit's turn and after wait has run out.
					if(m.Trun==No&&wait<0){
						InputPlayer(tmp_speed);
					}
				}
				else
				{
					if(m.Trun==No&&wait<0){
						if(autoFlag){
							tgtBall=null;
							foreach(ball bData in m.AllBalls){
								if(bData!=null)
								{
									if(bData.Type!=0)
									{
										float angle=transform.eulerAngles.z;

										if(ClassTool.GetLength(
											ClassTool.AddArrow3d(
												angle,2f)+this.transform.position,bData.transform.position)
										   <22.5f){
											tgtBall=bData;
											break;
										}
									}
								}
							}
							if(autoButton.OnePush){
								autoButton.offButton="ui_a_1";
								autoButton.Image="ui_a_1";
								autoFlag=!autoFlag;
							}
							InputEnemy(tmp_speed);
						}else{
						InputPlayer(tmp_speed);
						}
					}
				}
				break;
			// Enemies hide the touch pads and park the flare. On their turn they take as target
			// the first player unit inside lookRange of their facing with at most two colliders on
			// the line to it.
			default:
				uiButton.SetActive(false);
				uiLRButton.SetActive(false);
				redFlare.transform.position=new Vector3(44.0f,22.0f,22.0f);
				
				if(m.Trun==No && wait<0){
					foreach(ball bData in m.AllBalls){
						if(bData!=null){
							if(bData.Type==0)
							{
								if(ClassTool.CheckLook(transform.eulerAngles.z,
									                       this.transform.position,bData.transform.position,lookRange*Mathf.Deg2Rad))
								{								
									int count=
										Physics2D.LinecastNonAlloc((Vector2)this.transform.position, (Vector2)bData.transform.position,rh);
									
									// A count of 2 or less is treated as a clear line of sight;
									// more hits mean something lies in between.
									if(count<=2){
										
										tgtBall=bData;
										break;
										
									}
								}
							}
						}
					}
					// Runs even without a target; InputEnemy then spins in place and pays double
					// moveAp.
					InputEnemy(tmp_speed);
				}
				break;
		}
		
		// interval and wait fall at 10 per second and hitTime at 1 per second. damegePlus is
		// cleared only after hitTime goes negative, so the damage popup sums every hit taken
		// within 2.1 s of the last one.
		interval-=Time.deltaTime*10;
		hitTime-=Time.deltaTime;
		if(hitTime<0){
			damegePlus=0;
		}else{
			SetViewPoint(this.transform.position);
		}
		// At 4000 per second the boost thrust 1920-KasokuCount/2 reaches zero after about 0.96 s,
		// just before KasokuOver removes the boost at 1 s.
		KasokuCount+=Time.deltaTime*4000;
		// Scales this frame's input by deltaTime: at 30 fps a full 720 forward becomes about 24
		// before FixedUpdate applies it.
		rot*=Time.deltaTime;
		acc*=Time.deltaTime;
	}
	
	/// <summary>
	/// Decides which enemies this unit can see. It checks only enemies at or above the capture
	/// threshold that are not recently hit; each is hidden when outside lookRange of this unit's
	/// facing or when a block-tagged collider is among the hits on the line to it. Every other ball
	/// counts as seen. The renderers of enemies then follow lookFlag.
	/// </summary>
	public void FindEnemy(bool wingman)
	{
		
		try{
			foreach(ball bData in m.AllBalls){
				if(bData!=null)
				{
					if(bData.Type!=0 && bData.life>=bData.maxLife*bData.hokakuRitu && bData.hitTime<0){
						int count=
							Physics2D.LinecastNonAlloc((Vector2)this.transform.position, (Vector2)bData.transform.position,rh);
						bData.tmpLookFlag=true;
						if(!ClassTool.CheckLook(transform.eulerAngles.z,
						                        this.transform.position,bData.transform.position,lookRange*Mathf.Deg2Rad))
						{						

							bData.tmpLookFlag=false;
						
						}else{
							// Decrementing before the test means exactly the first count results
							// are inspected: with count 3 it checks rh[0] to rh[2] and breaks on
							// the fourth pass.
							if(count>2){
								foreach(RaycastHit2D rhs in rh)
								{
									count--;
									if(count<0){
										break;
									}
									if(rhs.collider.gameObject.tag=="block")
									{
										bData.tmpLookFlag=false;
										break;
										
										
									}
								}
							}
						}
					}else if(bData!=null){
						bData.tmpLookFlag=true;
					}
				}
			}
			// With wingman true, a result can only switch lookFlag on, so a second observer adds
			// to what the first one saw; with false the results replace lookFlag outright.
			foreach(ball bData in m.AllBalls){
				if(wingman){
					if(bData.tmpLookFlag){
						bData.lookFlag=bData.tmpLookFlag;
					}
				}else{
					bData.lookFlag=bData.tmpLookFlag;						
				}
			}

			foreach(ball bData in m.AllBalls){
				if(bData!=null){
					if(bData.Type!=0){
						
						bData.renderer.enabled=bData.lookFlag;
						for(int i = 0;
						    i < bData.transform.childCount; 
						    i++ ) {
							Transform child = bData.transform.GetChild( i );
							child.gameObject.renderer.enabled=bData.lookFlag;
							break;
						}
						if(bData.baseObj!=null){
							bData.baseObj.renderer.enabled=bData.lookFlag;
						}
					}
				}
			}
			
			
		}catch(MissingReferenceException e){
			
		}
		
	}
	
	//--------------------------------------------------------------------------------------------
	// 敵の自動操作
	//
	//----------------------------------
	private void InputEnemy(float force) {
		// Every call first charges moveAp. If that empties Ap, UseAp may already have ended the
		// turn, and the method stops.
		Vector2 v=new Vector2();

		if(!UseAp(-moveAp)){
			return;
		}
		// A unit below the capture threshold does nothing but burn 300 Ap per call, which passes
		// its turn on quickly.
		if(life<maxLife*hokakuRitu){
			UseAp(-300);
			return;
		}
		// One roll per turn: 0 gives Guard and 1 gives Kaihi, each for 300 Ap; 2 and 3 give no
		// defence.
		if(defFlag==false){
			defFlag=true;
			switch(UnityEngine.Random.Range(0,4)){
			case 0:
				defAction=DefAction.Guard;
				if(!UseAp(-300)){
					return;
				}
				break;
			case 1:
				defAction=DefAction.Kaihi;	
				if(!UseAp(-300)){
					return;
				}
				break;

			default:
				break;
			}
		}
		if(tgtBall!=null){
			int count=0;
			switch(enemyAction){
			// Move: head for goPos. After 200 steps, or within 0.3 of goPos, switch to Stop. Past
			// 130 steps, a unit that has moved less than 0.001 since its last snapshot picks a new
			// random goPos in the -10..10 box. A clear line to the target switches to Find.
			case EnemyAction.Move:
				v=goPos;
				v-=new Vector2(transform.position.x,transform.position.y);
				
				if(enemyCount>200 || v.magnitude<0.3f){
					Debug.Log("EnemyAction.Stop");
					enemyAction=EnemyAction.Stop;
					enemyCount=0;
				}
				if(enemyCount>130){
					if((oldPosition-transform.position).magnitude<0.001){
						Debug.Log("EnemyAction.No Move Re"+
						          (oldPosition-transform.position).magnitude);
						goPos=new Vector2(UnityEngine.Random.Range(-10f,10f),
						                  UnityEngine.Random.Range(-10f,10f));
						oldPosition=transform.position;
						enemyAction=EnemyAction.Move;
						enemyCount=0;
					}					
				}
				count=
					Physics2D.LinecastNonAlloc((Vector2)this.transform.position, (Vector2)tgtBall.transform.position,rh);
				if(count<=2){
					Debug.Log("EnemyAction.Find");
					if(lookFlag && eyeFlag)
					{
					}

					oldPosition=transform.position;
					enemyAction=EnemyAction.Find;
					enemyCount=0;
				}
				v.Normalize();
				// Movement still turns toward the target through ClassTool.Homing while it thrusts
				// toward goPos.
				rot=ClassTool.Homing(tgtBall.transform,this.transform,turnSpeed);
				acc+=v*force;
				break;
			// Esc: thrust away from the target at half force while turning, then go back to Move
			// after 50 steps.
			case EnemyAction.Esc:
				v= (Vector2)(tgtBall.transform.position-this.transform.position);
				v.Normalize();
				acc-=v*force/2;
				rot=-turnSpeed*0.8f;
				if(enemyCount>50){
					oldPosition=transform.position;
					enemyAction=EnemyAction.Move;
					enemyCount=0;
				}
				break;
			// Scan: turn at full turnSpeed and thrust along the facing. A clear line to the target
			// gives Find; otherwise up to 10 random points within 5 units are tried, and the first
			// one that is reachable and has a clear line to the target starts Move. After 6 steps
			// the unit moves to a random point instead.
			case EnemyAction.Scan:
				count=
					Physics2D.LinecastNonAlloc((Vector2)this.transform.position, (Vector2)tgtBall.transform.position,rh);
				Debug.Log("EnemyAction.Scan"+count);
				
				// This is a second moveAp charge on top of the one at the start of InputEnemy.
				UseAp(-moveAp);
				
				rot=turnSpeed;
				if(count<=2){
					Debug.Log("EnemyAction.Find");
					oldPosition=transform.position;
					enemyAction=EnemyAction.Find;
					enemyCount=0;
				}else{
					// Physics2DKai needs fewer than 2 hits for the path to goPos, while the line
					// from goPos to the target accepts 2 or fewer.
					for(int i=0;i<10;i++){
						goPos=new Vector2(transform.position.x+UnityEngine.Random.Range(-5f,5f),
						                  transform.position.y+UnityEngine.Random.Range(-5f,5f));
						count=Physics2DKai.LinecastNonAlloc(this.transform.position,goPos,rh);
						if(count<2)
						{

							count=
								Physics2D.LinecastNonAlloc(goPos, (Vector2)tgtBall.transform.position,rh);
							
							if(count<=2){
								Debug.Log ("Kaihi Move ");
								
								oldPosition=transform.position;
								enemyAction=EnemyAction.Move;
								enemyCount=0;
								break;
							}
						}
					}
				}

				acc=ClassTool.AddArrow(transform.eulerAngles.z,force);
				if(enemyCount>6){
					Debug.Log("EnemyAction.Move");
					goPos=new Vector2(UnityEngine.Random.Range(-10f,10f),
					                  UnityEngine.Random.Range(-10f,10f));
					oldPosition=transform.position;
					enemyAction=EnemyAction.Move;
					enemyCount=0;
				}
				break;

			// Stop: turn in place at 0.7 turnSpeed with no thrust; switch to Find on sight, or to
			// Move toward a random point after 6 steps.
			case EnemyAction.Stop:
				count=
					Physics2D.LinecastNonAlloc((Vector2)this.transform.position, (Vector2)tgtBall.transform.position,rh);
				Debug.Log("EnemyAction.Stop"+count);

				UseAp(-moveAp);
				
				rot=turnSpeed*0.7f;
				if(count<=2){
					Debug.Log("EnemyAction.Find");
					if(lookFlag && eyeFlag)
					{
					}

					oldPosition=transform.position;
					enemyAction=EnemyAction.Find;
					enemyCount=0;
				}
				acc=Vector2.zero;
				if(enemyCount>6){
					Debug.Log("EnemyAction.Move");
					oldPosition=transform.position;
					
					goPos=new Vector2(UnityEngine.Random.Range(-10f,10f),
					                  UnityEngine.Random.Range(-10f,10f));
					
					enemyAction=EnemyAction.Move;
					enemyCount=0;
				}
				break;
			// Find: home on the target and aim at a spot attackRange ahead of this unit's facing
			// from it.
			case EnemyAction.Find:
				rot=ClassTool.Homing(tgtBall.transform,this.transform,turnSpeed);
				v= (Vector2)(tgtBall.transform.position-this.transform.position);
				v-=ClassTool.AddArrow(transform.eulerAngles.z,attackRange);
				// Attack requires the unit to face nearly along the target: with turnSpeed 8, rot
				// must lie strictly between -7 and 7. Then any of 50 steps, being within 0.5 of
				// the spot, being a cannon, or Ap below 200 is enough.
				if(rot<turnSpeed-1 && rot>-turnSpeed+1)
				{
					
					if(enemyCount>50 || v.magnitude<0.5 || shape==Shape.Cannon || Ap<200)
					{
						Debug.Log("EnemyAction.Attack");
						enemyAction=EnemyAction.Attack;
						enemyCount=0;
					}
				}

				// A non-cannon unit that has moved less than 0.01 after 150 steps, or any unit
				// after 400 steps, gives up and moves to a random point.
				if((enemyCount>150&& shape!=Shape.Cannon && (oldPosition-transform.position).magnitude<0.01)||enemyCount>400){
					Debug.Log("EnemyAction.No Move"+enemyCount);
					goPos=new Vector2(UnityEngine.Random.Range(-10f,10f),
					                  UnityEngine.Random.Range(-10f,10f));
					oldPosition=transform.position;
					
					enemyAction=EnemyAction.Move;
					enemyCount=0;
				}
				v.Normalize();
				acc+=v*force;

				break;
				// The pattern is drawn once per turn, because TrunStart resets it to -1. Pattern 0
				// escapes when SubWazaAction returns false; pattern 1 escapes whenever
				// PrWazaAction returns true, which includes the cool-down case.
				case EnemyAction.Attack:
				if(attackPattern==-1){
					attackPattern=
						UnityEngine.Random.Range(0,2);
				}
				if(attackPattern==0){
					if(!SubWazaAction()){
						Esc();
					}
				}else{
					if(PrWazaAction()){
						Esc();
					}
				}
				// After 300 steps in Attack the unit goes back to scanning.
				if(enemyCount>300){
					Debug.Log("go EnemyAction.Scan");
					enemyAction=EnemyAction.Scan;
					enemyCount=0;
				}
				break;
			}
		}else{
			
			// With no target the unit spins the other way and pays double moveAp each call.
			UseAp(-moveAp*2);
			
			rot=-turnSpeed*0.8f;
			
		}
		
	}

	/// <summary>
	/// Puts the AI into Move and tries up to 10 random points within 5 units. It keeps the first
	/// one with a clear path from here (fewer than 2 hits) from which the target is hidden (more
	/// than 3 hits). If none qualifies, goPos is the last point tried. tgtBall must not be null.
	/// </summary>
	public void Esc()
	{
		enemyAction=EnemyAction.Move;
		enemyCount=0;

		for(int i=0;i<10;i++){
			goPos=new Vector2(transform.position.x+UnityEngine.Random.Range(-5f,5f),
			                  transform.position.y+UnityEngine.Random.Range(-5f,5f));
			int count=Physics2D.LinecastNonAlloc(this.transform.position,goPos,rh);
			if(count<2)
			{
				
				count=
					Physics2D.LinecastNonAlloc(goPos, (Vector2)tgtBall.transform.position,rh);
				
				if(count>3){
					Debug.Log ("Kaihi Move ");
					
					break;
				}
			}
		}

	}

	/// <summary>
	/// Resets the per-turn counters for every unit: oneShot back to 1, attack pattern undrawn, and
	/// wait at 10. Only the unit whose slot matches trun gets its defence cleared and Ap refilled.
	/// </summary>
	public void TrunStart(int trun)
	{
		shotCount=0;
		attackPattern=-1;
		oneShot=1;
		wait=10;

		defFlag=false;

		if(trun==No){
			defAction=DefAction.None;
			// Buttons are enabled and whitened only for No 0 or for a manually controlled Type 0
			// unit with No 1, the same test UseAp uses for greying them.
			if((No==0 || Type==0 && No==1 && !autoFlag)){
				subButton.Enable=true;
				prButton.Enable=true;
				subButton.ButtonColor=Color.white;
				prButton.ButtonColor=Color.white;
				def1Button.Enable=true;
				def2Button.Enable=true;
				def1Button.ButtonColor=Color.white;
				def2Button.ButtonColor=Color.white;

				trunEndButton.Enable=true;

				if(optionData!=null && optionData.button){
					optionButton.Enable=true;
					optionButton.renderer.enabled=true;
				}else{
					optionButton.renderer.enabled=false;
				}
			}

			// The auto button is shown only to a player unit with No 1.
			if(autoButton==null){
				autoButton=GameObject.Find("autoSw").GetComponent<SButton>();
			}
			autoButton.renderer.enabled=false;
			if(No==1 && Type==0){
				autoButton.renderer.enabled=true;
			}
			Ap=MaxAp;
		}else if(No==0){
			// When another slot's turn starts, the No 0 unit disables every shared button, so the
			// player cannot act during the enemy turn.
			subButton.Enable=false;
			prButton.Enable=false;
			def1Button.Enable=false;
			def2Button.Enable=false;
			trunEndButton.Enable=false;
			optionButton.Enable=false;
			optionButton.renderer.enabled=false;
		}
		// The acting player unit refreshes the defence percentages, Ap and life text.
		if(trun==No && Type==0){
			tmDef1Per.text=(bougyoRitu).ToString();
			tmDef2Per.text=(kaihiRitu).ToString();
			tm.text=Ap.ToString();
			tmLifeView.text=life.ToString();
		}
	}

	/// <summary>
	/// Writing through this property also refreshes the life text, but only for the acting player
	/// unit; writes to the life field skip the text.
	/// </summary>
	private float Life{
		set{
			life=value;
			if(m.Trun==No && Type==0){
				tmLifeView.text=life.ToString();
			}
		}
		get{
			return life;
		}
	}


	// Apの減算処理。
	// 引数：減算量
	private bool UseAp(int ap)
	{
		// Callers pass negative amounts. Ap is not clamped here until the whole side has run out.
		Ap+=ap;

		// Greying thresholds for button-owning units: a button is disabled below its cost and
		// tinted below cost plus 20. With prAp 100 and Ap 110 the button is tinted but still
		// usable. The def buttons use 320 and 300 because each costs 300.
		if(No==0 || Type==0 && No==1 && !autoFlag){
			if(Ap<prAp){
				prButton.Enable=false;
			}
			if(Ap<prAp+20){
				prButton.ButtonColor=
					new Color(0.8f,0.5f,0.5f);
			}
			
			if(Ap<subAp){
				subButton.Enable=false;
			}
			if(Ap<subAp+20){
				subButton.ButtonColor=
					new Color(0.8f,0.5f,0.5f);
			}
			
			if(Ap<320){
				def1Button.ButtonColor=
					new Color(0.8f,0.5f,0.5f);
				def2Button.ButtonColor=
					new Color(0.8f,0.5f,0.5f);
			}
			if(Ap<300){
				def1Button.Enable=false;
				def2Button.Enable=false;
			}
		}
		
		// The turn ends only when no unit sharing this No has Ap left; a teammate with Ap keeps
		// the turn going.
		if(Ap<=0){
			
			bool nxtTrunFlag=true;
			foreach(ball bData in m.AllBalls){
				if(bData!=null){
					if(bData.No==No){
						if(bData.Ap>0){
							nxtTrunFlag=false;
							break;
						}
					}
				}
			}

			// Ap is clamped to 0, the turn advances, and every live unit runs TrunStart with the
			// new turn number, so the acting side refills its Ap.
			if(nxtTrunFlag){
				Ap=0;
				m.NextTrun();

				foreach(ball bData in m.AllBalls){
					if(bData!=null){
						bData.TrunStart(m.Trun);
					}
				}
			}
		}
		if(m.Trun==No && Type==0){
			tm.text=Ap.ToString();
		}
		// Returns false once Ap is at or below zero, which tells callers to abandon the move or
		// shot.
		if(Ap<=0){
			return false;
		}else{
			return true;
		}
	}
	//--------------------------------------------------------------------------------------------
	// プレイヤーの操作
	//
	//-------------------------------	
	private void InputPlayer(float force) {
		// The touch path runs while mouse button 0 is down; the keyboard and joystick path runs
		// otherwise. Both produce xMove (strafe), zMove (forward) and KatamukiMove (turn), which
		// are rotated into world space and charged to Ap.
		bool flag_LeftRot=false;
		bool flag_RightRot=false;

    	float xMove=0;
		float zMove=0;
		float KatamukiMove=0;
		// No input is taken while a message box is showing.
		if(msgBox!=null&&msgBox.ViewFlag){
			return;
		}
		if(Input.GetMouseButton(0)){
			Vector3 mp=Input.mousePosition;
			
			for( var i=0; i<Input.touchCount; i++) {
				 
				Vector2 pos= Input.GetTouch(i).position;
	
				// Left pad: the bottom-left quarter, shortened by a seventh of the screen height.
				// On a 1080x1920 screen that is 540 by 686 pixels.
				Rect rect=new Rect(0,0,
				                   Screen.width/2,
				                   Screen.height/2-Screen.height/7);
				if(rect.Contains(pos)&& flag_LeftRot==false){
					flag_LeftRot=true;
					// The first frame inside the region sets the anchor, and later frames measure
					// the drag from it.
					if(oldPosLeft==Vector2.zero){
						oldPosLeft=pos;
					}
					Push=true;
					// Drag gain is 5 for strafe and 9 for forward, clamped to ±force/2 and to
					// -force/4..force. With force 720, a 100-pixel upward drag gives 900, which is
					// cut to 720.
					xMove=(pos.x-oldPosLeft.x)*5;
					zMove=(pos.y-oldPosLeft.y)*9;
					if(zMove>force)
					{
						zMove=force;
					}
					if(zMove<-force/4)
					{
						zMove=-force/4;
					}

					if(xMove<-force/2)
					{
						xMove=-force/2;
					}
					if(xMove>force/2)
					{
						xMove=force/2;
					}
					// Beyond 33 pixels the anchor creeps 1/30 of the way toward the finger each
					// frame, so a held drag slowly loses strength.
					if((pos-oldPosLeft).magnitude>33f){
						oldPosLeft+=(pos-oldPosLeft)/30;
					}

					uiButton.SetActive(true);
					uiButton.transform.position=
						Camera.main.ScreenToWorldPoint(new Vector3(oldPosLeft.x,
					                                           	   oldPosLeft.y,
						                                           	10));
					uiButton.transform.localRotation=
						Camera.main.transform.localRotation;
					
				}
				
				// Right pad: the bottom third of the right half; only horizontal drag is used, to
				// turn.
				rect=new Rect(Screen.width/2,0,
				              Screen.width/2,
				              Screen.height/3);
				if(rect.Contains(pos)&& flag_RightRot==false)
				{
					flag_RightRot=true;
					if(oldPosRight==Vector2.zero){
						oldPosRight=pos;
					}
					// 11 pixels of drag equal one unit of turn, clamped to ±turnSpeed: a 44-pixel
					// drag gives 4.
					KatamukiMove=(pos.x-oldPosRight.x)/11;
					if(KatamukiMove<-turnSpeed){
						KatamukiMove=-turnSpeed;
					}
					if(KatamukiMove>turnSpeed){
						KatamukiMove=turnSpeed;
					}
					if((pos-oldPosRight).magnitude>48f){
						oldPosRight+=(pos-oldPosRight)/30;
					}

					uiLRButton.SetActive(true);
					uiLRButton.transform.position=
						Camera.main.ScreenToWorldPoint(new Vector3(oldPosRight.x,
					                                           	   oldPosRight.y,
					                                           	   10));
					uiLRButton.transform.localRotation=
						Camera.main.transform.localRotation;

				}
			}
			
			// Tanks cannot strafe; the strafe input becomes extra turn at 1/25, under the same
			// ±turnSpeed clamp.
			if(shape==Shape.Tank){
				KatamukiMove+=xMove/25;
				if(KatamukiMove<-turnSpeed){
					KatamukiMove=-turnSpeed;
				}
				if(KatamukiMove>turnSpeed){
					KatamukiMove=turnSpeed;
				}
				
				xMove=0;
			}
            // While the scoop is active, turning is halved.
            if (scoopObj.activeSelf)
            {
                KatamukiMove /= 2;
            }
			
			// 向きに合わせて移動する
			float angle=transform.eulerAngles.z;
			rot-=KatamukiMove;
			// Rotates (xMove, zMove) by the body's z angle, so zMove pushes along the body's up
			// and xMove along its right. At angle 90, zMove 720 gives (-720, 0).
			float x=Mathf.Cos((-angle)*Mathf.Deg2Rad)*xMove+
				Mathf.Cos((angle+90)*Mathf.Deg2Rad)*zMove;
			float y=Mathf.Cos((angle)*Mathf.Deg2Rad)*zMove+
				Mathf.Cos((-angle+90)*Mathf.Deg2Rad)*xMove;
			
			acc+=new Vector2(x,y);
			
		}else{

			// Keyboard and joystick: the axes give the base values, and the arrow keys or joystick
			// buttons 8 to 11 then override them.
			bool movFlag=false;
			if(shape==Shape.Tank){
				KatamukiMove=-turnSpeed*Input.GetAxisRaw ("Horizontal");
				KatamukiMove+=-turnSpeed*Input.GetAxisRaw ("right stick horizontal axis");
			}else{
				KatamukiMove=turnSpeed*Input.GetAxisRaw ("right stick horizontal axis");
				xMove=force/2*Input.GetAxisRaw ("Horizontal");
			}
			// Backing up runs at a quarter of forward force, the same ratio as the touch clamp.
			zMove=force*Input.GetAxisRaw ("Vertical");
			if(zMove<0){
				zMove/=4;
			}
			movFlag=true;
			if(Input.GetKey("left") || 
			   Input.GetKey(KeyCode.JoystickButton11)){
				if(shape==Shape.Tank){
					KatamukiMove=-turnSpeed;
				}else{
					xMove=-force/2;
				}
				movFlag=true;
			}
			if(Input.GetKey("right") ||
			   Input.GetKey(KeyCode.JoystickButton9)){
				if(shape==Shape.Tank){
					KatamukiMove=turnSpeed;
				}else{
					xMove=force/2;
				}
				movFlag=true;
			}
			// Pressing forward while strafing turns the strafe into a turn in the same direction
			// and halves the strafe.
			if(Input.GetKey("up") || 
			   Input.GetKey(KeyCode.JoystickButton8)){
				zMove=force;
				if(xMove<0){
					KatamukiMove=-turnSpeed;
				}
				if(xMove>0){
					KatamukiMove=turnSpeed;
				}
				xMove*=0.5f;
				movFlag=true;
			}
			// Pressing back cancels the strafe and keeps only the turn.
			if(Input.GetKey("down") ||
			   Input.GetKey(KeyCode.JoystickButton10)){
				zMove=-force/4;
				if(xMove<0){
					KatamukiMove=-turnSpeed;
				}
				if(xMove>0){
					KatamukiMove=turnSpeed;
				}
				xMove=0;
				movFlag=true;
			}
			
			// 向きに合わせて移動する
			float angle=transform.eulerAngles.z;
			rot-=KatamukiMove;
			float x=Mathf.Cos((-angle)*Mathf.Deg2Rad)*xMove+
				Mathf.Cos((angle+90)*Mathf.Deg2Rad)*zMove;
			float y=Mathf.Cos((angle)*Mathf.Deg2Rad)*zMove+
				Mathf.Cos((-angle+90)*Mathf.Deg2Rad)*xMove;
			
			acc+=new Vector2(x,y);

			// Firing by key or m.isPmFire exists only on this path, and using the primary shot
			// locks the secondary for the rest of the turn.
			if(m.isPmFire || Input.GetKey("space") || Input.GetKey(KeyCode.JoystickButton1)){ 
				if(prButton.Enable){
					PrWazaAction();
					subButton.Enable=false;
				}
			}
		}

		if(xMove!=0||zMove!=0||KatamukiMove!=0){

			// Cost per frame is moveAp weighted by the forward and half-weighted strafe fractions,
			// plus turnAp by the turn fraction. With moveAp 3, turnAp 3 and full forward plus full
			// turn, that is -6. The cast truncates toward zero, so a total under 1 costs nothing
			// that frame.
			UseAp(
				(int)(-moveAp*Mathf.Abs(zMove)/force
				- moveAp*Mathf.Abs(xMove)/force/2
				- turnAp*Mathf.Abs(KatamukiMove)/turnSpeed
			      )
			      );
		}
		// The primary and secondary shots exclude each other: firing one disables the other's
		// button.
		if(prButton.Push){
			subButton.Enable=false;
			PrWazaAction();
		}
		if(subButton.Push){
			prButton.Enable=false;
			SubWazaAction();
		}
		
		// Guard costs 300 Ap and shows a shield for 3 s; both def buttons lock, so only one
		// defence is possible per turn.
		if(def1Button.Push && defAction==DefAction.None){
			defAction=DefAction.Guard;
			def1Button.Enable=false;
			def2Button.Enable=false;

			GameObject o = (GameObject)Instantiate(defMiniMessage2,Vector3.zero,Quaternion.identity);

			GameObject lp= (GameObject)(Instantiate(ShieldPrefab,Vector3.zero,
			                                        Quaternion.AngleAxis(70.0f,Vector3.right)));
			lp.transform.parent=this.transform;
			lp.transform.localPosition=new Vector3(0f,0f,0f);
			Destroy(lp.gameObject,3);
			UseAp(-300);
			ClassTool.Se(6);
		}

		// Kaihi also costs 300 Ap and locks both def buttons; its glow lasts 3 s and its message 5
		// s.
		if(def2Button.Push && defAction==DefAction.None){
			defAction=DefAction.Kaihi;
			def1Button.Enable=false;
			def2Button.Enable=false;
			GameObject lp= (GameObject)(Instantiate(BackLightPrefab,Vector3.zero,
			                              Quaternion.AngleAxis(90.0f,Vector3.right)));
			lp.transform.parent=this.transform;
			lp.transform.localPosition=new Vector3(0f,0f,0f);
			Destroy(lp.gameObject,3);

			lp=(GameObject)Instantiate(defMiniMessage1,
			                           Vector3.zero,
			                           Quaternion.identity);
			Destroy(lp.gameObject,5);

			UseAp(-300);
			ClassTool.Se(7);
		}
		if(autoButton.OnePush){
			autoFlag=!autoFlag;
			autoButton.offButton="ui_a_5";
			autoButton.Image="ui_a_5";
		}
		// Drains 2000 Ap. With MaxAp up to 2000 that empties this unit and ends the turn once no
		// teammate with the same No has Ap left.
		if(trunEndButton.OnePush){
			UseAp(-2000);
			ClassTool.Se (11);
		}
		// optionData.useAp is charged on every call in which Push reports true, and Scoop does not
		// disable the button.
		if (optionButton.Push){
            if (optionData != null)
            {
                UseAp(-optionData.useAp);
                switch (optionData.Action)
                {
                    case OptionAction.Kasoku: KasokuAction(); optionButton.Enable = false; break;
                    case OptionAction.Lader: LaderAction(); optionButton.Enable = false; break;
                    case OptionAction.None: break;

                    case OptionAction.Kamikaze: KamikazeAction(); optionButton.Enable = false; break;
                    case OptionAction.Scoop: ScoopAction(); break;
                }
            }
		}else{
            // The scoop is switched off on any call where optionButton.Push is false, so it lasts
            // only while the button reads as pushed.
            scoopObj.SetActive(false);
		}
		// リセット処理
		if(!flag_LeftRot){
			// Clears the anchors of pads that had no touch this call, so the next touch starts a
			// fresh drag.
			oldPosLeft= Vector2.zero;
		}
		if(!flag_RightRot){
			oldPosRight= Vector2.zero;
		}
	}

	//------------
	// 攻撃
	private bool PrWazaAction(){ 
		// Returns true without firing while cooling down or without a bullet. It returns false
		// when this turn's shot quota is used up or the Ap charge fails; shotCount rises before
		// the charge here, the reverse of SubWazaAction.
		if(interval >= 0||prBullet==null ){return true;}
		if(shotCount>=oneShot){return false;}
		shotCount++;
		if(!UseAp(-prAp)){return false;}
		colorFlag = true;
		
		// prWaza selects the pattern: 0 single shot, 1 wave, 2 slow, 5 four directions, 6 charged
		// shot, 7 five-way, 8 three-way. The values -1, 3 and 4 fire nothing, but their Ap is
		// still charged.
		switch(prWaza){
			case -1:
				break;
			case 0:
				StopAction(prBullet);
				break;
		case 1:
			WaveAction(prBullet);
			break;
		case 2:
			SlowAction(prBullet);	
			break;
		case 3:
				break;
			case 4:
				break;
			case 5:
				LaserAction(prBullet);	
				break;
			case 6:
				PowerAction(prBullet);
				break;
			case 7:
				FiveWayAction(prBullet);
				break;
			case 8:
				ThreeWayAction(prBullet);
				break;
		}
		// For player units the button locks once the quota is used up.
		if(shotCount>=oneShot && Type==0){
			prButton.Enable=false;
		}
		return true;
	}
	
	//------------
	// 攻撃
	private bool SubWazaAction(){ 
		if(interval >= 0 ||subBullet==null){return true;}
		if(shotCount>=oneShot){return false;}
		// The Ap charge comes before the quota count here, so a shot refused for lack of Ap does
		// not use the quota.
		if(!UseAp(-subAp)){return false;}
		shotCount++;
		colorFlag = true;
		
		switch(subWaza){
			
		case -1:
			break;
			case 0:
				StopAction(subBullet);
				break;
		case 1:
			WaveAction(subBullet);
			break;
		case 2:
			SlowAction(subBullet);	
			break;
		case 3:
				break;
			case 4:
				break;
			case 5:
				LaserAction(subBullet);	
				break;
			case 6:
				PowerAction(subBullet);
				break;
			case 7:
				FiveWayAction(subBullet);
				break;
			case 8:
				ThreeWayAction(subBullet);
				break;
		}
		if(shotCount>=oneShot  && Type==0){
			subButton.Enable=false;
		}
		return true;
	}
	
	/// <summary>
	/// A player unit sends SetToge (10 damage) to every enemy within 1 unit. The unit then brakes
	/// with an impulse against its own velocity.
	/// </summary>
	private void TogeAction(){
		if(Type==0){
			foreach(GameObject go in m.EneBalls){
				Vector2 dist=(Vector2)(go.transform.position-this.transform.position);
				
				if(dist.magnitude<1){
					dist.Normalize();
					go.SendMessage("SetToge");
				}
			}
		}else{
			
			
		}
		
		acc+= -this.rigidbody2D.velocity*690f/7f;
		
		SoundManager.Instance.PlaySE(7);
		Instantiate(togePrefab,transform.position,Quaternion.AngleAxis(90.0f,Vector3.right));
		return;
	}
	
	/// <summary>
	/// Only player units push: each enemy within 1.4 units receives SetAcc with zero damage and an
	/// impulse of 37000 times its mass, directed away from this unit.
	/// </summary>
	private void WaveAction(commonShot bullet){
		if(Type==0){
			foreach(GameObject go in m.EneBalls){
				Vector2 dist=(Vector2)(go.transform.position-this.transform.position);
				if(dist.magnitude<1.4f){
					dist.Normalize();
					go.SendMessage("SetAcc",new DamegeInfo(0,dist*370*100.0f*go.rigidbody2D.mass,DefAction.None));
				}
			}
		}else{
			
			
		}
		
		SoundManager.Instance.PlaySE(7);
		Instantiate(wavePrefab,transform.position,Quaternion.AngleAxis(90.0f,Vector3.right));
		interval = 10;	
		
		return;
	}
	
	/// <summary>
	/// Ends a slow 4 s after SetSlow and frees the hook for other effects.
	/// </summary>
	IEnumerator SlowOver()
		{
		yield return new WaitForSeconds(4);
		Destroy(slowObj);
		slowObj=null;
		action=null;
	}
	
	/// <summary>
	/// Keeps the slow marker on the unit while the slow lasts.
	/// </summary>
	void SlowUpdate()
	{
		slowObj.transform.position=transform.position;
	}
	
	/// <summary>
	/// A player unit sends SetSlow to every enemy within 1 unit; SetSlow ignores units that already
	/// have an active hook.
	/// </summary>
	private void SlowAction(commonShot bullet){
		
		if(Type==0){
			foreach(GameObject go in m.EneBalls){
				Vector2 dist=(Vector2)(go.transform.position-this.transform.position);
				if(dist.magnitude<1){
					go.SendMessage("SetSlow");
				}
			}
		}else{
			
		}
		SoundManager.Instance.PlaySE(15);
		
		Instantiate(slowPrefab,transform.position,Quaternion.AngleAxis(90.0f,Vector3.right));
		interval = 10;	
		
		return;
	}
	
	IEnumerator KasokuOver()
		{
		yield return new WaitForSeconds(1);
		Destroy(fireObj);
		action=null;
	}
	
	/// <summary>
	/// Points the flame from the velocity angle given by ClassTool.GetArrow, and thrusts along the
	/// facing with a strength that falls as KasokuCount grows.
	/// </summary>
	void KasokuUpdate()
	{
		fireObj.transform.eulerAngles=
			new Vector3(0,0,ClassTool.GetArrow(rigidbody2D.velocity,Vector2.zero)*180/Mathf.PI-90);
		acc+=
			ClassTool.AddArrow(transform.eulerAngles.z,1920-KasokuCount/2);
		fireObj.transform.position=transform.position;			
	}
	
	/// <summary>
	/// Does nothing while another hook is active. Resetting KasokuCount gives the full 1920 thrust
	/// on the first frame.
	/// </summary>
	private void KasokuAction(){
		if(action!=null){return;}
		fireObj=((GameObject)(Instantiate(firePrefab,transform.position,Quaternion.identity)));
		SoundManager.Instance.PlaySE(14);
		KasokuCount=0;
		action=new delegateAction(KasokuUpdate);

		StartCoroutine(KasokuOver());
	}

	/// <summary>
	/// Spawns the kamikaze shot 1 s after activation with type 0, then destroys this unit through
	/// PlayerDed 2.3 s later.
	/// </summary>
	IEnumerator KamikazeOver()
	{
		yield return new WaitForSeconds(1f);
		commonShot kakuPrefab=
			Resources.Load<commonShot>("kamikaze");
		commonShot go=
			(commonShot)Instantiate(kakuPrefab,transform.position,Quaternion.identity);
		go.type=0;
		go.FallTime(0);
		yield return new WaitForSeconds(2.3f);
		PlayerDed();
	}

	private void KamikazeAction(){
		ClassTool.Se(21);
		
		StartCoroutine(KamikazeOver());
	}

	private GameObject scoopObj;
	public GameObject baseObj;
	public float baseRot=0;

    /// <summary>
    /// Sets m.scoop to 7 and attaches the shared scoop object to this unit; InputPlayer hides it
    /// again on calls where the option button is not pushed.
    /// </summary>
    private void ScoopAction()
    {
        m.scoop = 7;
        scoopObj.transform.parent = this.transform;
        scoopObj.transform.localPosition = Vector3.zero;
        scoopObj.transform.localRotation = Quaternion.identity;
        scoopObj.SetActive(true);
    }

	/// <summary>
	/// Places an arrow 2 units from this unit toward every enemy, rotated to point at it; the radar
	/// effect lasts 7 s.
	/// </summary>
	private void LaderAction(){
		ClassTool.Se(17);

		GameObject lp= (GameObject)(Instantiate(LaderPrefab,transform.position,
		                                        Quaternion.AngleAxis(90.0f,Vector3.right)));
		Destroy(lp.gameObject,7);

		foreach(ball bData in m.AllBalls){
			if(bData!=null && bData.Type!=0){
				Vector3 lenV=
					bData.transform.position-this.transform.position;
				lenV.Normalize();
				lenV*=2;
				GameObject arrow=(GameObject)Instantiate(laderArrowPrefab,
				                                         transform.position+lenV,
				                                         Quaternion.identity);
				arrow.transform.eulerAngles=
					new Vector3(0,0,ClassTool.GetArrow(new Vector2(lenV.x,lenV.y),Vector2.zero)*Mathf.Rad2Deg);
			}
		}
	}

	/// <summary>
	/// Three shots at facing -20, 0 and +20 degrees, each spawned 0.4 ahead in its own direction;
	/// oneShot and interval end up taken from the last shot.
	/// </summary>
	private void ThreeWayAction(commonShot bullet){
		commonShot pj;
		float ang=transform.eulerAngles.z-20;
		for(int i=0;i<3;i++){
			
			
			pj=(commonShot)Instantiate(bullet,transform.position+
			                           			ClassTool.AddArrow3d(ang,0.4f),Quaternion.identity);
			
			pj.transform.eulerAngles=new Vector3(0,0,ang);
			
			pj.acc=ClassTool.AddArrow(ang,pj.speed);
			pj.parent=this;
			pj.type=Type;
			ang+=20;
			oneShot=pj.oneShot;
			interval = pj.rapid;
		}
	}
	
	/// <summary>
	/// Five shots from -30 to +30 degrees in 15-degree steps.
	/// </summary>
	private void FiveWayAction(commonShot bullet){
		commonShot pj;
		float ang=transform.eulerAngles.z-30;
		for(int i=0;i<5;i++){
			pj=(commonShot)Instantiate(bullet,transform.position+
				ClassTool.AddArrow3d(ang,0.4f),Quaternion.identity);
			pj.transform.eulerAngles=new Vector3(0,0,ang);
			pj.acc=ClassTool.AddArrow(ang,pj.speed);
			pj.parent=this;
			pj.type=Type;
			ang+=15;
			oneShot=pj.oneShot;
			interval = pj.rapid;
		}
	}
	
	/// <summary>
	/// Four shots at 45, 135, 225 and 315 degrees relative to the facing.
	/// </summary>
	private void LaserAction(commonShot bullet){
		commonShot pj;
		float ang=transform.eulerAngles.z+45;
		for(int i=0;i<4;i++){
			pj=(commonShot)Instantiate(bullet,transform.position+
				ClassTool.AddArrow3d(ang,0.4f),Quaternion.identity);
			pj.transform.eulerAngles=new Vector3(0,0,ang);
			pj.acc=ClassTool.AddArrow(ang,pj.speed);
			pj.parent=this;
			pj.type=Type;
			ang+=90;
			oneShot=pj.oneShot;
			interval = pj.rapid;
		}
	}

	private void StopAction(commonShot bullet){
		commonShot pj=(commonShot)Instantiate(bullet,transform.position+
			ClassTool.AddArrow3d(transform.eulerAngles.z,0.4f),Quaternion.identity);
		// The shot direction gets a random offset between -bure and bure around the facing.
		pj.acc=ClassTool.AddArrow(transform.eulerAngles.z+UnityEngine.Random.Range(bure,-bure),pj.speed);
		pj.type=Type;
		pj.parent=this;
		pj.transform.eulerAngles=this.transform.eulerAngles;
		SoundManager.Instance.PlaySE(pj.playSE);
		interval = pj.rapid;
		oneShot=pj.oneShot;

	}

	/// <summary>
	/// Fires a shot with FallTime(time) set. Enemies call it directly with time 1; player units
	/// reach it through the gauge object.
	/// </summary>
	public void CallPowerAction(commonShot bullet,float time){
		commonShot pj=(commonShot)Instantiate(bullet,transform.position,Quaternion.identity);
		pj.acc=ClassTool.AddArrow(transform.eulerAngles.z,pj.speed+0.1f);
		pj.type=Type;
		pj.parent=this;
		pj.FallTime(time);
		pj.transform.eulerAngles=this.transform.eulerAngles;
		SoundManager.Instance.PlaySE(11);
		interval = pj.rapid;
		oneShot=pj.oneShot;
	}

	public float bure;
	
	//------------
	// プレイヤー攻撃
	private void PowerAction(commonShot bullet){
		// A player unit opens a gauge, passing itself and the bullet to it; an enemy fires at
		// once.
		if(Type==0){
			gauge gs=(gauge)Instantiate(gaugePrefab,Vector3.zero,Quaternion.identity);
			gs.SetAction(this,bullet);
		}else{
			CallPowerAction(bullet,1);
		}
		SoundManager.Instance.PlaySE(11);	
		oneShot=1;
	}

	private void SetNo(float no){
	}

	/// <summary>
	/// Receives hits through SendMessage. Armor is subtracted first, with a floor of 0, so Armor 1
	/// turns a 1-damage hit into nothing.
	/// </summary>
	private void SetAcc(DamegeInfo d){
		d.damege-=Armor;
		if(d.damege<=0){
			d.damege=0;
		}

		damegeView tmp;
		// The knockback is applied at 1/22 of the sent impulse.
		acc+=d.acc/22;
		
		// The defence applies only when the hit carries the same DefAction as this unit; a hit
		// carrying None on a guarding unit takes the unmatched branch below.
		if(d.defAction==defAction){
			switch(defAction){
				case DefAction.None:
					Damege(null,-d.damege);
					tmp=(damegeView)
						(Instantiate(damegeViewPrefab,transform.position,
					                 Quaternion.AngleAxis(m.mainCamera.transform.eulerAngles.z,Vector3.forward)));
					Destroy(tmp.gameObject,3);
					damegePlus+=d.damege;
					tmp.SetDamage(damegePlus);
					break;
				case DefAction.Guard:
					Instantiate(defMessage1,transform.position,
				            Quaternion.AngleAxis(m.mainCamera.transform.eulerAngles.z,Vector3.forward));
					// Guard scales damage by bougyoRitu/100. With bougyoRitu 30, a 10-damage hit
					// becomes 3.
					Damege(null,-(int)(d.damege*bougyoRitu/100));
					tmp=(damegeView)
						(Instantiate(damegeViewPrefab,transform.position,
					                 Quaternion.AngleAxis(m.mainCamera.transform.eulerAngles.z,Vector3.forward)));
					Destroy(tmp.gameObject,3);
					damegePlus+=(int)(d.damege*bougyoRitu/100);
					tmp.SetDamage(damegePlus);

					ClassTool.Se(6);
					break;
				case DefAction.Kaihi:
					// Random.Range(0,100) returns 0..99, so with kaihiRitu 30 the hit lands on
					// rolls 31..99, 69 of 100; otherwise no damage is taken and the miss message
					// appears.
					if(UnityEngine.Random.Range(0,100)>kaihiRitu){
						Damege(null,-d.damege);
						tmp=(damegeView)
							(Instantiate(damegeViewPrefab,transform.position,
						                 Quaternion.AngleAxis(m.mainCamera.transform.eulerAngles.z,Vector3.forward)));
						Destroy(tmp.gameObject,3);
						damegePlus+=d.damege;
						tmp.SetDamage(damegePlus);

						ClassTool.Se(7);
					}else{
						Instantiate(defMessage2,transform.position,
					            Quaternion.AngleAxis(m.mainCamera.transform.eulerAngles.z,Vector3.forward));
					}
					break;
			}
		}else{
			float angle=
				ClassTool.Sabun(ClassTool.GetArrow(Vector2.zero,d.acc),transform.eulerAngles.z*Mathf.Deg2Rad);
				// A hit from more than 120 degrees off the facing, in either direction, does
				// triple damage: 4 becomes 12.
				if(angle>120*Mathf.Deg2Rad||angle<-120*Mathf.Deg2Rad){
					d.damege*=3;
					GameObject lock_msg
						=(GameObject)Instantiate(backAttackMessage,
						                         transform.position+new Vector3(0,0.2f,0),
						                         Quaternion.AngleAxis(m.mainBall.transform.eulerAngles.z,Vector3.forward));
					Destroy(lock_msg,5);
				}
			Damege(null,-d.damege);
			tmp=(damegeView)
				(Instantiate(damegeViewPrefab,transform.position,
				             Quaternion.AngleAxis(m.mainCamera.transform.eulerAngles.z,Vector3.forward)));
			Destroy(tmp.gameObject,3);
			damegePlus+=d.damege;
			tmp.SetDamage(damegePlus);
		}
	}
	
	/// <summary>
	/// Starts a slow only when no other hook is active.
	/// </summary>
	private void SetSlow(){
		if(action==null){
			slowObj=(GameObject)Instantiate(slowNowPrefab,
			                                transform.position,Quaternion.AngleAxis(90.0f,Vector3.right));
			slowCount=220;
			action=new delegateAction(this.SlowUpdate);
			StartCoroutine(SlowOver());
		}
	}
	
	/// <summary>
	/// A fixed 10 damage, ignoring Armor.
	/// </summary>
	private void SetToge(){
		
		Damege(null,-10);
	}
	
	/// <summary>
	/// Also retags the object as eneBall.
	/// </summary>
	private void SetType(int t){
		Type=t;
		tag="eneBall";
	}
	
	/// <summary>
	/// Time runs at 0.3 and WaitForSeconds uses scaled time, so the 1.1 s wait lasts about 3.7 real
	/// seconds. The coroutine then saves the counters, loads the gameover scene and destroys this
	/// unit.
	/// </summary>
	IEnumerator WaitAndOver(){
		Time.timeScale=0.3f;
		print("DoSomething Loop");
		
		yield return new WaitForSeconds(1.1f);
		
		print("DoSomething 2");
		
		GlobalParam.GetInstance().overCount++;
      	GlobalParam.GetInstance().stageSelectFlag=true;
		GlobalParam.GetInstance().Save();
		Time.timeScale=1;
		ClassTool.LoadLevel("gameover");
		Lost();
		m.InitBall();
	}
	
	/// <summary>
	/// Waits in real time, ignoring Time.timeScale, by polling realtimeSinceStartup once per frame.
	/// </summary>
	IEnumerator WaitForSecondsIgnoreTimeScale (float pauseTime) {
		float pauseFinishTime = Time.realtimeSinceStartup + pauseTime;
		while ( Time.realtimeSinceStartup < pauseFinishTime ) {
			yield return 0;
		}
	}

	/// <summary>
	/// Heals through the Life property, capped at maxLife.
	/// </summary>
	public void Repair(int damege){
		Life+=damege;
		if(Life>maxLife){
			Life=maxLife;
		}
		if(rd!=null){
			rd.color=Color.green;
		}
	}


	/// <summary>
	/// damege is signed: negative hurts and is also stored as hitDamege for the life bars. A dead
	/// unit ignores further calls.
	/// </summary>
	void Damege(Collision2D collision,int damege){
		if(life<=0){
			return;
		}
		mySr.color=Color.red;

		Life += damege;
		hitDamege=damege;

		// Starts the 2.1 s hit window that drives the bar blink, the damage popup total and the
		// camera focus.
		hitTime=2.1f;

		// A hit wakes an idle enemy, which switches to Find against AllBalls[0].
		if(enemyAction==EnemyAction.Stop){
			tgtBall=m.AllBalls[0];
			enemyAction=EnemyAction.Find;
		}

		if(rd!=null){
			rd.color=Color.red;
		}
		// Between 0 and the capture threshold (life below 2 with maxLife 10 and hokakuRitu 0.2)
		// the unit smokes, and an enemy shows a capture prompt for 3 s.
		if(life>0 && life < maxLife*hokakuRitu){
			smookObj.SetActive(true);
			if(Type!=0){
				captureObj=(GameObject)Instantiate(captureMessage,transform.position,
				                                   Quaternion.AngleAxis(m.mainBall.transform.eulerAngles.z,Vector3.forward));
				Destroy(captureObj,3);
			}
		}

		if(life <=0){
			m.guake=0.3f;
			SetViewPoint(this.transform.position);
			if(m.mainBall!=null)
			{
				Instantiate(destMessage,transform.position,
				            Quaternion.AngleAxis(m.mainBall.transform.eulerAngles.z,Vector3.forward));
			}
			if(captureObj!=null){
				Destroy (captureObj);
			}
			Life=0;
			GameObject g;
			switch(Type){
				case 0:
				PlayerDed();
				break;
				case 1:
				g=((GameObject)(Instantiate(explodePrefab,transform.position,
			                              Quaternion.AngleAxis(90.0f,Vector3.right))));
				Destroy(g.gameObject,3);
				SoundManager.Instance.PlaySE(1);

				m.BallDestroyed(this);
				Lost();
				m.InitBall();
				break;
			case 3:
				
				SoundManager.Instance.PlaySE(1);
				g=((GameObject)(Instantiate(explodePrefab,transform.position,
			                              Quaternion.AngleAxis(90.0f,Vector3.right))));
				Destroy(g.gameObject,3);
				
				// Type 3 also sets m.ballnumber to 1 and drops a coin after it is destroyed.
				m.ballnumber=1;
				
				m.BallDestroyed(this);
				Lost();
				m.InitBall();
						g=((GameObject)(Instantiate(coinPrefab,transform.position,
			                              Quaternion.identity)));
				break;
				case 2:
				SoundManager.Instance.PlaySE(1);
				g=((GameObject)(Instantiate(explodePrefab,transform.position,
			                              Quaternion.AngleAxis(90.0f,Vector3.right))));
				Destroy(g.gameObject,3);

				m.BallDestroyed(this);
				Lost();
				m.InitBall();
				break;
			}
		}else
		{
			SoundManager.Instance.PlaySE(27);
			// A surviving hit plays sound 27 and shows an effect at the first contact point when a
			// collision was passed in.
			if(collision!=null&&hitPrefab!=null)
			{

				GameObject g;
				g=((GameObject)
	                Instantiate(hitPrefab, collision.contacts[0].point,
	                            Quaternion.AngleAxis(90.0f,Vector3.right)));
				Destroy(g.gameObject,3);	
			}

		}
		
		// Player units refresh the life text whether or not they are acting.
		if(Type==0){
			tmLifeView.text=life.ToString();
		}
	}

	/// <summary>
	/// On leaving contact with a unit tagged objectName[0] or [1], this flashes a bounce effect.
	/// </summary>
	void OnCollisionExit2D(Collision2D collision) {
		if(collision.gameObject.tag=="NoHit")
		{
			return;
		}
		if(collision.gameObject.tag==objectName[0].ToString()
		   ||collision.gameObject.tag==objectName[1].ToString()){
			GameObject g = ((GameObject)(Instantiate
				(baundPrefab,transform.position,Quaternion.AngleAxis(90.0f,Vector3.right))));
			Destroy(g.gameObject,3);
			if(Type==0){
				SoundManager.Instance.PlaySE(0);
			}
			// Outside a hit window the bounce costs 1 damage. Damege sets hitTime to 2.1, but the
			// next line shortens it to 0.4, so further bounces within 0.4 s are free.
			if(hitTime<0){
				if(Type==0||Type==3){
					nextAcc+=collision.gameObject.rigidbody2D.velocity*1390f;
				}else{
					nextAcc+=collision.gameObject.rigidbody2D.velocity*990f;
				}
				Damege(null,-1);
			}
			hitTime=0.4f;
		}
	}
	
	/// <summary>
	/// Removes this enemy and credits the capture to the index of the first prefab in commonData
	/// plBalls whose name equals this object's name, so that list's order decides which counter
	/// rises.
	/// </summary>
	public void Capture(){
		ClassTool.Se(24);
		
		GameObject g = ((GameObject)(Instantiate
        	        	(Resources.Load<GameObject>("captureMsg"),transform.position
        	             ,Quaternion.AngleAxis(m.mainBall.transform.eulerAngles.z,Vector3.forward))));
		Destroy(g.gameObject,8);
		
		g = ((GameObject)(Instantiate
        	        	(Resources.Load<GameObject>("Confetti2"),transform.position
        	             ,Quaternion.AngleAxis(m.mainBall.transform.eulerAngles.z,Vector3.forward))));
		Destroy(g.gameObject,8);
		
		m.BallDestroyed(this);
		Lost();
		m.InitBall();

		int tmp=0;
		foreach(GameObject ens in commonData.GetInstance().plBalls){
			if(ens.name==this.gameObject.name)
			{
				GlobalParam.GetInstance().capture[tmp]+=1;
				break;
			}
			tmp++;
		}
      	GlobalParam.GetInstance().getCap++;
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if(m.isMuteki){return;}
		if(collision.gameObject.tag=="NoHit")
		{
			return;
		}
		if(collision.gameObject.tag==objectName[0].ToString()
		   ||collision.gameObject.tag==objectName[1].ToString())
		{
			ball b=collision.gameObject.GetComponent<ball>();
			// A player unit touching a weakened enemy captures it at once.
			if(Type==0 && b.life<b.maxLife*b.hokakuRitu && b.Type!=0){
				b.Capture();
			}
			
		}else{
			
		switch(collision.gameObject.name)
		{
		case "NoHit": 
			break;
		default:
				Vector2 v=collision.relativeVelocity;
				// Delegate equality compares method and target, so this test fails while
				// KasokuUpdate is installed. A fast impact (relative speed above 6 minus mass,
				// that is 5 for mass 1) without a boost produces nothing here; any other impact
				// shows the hit effect.
				if(v.magnitude>6-this.rigidbody2D.mass
					&& action!=new delegateAction(KasokuUpdate)){
				}else{
				if(collision!=null&&hitPrefab!=null)
				{
						SoundManager.Instance.PlaySE(27);
					GameObject g;
		            g=((GameObject)
		                Instantiate(hitPrefab, collision.contacts[0].point,
		                            Quaternion.AngleAxis(90.0f,Vector3.right)));
						Destroy(g.gameObject,3);	
						// An AI that bumps into something after at least 6 steps in its state goes
						// to a random point.
						if(enemyCount>6){
							Debug.Log("BlockHit Move");
							oldPosition=transform.position;
							goPos=new Vector2(UnityEngine.Random.Range(-10f,10f),
							                  UnityEngine.Random.Range(-10f,10f));
							
							enemyAction=EnemyAction.Move;
							enemyCount=0;
						}
				}				
				}
			break;
		// block1 and block3 always show the hit effect and redirect the AI in the same way.
		case "block3":
		case "block1":
				if(collision!=null&&hitPrefab!=null)
				{
						SoundManager.Instance.PlaySE(27);
					GameObject g;
		            g=((GameObject)
		                Instantiate(hitPrefab, collision.contacts[0].point,
		                            Quaternion.AngleAxis(90.0f,Vector3.right)));
						Destroy(g.gameObject,3);
						if(enemyCount>6){
							Debug.Log("BlockHit Move");
							
							oldPosition=transform.position;
							goPos=new Vector2(UnityEngine.Random.Range(-10f,10f),
							                  UnityEngine.Random.Range(-10f,10f));
							
							enemyAction=EnemyAction.Move;
							enemyCount=0;
							
						}
				}
			break;
		// block2 is harmless to enemies, but a player unit touching it is destroyed.
		case "block2":
				if(Type!=0){
					if(collision!=null&&hitPrefab!=null)
					{
							SoundManager.Instance.PlaySE(27);
						GameObject g;
			            g=((GameObject)
			                Instantiate(hitPrefab, collision.contacts[0].point,
			                            Quaternion.AngleAxis(90.0f,Vector3.right)));
							Destroy(g.gameObject,3);	
						}
				}
			else{
					PlayerDed();
					break;
			}
			break;
		}		
		}
	}
		
	/// <summary>
	/// No 0 starts the game-over sequence and makes the game ignore further collisions. Any other
	/// unit is removed, maxTrun shrinks by one, and the turn numbers are shifted.
	/// </summary>
	void PlayerDed(){
		Instantiate(DestructionPrefab,transform.position,Quaternion.AngleAxis(90.0f,Vector3.right));
		ClassTool.Se(30);
		lostFlag=10;
		m.guake=3;
		if(No==0)
		{
			m.lockObj=this;
			m.isMuteki=true;
			StartCoroutine(WaitAndOver());
			redFlare.transform.position=new Vector3(44.0f,22.0f,22.0f);
			if(SoundManager.Instance!=null)
			{
				SoundManager.Instance.StopBGM();
			}
		}else{
			Lost();
			m.InitBall(true);
			m.maxTrun--;
			// The turns from this unit's on move down one; the player's turn stays.
			if(m.Trun>=No){m.Trun--;}
		}
	}

	/// <summary>
	/// Destroys the effects this unit owns and clears the hook before destroying its GameObject.
	/// </summary>
	private void Lost(){
		if(fireObj!=null)
		{
			Destroy(fireObj);
			fireObj=null;
		}
		if(slowObj!=null)
		{
			Destroy(slowObj);
			slowObj=null;
		}

		if(lockonObj!=null){
			Destroy(lockonObj.gameObject);
		}
		if(baseObj!=null){
			Destroy(baseObj);
		}

		action=null;
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Counts down in seconds from the last hit; a negative value means the unit is not in a hit
	/// window.
	/// </summary>
	public float hitTime=0;
	/// <summary>
	/// Signed amount of the last hit, negative for damage.
	/// </summary>
	private int hitDamege=0;
	/// <summary>
	/// Running total shown in the damage popup, cleared once hitTime goes negative.
	/// </summary>
	private int damegePlus=0;
	
	private float nearTime=0;
	public bool eyeFlag=false;
	
	private float KasokuCount=0;
	
	private main m;

	public int prWaza=0;
	public int subWaza=0;

	private int slowCount=0;

	public float attackRange=3;

	public int Armor=1;

	public int lookRange=50;

	/// <summary>
	/// Ap cost of full movement per frame; the enemy AI charges it on every call.
	/// </summary>
	public int moveAp=3;
	/// <summary>
	/// Ap costs of the primary and secondary shots; UseAp greys their buttons against these values.
	/// </summary>
	public int prAp=100;
	public int subAp=100;

	public int bunretuCount=2;
	
	private Vector2 goPos=new Vector2 ();

	/// <summary>
	/// Passed to the input methods as force, before the deltaTime scaling at the end of Update.
	/// </summary>
	public float speed=720;
	
	private float life=0;

	private SpriteRenderer rd;

	private SpriteRenderer mySr;
	private SpriteRenderer lifeBarSr;

	private GameObject disp;
	/// <summary>
	/// Shared hit buffer of five entries, allocated in Start.
	/// </summary>
	private RaycastHit2D[] rh;

	public ball lockonBall; 

	public float maxLife=10f;
	
	/// <summary>
	/// Shots allowed per turn, reset to 1 at turn start and then taken from the last bullet fired.
	/// </summary>
	private int oneShot =0;
	private int shotCount=0;

	public bool lookFlag=true;
	/*
	 * 視界判定用
	 */
	public bool tmpLookFlag=true;
	/// <summary>
	/// Shows the back flame only while lookFlag is also set.
	/// </summary>
	public bool backFireFlag=false;
	private Animator moveAnimator;
	private bool moveStatus=false;
	/// <summary>
	/// -1 means no pattern has been drawn this turn; Attack then draws 0 or 1.
	/// </summary>
	private int attackPattern=-1;

	private TextMesh tm;
	private TextMesh tmLifeView;
	private TextMesh tmDef1Per;
	private TextMesh tmDef2Per;

	/// <summary>
	/// Percent threshold for Kaihi: a hit is avoided when Random.Range(0,100) is at or below it.
	/// </summary>
	public float kaihiRitu=30;
	/// <summary>
	/// Percent of damage still taken under Guard.
	/// </summary>
	public float bougyoRitu=30;

	/// <summary>
	/// Fraction of maxLife below which a unit can be captured and its AI only burns Ap.
	/// </summary>
	public float hokakuRitu=0.2f;

	public int[]	gatya=new int[3];
}
