/*
 * Runs one battle scene: a stage-select menu, the turn-based sortie it starts, and the camera that
 * follows the active ball. Awake hides the battle HUD and loads the saved stage. Update then
 * either steps the menu stage number through loadstage, or steers the camera toward the ball whose
 * TrunNo matches Trun; this second path runs once StartButton has spawned the player (and an
 * optional wingman) and InitBall has ordered the balls into allBalls. NextTrun cycles Trun through
 * maxTrun turns, and the last turn belongs to the enemies. BallDestroyed counts enemies down from
 * the number loadstage found. At zero it records rewards and unlocks in GlobalParam, saves, and
 * moves on to the Clear scene.
 */
using UnityEngine;
using System.Collections;

public class main : MonoBehaviour
{
    //ステージの数
    public int maxstage;
    //ステージの番号
    public int stagenumber = 1;
    //バーのプレハブ
    public GameObject bar;
    //味方のターンを表すプレハブ
    public GameObject wingmanTrun;
    //敵のターンを表すプレハブ
    public GameObject enemyTrun;
    //敵のターンを表示するオブジェクト
    private GameObject enemyTrunObj;
    //ボールのオブジェクト
    private GameObject ball;
    //ステージのオブジェクト
    public GameObject stage;
    //ゲーム中かどうか
    private bool isstarted;
    //Menuのフラグ
    private bool ismenu = true;
    //ポーズのフラグ
    private bool ispause;
    //破棄するフラグ
    private bool isDestroy;
    //どのステージに何匹の敵がいるのかを記録する
    public int[] eneBall;
    //ブロックの数のカウント
    private int blocknumber;
    //ボールの数のカウント
    public int ballnumber;
    //ターンの最大値
    public int maxTrun;
    //発射フラグ
    public bool isPmFire;
    //無敵フラグ
    public bool isMuteki;
    //左のテクスチャ
    public Texture2D LeftTexture;
    //スタートのテクスチャ
    public Texture2D StartTexture;
    //右のテクスチャ
    public Texture2D RightTexture;
    //メニューのテクスチャ
    public Texture2D MenuTexture;
    //再開のテクスチャ
    public Texture2D ResumeTexture;
    //共通カウント。FixedUpdateが呼ばれた回数のこと。
    public int commonCount;
    //ステージの矢印
    private SpriteRenderer yazirusi;
    //ステージごとの敵の数
    public int[] stageEnemys;
    //メッセージのオブジェクト
    private GameObject MessageObj;
    //ステージのオブジェクト
    private GameObject StageObj;
    //自機のオブジェクト
    private GameObject life;
    //左へのキーフラグ
    private bool leftKey = false;
    //右へのキーフラグ
    private bool rightKey = false;
    //左を押した状態
    private bool leftPush = false;
    //右を押した状態
    private bool rightPush = false;
    //ターン
    public int Trun;
    //ステージ資料のプレハブ
    private GameObject prefab;

    //カメラが回転する度合い
    public float lookRet = 0;
    //何秒ごとに矢印を表示するか
    public int lookViewCount = 0;
    //ダミー機用のプレハブ
    public GameObject dammyPrefab;
    //カメラオブジェクト
    public GameObject mainCamera;
    //カメラオブジェクト
    GameObject uiCamera;
    //プレイヤーのボールオブジェクト
    public ball mainBall;
    //最初の視点座標
    Vector3 cameraPos;
    //カメラの角度
    float cameraRot;
    //ボールの配列
    ball[] allBalls;
    //視線表示
    LineRenderer line;
    //ステージ数テキスト
    TextMesh tm;

    //ボールを見る点のオフセット
    public Vector3 viewPoint = new Vector3(0, 0, 0);
    //ビューを強制する
    public bool viewFlag = false;
    //画面の揺れ
    public float guake = 0;
    //スコープが覗く最大値
    public float scoop = 2.1f;
    //ロック対象
    public ball lockObj;

    //ボールの配列
    public ball[] AllBalls
    {
        // Null until InitBall has run. Index 0 is the first player ball, other player balls
        // follow, and enemies come last.
        get
        {
            return allBalls;
        }
    }
    //ボールの配列
    private GameObject[] eneBalls;

    /// <summary>
    /// Holds the enemy GameObjects in stage-child order, filled by InitBall; null before the first
    /// call.
    /// </summary>
    public GameObject[] EneBalls
    {
        get
        {
            return eneBalls;
        }
    }

    /// <summary>
    /// Shorthand that takes every plBall-tagged object, as StartButton does.
    /// </summary>
    public void InitBall()
    {
        InitBall(false);
    }

    /// <summary>
    /// Rebuilds allBalls with player balls first and enemies after, and hands out turn numbers.
    /// Player i gets TrunNo i, and every enemy shares a TrunNo equal to the count of player balls
    /// taken. Example: two plBall objects and three eneBall children give TrunNo 0,1,2,2,2. This
    /// matches NextTrun, where maxTrun is the player turns plus one, so the enemy turn is maxTrun -
    /// 1.
    /// </summary>
    public void InitBall(bool firstPlayerOnly)
    {
        Debug.Log("InitBall");

        GameObject[] allBallsTmp = GameObject.FindGameObjectsWithTag("plBall");
        int enemyBallCount = 0;
        // Only direct children of the stage tagged eneBall are counted; deeper descendants are not
        // visited.
        for (int i = 0; i < stage.transform.childCount; i++)
        {
            Transform child = stage.transform.GetChild(i);
            if (child.gameObject.tag == "eneBall")
            {
                enemyBallCount++;
            }
        }
        // Size is enemy children plus either one player ball (firstPlayerOnly true) or every "plBall"-tagged
        // object; the trim below drops any unused slots.
        ball[] allBalls2 = new ball[enemyBallCount + (firstPlayerOnly ? 1 : allBallsTmp.Length)];
        eneBalls = new GameObject[enemyBallCount];
        int co = 0;

        if (allBallsTmp != null)
        {
            // The camera starts on the first plBall returned by the tag search.
            cameraPos = allBallsTmp[0].transform.position;
            mainCamera.transform.position = cameraPos;

            foreach (GameObject obj in allBallsTmp)
            {
                ball ba = obj.GetComponent<ball>();
                allBalls2[co] = ba;
                allBalls2[co].TrunNo = co;

                // Player balls after the first get a bluish tint, while the first keeps its own
                // material color.
                if (0 != co)
                {
                    allBalls2[co].renderer.material.color = new Color(0.6f, 0.7f, 1f);
                }
                co++;
                // With firstPlayerOnly set, only the first player ball is taken, so the array holds exactly
                // one player entry.
                if (firstPlayerOnly)
                {
                    break;
                }
            }
            // max marks where enemies begin, so co - max indexes eneBalls from 0.
            int max = co;
            for (int i = 0; i < stage.transform.childCount; i++)
            {
                Transform child = stage.transform.GetChild(i);
                if (child.gameObject.tag == "eneBall")
                {
                    ball ba = child.gameObject.GetComponent<ball>();
                    allBalls2[co] = ba;
                    Debug.Log("allBallsTmp[i]:" + allBalls2[co]);
                    if (allBalls2[co] == null)
                    {
                        Debug.LogError("allBallsTmp[i]:NULL");
                    }
                    // All enemies share one turn number, so they all match Trun on the same turn.
                    allBalls2[co].TrunNo = max;
                    allBalls2[co].renderer.material.color = new Color(1f, 0.6f, 0.9f);
                    eneBalls[co - max] = child.gameObject;

                    co++;
                }
            }
            // co equals the number of filled slots, and the copy loop stops there.
            this.allBalls = new ball[co];
            max = 0;
            foreach (ball obj in allBalls2)
            {
                if (max == co)
                {
                    break;
                }
                this.allBalls[max] = obj;
                max++;
            }
        }
    }
    // Use this for initialization
    void Awake()
    {
        // Finds scene objects by name and hides the HUD pieces that StartButton turns back on when
        // a sortie begins.
        mainCamera = GameObject.Find("Main Camera");
        uiCamera = GameObject.Find("Camera");
        GameObject.Find("disp").renderer.enabled = false;
        GameObject.Find("sub").renderer.enabled = false;
        GameObject.Find("pr").renderer.enabled = false;
        GameObject.Find("def1").renderer.enabled = false;
        GameObject.Find("def2").renderer.enabled = false;
        GameObject.Find("autoSw").renderer.enabled = false;
        GameObject.Find("lifeView").renderer.enabled = false;
        GameObject.Find("ap").renderer.enabled = false;
        line = GetComponent<LineRenderer>();
        line.renderer.enabled = false;
        GameObject.Find("Score").renderer.enabled = false;
        GameObject.Find("trunEnd").renderer.enabled = false;
        GameObject.Find("option").renderer.enabled = false;
        GameObject.Find("def1Per").renderer.enabled = false;
        GameObject.Find("def2Per").renderer.enabled = false;
        life = GameObject.Find("life");
        life.renderer.enabled = false;
        GameObject.Find("lifeRed").renderer.enabled = false;
        MessageObj = GameObject.Find("Message");
        StageObj = GameObject.Find("Stage");
        tm = (TextMesh)StageObj.GetComponent("TextMesh");
        ball = GameObject.Find("ball");
        lockObj = null;
        // The stage number comes from saved data. StartButton writes it back before play, so
        // returning to this scene reopens the last stage played. A saved 0 loads no stage here.
        GlobalParam.GetInstance().Load();
        stagenumber = GlobalParam.GetInstance().stage;
        if (stagenumber != 0)
        {
            loadstage(stagenumber);
        }
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.StopBGM();
        }
        // The ad shows while on the menu; StartButton hides it.
        if (AdMobManager.instance != null)
        {
            AdMobManager.instance.show();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Pause toggles only outside the menu, on escape or JoystickButton6, and each press plays
        // SE 5.
        if (!ismenu)
        {
            if (Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.JoystickButton6))
            {
                ispause = !ispause;
                SoundManager.Instance.PlaySE(5);
            }
        }

        // The camera block runs only once InitBall has built allBalls.
        if (this.allBalls != null)
        {
            if (this.allBalls[0] != null)
            {
                mainBall = this.allBalls[0];

                // allBalls[1] is the second player ball when a wingman exists. On its turn, and
                // only if its Type is 0, the camera follows it instead of the first ball.
                if (this.allBalls.Length > 1 && Trun == this.allBalls[1].TrunNo)
                {
                    if (this.allBalls[1].Type == 0)
                    {
                        mainBall = this.allBalls[1];
                    }
                }
                // Cleared every frame, so the sight line shows only when the loop below turns it
                // back on.
                line.renderer.enabled = false;

                // cameraRot is kept in radians and converted to degrees for eulerAngles.
                mainCamera.transform.eulerAngles = new Vector3(0f, 0f, cameraRot * Mathf.Rad2Deg);
                Vector2 vec = ClassTool.AddArrow(mainBall.transform.eulerAngles.z, scoop);
                // A UnityException raised while reading positions is swallowed, leaving cameraPos
                // unchanged for the frame.
                try
                {
                    // Eases toward the followed ball plus a lead of length scoop along its facing,
                    // at z -6.87. Each frame closes 2 × deltaTime of the gap, about 3.3% at 60
                    // fps. With lockObj set, the target is that ball and the rate doubles.
                    if (lockObj == null)
                    {
                        cameraPos += ((new Vector3(viewPoint.x + vec.x, viewPoint.y + vec.y, -6.87f)) - cameraPos) * 2 * Time.deltaTime;
                    }
                    else
                    {
                        cameraPos += ((lockObj.transform.position) - cameraPos) * 4 * Time.deltaTime;
                    }
                }
                catch (UnityException ue)
                {

                }
                // viewPoint is set after the camera step, so the target above uses the ball
                // position from the previous frame.
                viewPoint = mainBall.transform.position;
                viewFlag = false;
                // scoop drifts back toward 2.1 at the same easing rate, so any other value put in
                // it fades out.
                scoop += (2.1f - scoop) * 2 * Time.deltaTime;

                bool cameraTurned = false;
                // Only the first ball whose TrunNo equals Trun, with lookFlag set and wait at or
                // below 0, is handled; the break ends the search.
                foreach (ball ba in allBalls)
                {
                    if (ba != null)
                    {
                        if (Trun == ba.TrunNo)
                        {
                            if (ba.lookFlag && ba.wait <= 0)
                            {
                                // Only the ball with TrunNo 1 rotates the camera here; cameraTurned then
                                // stops the main-ball rotation below from overriding it this
                                // frame.
                                if (!ba.autoFlag && ba.Type == 0 && ba.TrunNo == 1)
                                {
                                    //カメラの角度変更
                                    cameraTurned = true;
                                    // The angle is taken in radians so it matches
                                    // cameraRot.
                                    cameraRot += ClassTool.Sabun(cameraRot, ba.transform.eulerAngles.z * Mathf.Deg2Rad) * 2 * Time.deltaTime;
                                }
                                //ライン表示
                                lookRet += Time.deltaTime * 100.0f;
                                // lookRet grows by 100 per second and wraps from +lookRange to
                                // -lookRange, so the line sweeps across the ball's facing, and
                                // each wrap bumps lookViewCount. Example: a lookRange of 30 gives
                                // a 0.6 s sweep.
                                if (lookRet > ba.lookRange)
                                {
                                    lookRet = -ba.lookRange;
                                    lookViewCount++;
                                }
                                // Only one sweep in three is drawn, and only for Type 0 balls. The
                                // line runs from the ball out 15.7 units at the swept angle.
                                if (lookViewCount % 3 == 0 && ba.Type == 0)
                                {
                                    line.SetPosition(1, ba.transform.position);
                                    Vector2 blineEnd = ClassTool.AddArrow(ba.transform.eulerAngles.z + lookRet, 15.7f);
                                    line.SetPosition(0, new Vector3(ba.transform.position.x + blineEnd.x, ba.transform.position.y + blineEnd.y, 0));
                                    line.renderer.enabled = true;
                                }
                                else
                                {
                                    line.renderer.enabled = false;
                                }
                                break;
                            }
                        }

                    }

                }
                if (mainBall != null)
                {
                    // When no wingman turned the camera, the angle eases toward the followed
                    // ball's facing at 2 × deltaTime.
                    if (!cameraTurned)
                    {
                        cameraRot += ClassTool.Sabun(cameraRot, mainBall.transform.eulerAngles.z * Mathf.Deg2Rad) * 2 * Time.deltaTime;
                    }
                }

                // While guake is positive, both cameras jitter up to 0.1 units on x and y. Update
                // lowers guake by deltaTime each frame, so a value of 0.5 gives about half a
                // second of shake.
                if (guake > 0)
                {
                    mainCamera.transform.position = cameraPos + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
                    uiCamera.transform.position = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), -1f);
                }
                else
                {
                    mainCamera.transform.position = cameraPos;
                    uiCamera.transform.position = new Vector3(0f, 0f, -1f);
                }

                // The first ball calls FindEnemy with false; the second, when its Type is 0, calls
                // it with true.
                this.allBalls[0].FindEnemy(false);
                if (this.allBalls.Length > 1)
                {
                    if (this.allBalls[1].Type == 0)
                    {
                        this.allBalls[1].FindEnemy(true);
                    }
                }

            }
        }

        //サウンドマネージャー
        if (SoundManager.Instance != null)
        {
            // Keeps the sound manager at the camera position.
            SoundManager.Instance.transform.position = mainCamera.transform.position;
        }
        // On entering the menu with stageSelectFlag cleared, as BallDestroyed leaves it after a
        // clear, the stage advances once. The flag is then set again so the advance does not
        // repeat. Example: clearing stage 4 saves stage 4, so the menu opens on stage 5.
        if (ismenu && !GlobalParam.GetInstance().stageSelectFlag)
        {
            GlobalParam.GetInstance().stageSelectFlag = true;
            NextButton();
        }
        //終了フラグが立った場合
        if (isDestroy)
        {
            Destroy(this);
            try
            {
                Application.Quit();
            }
            catch (System.Exception ex)
            {

            }
            isDestroy = false;
            return;
        }

        //ステージ番号
        if (ismenu) //メニュー画面の時
        {
            // Left input is edge-detected through leftPush, so a held key or stick changes the
            // stage only once. The stick counts past half deflection, and stepping below 1 wraps
            // to maxstage.
            if (Input.GetKeyDown("left") || Input.GetAxisRaw("Horizontal") < -0.5f || Input.GetKey(KeyCode.JoystickButton11) || leftKey)
            {
                if (!leftPush)
                {
                    stagenumber--;

                    if (stagenumber == 0)
                    {
                        stagenumber = maxstage;
                    }
                    loadstage(stagenumber);
                }
                leftPush = true;
            }
            else
            {
                leftPush = false;
            }
            // Right input works the same way through NextButton, which wraps past maxstage back to
            // 1.
            if (Input.GetKeyDown("right") || Input.GetAxisRaw("Horizontal") > 0.5f || Input.GetKey(KeyCode.JoystickButton9) || rightKey)
            {
                if (!rightPush)
                {
                    NextButton();
                }
                rightPush = true;
            }
            else
            {
                rightPush = false;
            }
            // The on-screen button flags set in OnGUI last for one Update and are cleared here.
            rightKey = false;
            leftKey = false;
            tm.text = "STAGE " + stagenumber;
        }

        // guake keeps falling below zero; only its sign matters above.
        guake -= Time.deltaTime;
    }
    void FixedUpdate()
    {
        // Counts fixed-rate steps since StartButton reset the count to 0.
        commonCount++;
    }
    // OnGUIはボタンを描画する
    void OnGUI()
    {
        GUIStyle myStyle = new GUIStyle();
        myStyle.alignment = TextAnchor.MiddleCenter;
        //スタート画面
        if (ismenu)
        {
            // Each 210-pixel button starts 105 pixels left of and above its center. On a 1280×720
            // screen the left one spans 215–425 by 435–645, centered on (320, 540). Pressing it
            // sets a flag that Update reads.
            if (ClassTool.Button(Screen.width / 4 - 100 - 5, Screen.height * 3 / 4 - 100 - 5, 210f, 210f, LeftTexture))
            {
                leftKey = true;
                ClassTool.ButtonEffect(Screen.width / 4, Screen.height * 3 / 4);
            }
            if (ClassTool.Button(Screen.width * 3 / 4 - 100 - 5, Screen.height * 3 / 4 - 100 - 5, 210f, 210f, RightTexture))
            {
                rightKey = true;
                ClassTool.ButtonEffect(Screen.width * 3 / 4, Screen.height * 3 / 4);
            }
            // Start also fires on JoystickButton1 or Space.
            if (ClassTool.Button(Screen.width / 2 - 100 - 5, Screen.height * 3 / 4 - 100 - 5, 210f, 210f, StartTexture) || ClassTool.KeyDown(KeyCode.JoystickButton1) || ClassTool.KeyDown(KeyCode.Space))
            {
                ClassTool.ButtonEffect(Screen.width / 2, Screen.height * 3 / 4);
                StartButton();
            }
            // The bottom-right button, or JoystickButton0, leaves for the Menu scene without
            // starting.
            if (ClassTool.Button(Screen.width - 110, Screen.height - 110, 110f, 110f, ResumeTexture) || ClassTool.KeyDown(KeyCode.JoystickButton0))
            {
                ClassTool.LoadLevel("Menu");
                ClassTool.ButtonEffect(Screen.width, Screen.height);
            }
        }
        //ポーズ画面
        if (ispause)
        {
            // Time scale returns to 1 before the scene change. stageSelectFlag is set so the menu
            // does not advance the stage on return.
            if (ClassTool.Button(Screen.width / 2 - 100, Screen.height * 3 / 4 - 100, 210f, 210f, MenuTexture) || ClassTool.KeyDown(KeyCode.JoystickButton1) || ClassTool.KeyDown(KeyCode.Space))
            {
                Time.timeScale = 1.0f;
                //進行不能対策
                GlobalParam.GetInstance().stageSelectFlag = true;
                ClassTool.LoadLevel("Menu");
            }
            // Resume only clears the pause flag.
            if (ClassTool.Button(Screen.width * 3 / 4 - 50, Screen.height * 3 / 4 - 50, 110f, 110f, ResumeTexture) || ClassTool.KeyDown(KeyCode.JoystickButton0))
            {
                ispause = false;
            }
        }
    }
    /// <summary>
    /// Wraps maxstage + 1 back to 1 before loading; with maxstage 20, stage 20 goes to 1.
    /// </summary>
    private void NextButton()
    {
        stagenumber++;
        if (stagenumber == maxstage + 1)
        {
            stagenumber = 1;
        }
        loadstage(stagenumber);
    }
    /// <summary>
    /// Leaves the menu and sets up a sortie: turns, the player ball, an optional wingman, BGM, HUD
    /// and saved state. InitBall then orders the balls, and each ball starts the current turn.
    /// Balls must exist with tag plBall before InitBall searches for them.
    /// </summary>
    private void StartButton()
    {
        commonCount = 0;
        ismenu = false;
        isstarted = true;
        isMuteki = false;
        MessageObj.SetActive(false);
        StageObj.SetActive(false);
        if (AdMobManager.instance != null)
        {
            AdMobManager.instance.hide();
        }
        // maxTrun counts the player turn plus the enemy turn; a wingman adds one more below.
        maxTrun = 1;//1v1
        maxTrun += 1;//カーペンターマン用

        GameObject b = null;

        // Without commonData or its plBalls list, dammyPrefab is spawned instead of the character
        // chosen by cha.
        if (commonData.GetInstance() == null || commonData.GetInstance().plBalls == null)
        {
            b = (GameObject)Instantiate(dammyPrefab, new Vector3(-0.9f, 0, 0), Quaternion.identity);
        }
        else
        {
            b = (GameObject)Instantiate(commonData.GetInstance().plBalls[GlobalParam.GetInstance().cha], new Vector3(0, -2.9f, 0), Quaternion.identity);
        }
        ball ball1 = b.GetComponent<ball>();
        ball1.tag = "plBall";
        ball1.Type = 0;
        ball1.lookFlag = true;
        // level is read before the saved unlock count for cha is reduced below. A clear in
        // BallDestroyed adds one back, so a cleared sortie leaves the count unchanged.
        ball1.level = GlobalParam.GetInstance().unlock[GlobalParam.GetInstance().cha];
        // A startPoint object in the stage, if any, sets the spawn position and is then destroyed.
        GameObject startPoint = GameObject.Find("startPoint");
        if (startPoint != null)
        {
            b.transform.position = startPoint.transform.position;
            Destroy(startPoint);
        }
        if (commonData.GetInstance() != null)
        {
            ball1.optionData = commonData.GetInstance().optionData[GlobalParam.GetInstance().option[GlobalParam.GetInstance().cha]];
        }

        //ステージの特殊機能
        stageLR lr = stage.GetComponent<stageLR>();
        // Without a stageLR component BGM track 1 plays; otherwise the stage's own bgm index
        // plays.
        if (lr == null)
        {
            SoundManager.Instance.PlayBGM(1);
        }
        else
        {
            SoundManager.Instance.PlayBGM(lr.bgm);
        }
        // A wingman joins only when stageLR allows it and commonData exists. It uses the wingman
        // selection and its wingUnlock level, and a wingmanPoint object sets its position.
        if (lr != null && lr.wingman && commonData.GetInstance() != null)
        {
            maxTrun += 1;//カーペンターマン用
            GameObject w = (GameObject)Instantiate(commonData.GetInstance().plBalls[GlobalParam.GetInstance().wingman], new Vector3(-2.3f, -3.6f, 0), Quaternion.identity);
            ball ball2 = w.GetComponent<ball>();
            ball2.tag = "plBall";
            ball2.Type = 0;
            ball2.level = GlobalParam.GetInstance().wingUnlock[GlobalParam.GetInstance().wingman];
            ball2.optionData = commonData.GetInstance().optionData[GlobalParam.GetInstance().option[GlobalParam.GetInstance().wingman]];
            GameObject point = GameObject.Find("wingmanPoint");
            if (point != null)
            {
                w.transform.position = point.transform.position;
                Destroy(point);
            }
        }


        // mainBall becomes the first plBall the tag search returns; Update later reassigns it from
        // allBalls.
        GameObject[] balls = GameObject.FindGameObjectsWithTag("plBall");
        mainBall = null;
        foreach (GameObject obj in balls)
        {
            ball ba = obj.GetComponent<ball>();
            if (mainBall == null)
            {
                mainBall = ba;
            }
        }

        // The bar prefab is the same one NextTrun spawns when the turn returns to 0.
        Instantiate(this.bar, new Vector3(0, 0, 0), Quaternion.identity);
        GameObject.Find("disp").renderer.enabled = true;
        GameObject.Find("pr").renderer.enabled = true;
        GameObject.Find("sub").renderer.enabled = true;
        GameObject.Find("def1").renderer.enabled = true;
        GameObject.Find("def2").renderer.enabled = true;
        GameObject.Find("lifeView").renderer.enabled = true;
        GameObject.Find("ap").renderer.enabled = true;
        GameObject.Find("Score").renderer.enabled = true;
        GameObject.Find("trunEnd").renderer.enabled = true;
        GameObject.Find("option").renderer.enabled = true;
        GameObject.Find("def1Per").renderer.enabled = true;
        GameObject.Find("def2Per").renderer.enabled = true;
        life = GameObject.Find("life");
        life.renderer.enabled = true;
        GameObject.Find("lifeRed").renderer.enabled = true;
        // Before play begins, this saves the stage number, clears this sortie's cap and gold, and
        // reduces the character's unlock count.
        GlobalParam.GetInstance().unlock[GlobalParam.GetInstance().cha]--;
        GlobalParam.GetInstance().stage = stagenumber;
        GlobalParam.GetInstance().getCap = 0;
        GlobalParam.GetInstance().getGold = 0;
        GlobalParam.GetInstance().Save();
        InitBall();
        foreach (ball ba in this.AllBalls)
        {
            if (ba != null)
            {
                // Enemy max life is cut to 80% once a sortie.
                if (ba.gameObject.tag == "eneBall")
                {
                    ba.maxLife *= 0.8f;
                }
                // maxLife is cut before the ball's own InitBall runs, then TrunStart receives the
                // current Trun.
                ba.InitBall();
                ba.TrunStart(Trun);
            }
        }
    }
    /// <summary>
    /// Waits one second of scaled time, then rebuilds allBalls through InitBall.
    /// </summary>
    private IEnumerator WaitAndNext()
    {
        yield return new WaitForSeconds(1);//1秒待つ
        InitBall();
    }
    /// <summary>
    /// Replaces the current stage with the Resources prefab stageNN, padding the number to two
    /// digits: 7 loads stage07, 12 loads stage12. ballnumber is reset to the prefab's eneBall child
    /// count. The message object shows when clear[number] is nonzero.
    /// </summary>
    void loadstage(int number)
    {
        if (stage != null)
        {
            Destroy(stage);
        }
        prefab = Resources.Load<GameObject>(string.Format("stage{0:00}", number));
        stage = (GameObject)Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
        ballnumber = 0;
        // Counts from the prefab rather than from the new instance.
        for (int i = 0; i < prefab.transform.childCount; i++)
        {
            Transform child = prefab.transform.GetChild(i);
            if (child.gameObject.tag == "eneBall")
            {
                ballnumber++;
            }
        }
        //クリアしていたら
        if (GlobalParam.GetInstance().clear[number] == 0)
        {
            MessageObj.SetActive(false);
        }
        else
        {
            MessageObj.SetActive(true);
        }
        Debug.Log("ballnumber:" + ballnumber);

    }
    /// <summary>
    /// Advances Trun modulo maxTrun. The last value, maxTrun - 1, is the enemy turn; it spawns the
    /// enemy banner and keeps it so the next turn can remove it. Turn 0 plays SE 25 and spawns bar,
    /// and any other turn spawns wingmanTrun. With maxTrun 3 the order is 0 to 1 wingman, 1 to 2
    /// enemy, 2 to 0 player.
    /// </summary>
    public void NextTrun()
    {
        Trun++;
        Trun%=maxTrun;
        if (Trun != maxTrun - 1)
        {
            if (enemyTrunObj != null)
            {
                Destroy(enemyTrunObj);
                enemyTrunObj = null;
            }
            if (Trun == 0)
            {
                SoundManager.Instance.PlaySE(25);
                Instantiate(this.bar, new Vector3(0, 0, 0), Quaternion.identity);
            }
            else
            {
                Instantiate(wingmanTrun, new Vector3(0, 0, 0), Quaternion.identity);
            }
        }
        else
        {
            enemyTrunObj = (GameObject)Instantiate(this.enemyTrun, new Vector3(-2, 0f, 0f), Quaternion.identity);
        }
    }

    void YazirusiPos(Vector3 v)
    {
    }


    void BlockDestroyed()
    {
    }
    /// <summary>
    /// Raises the remaining enemy count, so one more BallDestroyed is needed before the clear.
    /// </summary>
    public void AddBall()
    {
        ballnumber++;
    }
    /// <summary>
    /// Counts an enemy down, and reaching exactly 0 triggers the clear. Gold gains 300 + 100 ×
    /// stage, so stage 5 adds 800. Score then gains the whole getGold, which StartButton reset to
    /// 0.
    /// </summary>
    public void BallDestroyed(ball me)
    {
        ballnumber--;
        if (ballnumber == 0)
        {
            ClassTool.Se(2);
            Time.timeScale = 0.3f;
            GlobalParam.GetInstance().getGold += 300 + stagenumber * 100;
            GlobalParam.GetInstance().score += GlobalParam.GetInstance().getGold;
            // Clearing stageSelectFlag makes the menu advance to the next stage on return.
            GlobalParam.GetInstance().stageSelectFlag = false;
            GlobalParam.GetInstance().clear[stagenumber] = 1;
            //キャラが増える条件
            GlobalParam.GetInstance().unlock[GlobalParam.GetInstance().cha]++;
            //オプションの条件
            GlobalParam.GetInstance().optionObj = null;
            // optionObj and scoreUnlock are reset first, so they hold a value only when this clear
            // unlocks something new.
            GlobalParam.GetInstance().scoreUnlock = 0;
            // Stages 3, 4, 6, 8 and 13 unlock options 1, 4, 2, 3 and 5. Stages 7, 15 and 19 add
            // 9000, 90000 and 900000 to maxScore with a timestamp. Each fires only while its flag
            // is still 0.
            switch (stagenumber)
            {
                case 3:
                    if (GlobalParam.GetInstance().optionUnlock[1] == 0)
                    {
                        GlobalParam.GetInstance().optionUnlock[1] = 1;
                        GlobalParam.GetInstance().optionObj = commonData.GetInstance().optionData[1];
                    }
                    break;
                case 6:
                    if (GlobalParam.GetInstance().optionUnlock[2] == 0)
                    {
                        GlobalParam.GetInstance().optionUnlock[2] = 1;
                        GlobalParam.GetInstance().optionObj = commonData.GetInstance().optionData[2];
                    }
                    break;
                case 4:
                    if (GlobalParam.GetInstance().optionUnlock[4] == 0)
                    {
                        GlobalParam.GetInstance().optionUnlock[4] = 1;
                        GlobalParam.GetInstance().optionObj = commonData.GetInstance().optionData[4];
                    }
                    break;
                case 8:
                    if (GlobalParam.GetInstance().optionUnlock[3] == 0)
                    {
                        GlobalParam.GetInstance().optionUnlock[3] = 1;
                        GlobalParam.GetInstance().optionObj = commonData.GetInstance().optionData[3];
                    }
                    break;
                case 7:
                    if (GlobalParam.GetInstance().scoreLock[0] == 0)
                    {
                        GlobalParam.GetInstance().scoreLock[0] = 1;
                        GlobalParam.GetInstance().scoreUnlock = 9000;
                        GlobalParam.GetInstance().date = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        GlobalParam.GetInstance().maxScore += GlobalParam.GetInstance().scoreUnlock;
                    }
                    break;
                case 13:
                    if (GlobalParam.GetInstance().optionUnlock[5] == 0)
                    {
                        GlobalParam.GetInstance().optionUnlock[5] = 1;
                        GlobalParam.GetInstance().optionObj = commonData.GetInstance().optionData[5];
                    }
                    break;
                case 15:
                    if (GlobalParam.GetInstance().scoreLock[1] == 0)
                    {
                        GlobalParam.GetInstance().scoreLock[1] = 1;
                        GlobalParam.GetInstance().scoreUnlock = 90000;
                        GlobalParam.GetInstance().date = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        GlobalParam.GetInstance().maxScore += GlobalParam.GetInstance().scoreUnlock;
                    }
                    break;
                case 19:
                    if (GlobalParam.GetInstance().scoreLock[2] == 0)
                    {
                        GlobalParam.GetInstance().scoreLock[2] = 1;
                        GlobalParam.GetInstance().scoreUnlock = 900000;
                        GlobalParam.GetInstance().date = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        GlobalParam.GetInstance().maxScore += GlobalParam.GetInstance().scoreUnlock;
                    }
                    break;

            }
            // The camera switches to the last destroyed ball and eases toward it at double rate.
            lockObj = me;
            StartCoroutine(WaitAndOver());

            // clearCha keeps the highest stage number cleared.
            if (stagenumber > GlobalParam.GetInstance().clearCha)
            {
                GlobalParam.GetInstance().clearCha = stagenumber;
            }

            GlobalParam.GetInstance().Save();
        }

    }
    /// <summary>
    /// Plays the finish slowly. WaitForSeconds uses scaled time, so 1.1 s at scale 0.3 lasts about
    /// 3.7 real seconds before normal speed returns and the Clear scene loads.
    /// </summary>
    private IEnumerator WaitAndOver()
    {
        Time.timeScale = 0.3f;
        print("DoSomething Loop");
        yield return new WaitForSeconds(1.1f);
        print("DoSomething 2");
        Time.timeScale = 1.0f;
        ClassTool.LoadLevel("Clear");
    }

    private int getBlockNumber()
    {
        return blocknumber;
    }
    /// <summary>
    /// StartButton sets this true when a sortie begins.
    /// </summary>
    public bool isStarted
    {
        get
        {
            return isstarted;
        }
        set
        {
            isstarted = value;
        }
    }
    /// <summary>
    /// True until StartButton leaves the menu.
    /// </summary>
    public bool isMenu()
    {
        return ismenu;
    }
    public bool isPause()
    {
        return ispause;
    }
    private int getStageNumber()
    {
        return stagenumber;
    }
}
