/*
 * Runs the stage-clear screen. Start stops the music, plays a jingle and launches WaitAndOver,
 * while Update redraws the score labels from GlobalParam every frame. WaitAndOver shows any unlock
 * notices and then drains the reward counter getGold step by step. Because total assets are shown
 * as score minus getGold, the total climbs as the reward shrinks. OnGUI offers a large button that
 * goes on to the main scene and a smaller one that returns to the menu.
 */
using UnityEngine;
using System.Collections;

public class clear : MonoBehaviour {
    // Use this for initialization
	public Texture2D PushTexture;
	public Texture2D BackTexture;
    private GameObject stageObj;
    private GameObject message;
    float timeCount;
	void Start () {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlaySE(10);
            SoundManager.Instance.transform.position = Vector3.zero;
        }
        
		StartCoroutine(WaitAndOver());
        if (AdMobManager.instance != null)
        {
            AdMobManager.instance.show();
        }
	}

    void Awake()
    {            
        // Awake looks these objects up by name, so the scene must contain Stage and message before
        // it runs.
        stageObj = GameObject.Find("Stage");
        message = GameObject.Find("message");
        TextMesh tm = (TextMesh)stageObj.GetComponent("TextMesh");
        tm.text = "Stage "+ GlobalParam.GetInstance().stage;
    }
    
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown("escape"))
        {
            ClassTool.LoadLevel("main");
        }
        
        TextMesh tm = (TextMesh)GameObject.Find("Score").GetComponent("TextMesh");
        
        // The #,0 format inserts group separators, so 1234567 shows as 1,234,567.
        tm.text = "総資産:"+(GlobalParam.GetInstance().score-GlobalParam.GetInstance().getGold).ToString("#,0")+System.Environment.NewLine+"報奨金:"+GlobalParam.GetInstance().getGold.ToString("#,0");
        
        TextMesh tm2 = (TextMesh)GameObject.Find("HiScore").GetComponent("TextMesh");
        tm2.text = "捕獲数:"+GlobalParam.GetInstance().getCap;
        
        
	}
    IEnumerator WaitAndOver()
    {
        print("DoSomething Loop");

        yield return new WaitForSeconds(1.1f);
        print("DoSomething 2");

        // Both notices can appear together, and each one hides the default message object first.
        if(GlobalParam.GetInstance().optionObj!=null)
        {
            message.SetActive(false);
            messageBox mb=((messageBox)Instantiate(Resources.Load<messageBox>("messageBox"),Vector3.zero,Quaternion.identity));
            mb.Message="特殊兵装["+GlobalParam.GetInstance().optionObj.name+"]が"+System.Environment.NewLine+"装備可能になりました";
            mb.EnMessage="UNLOCK OPTION["+GlobalParam.GetInstance().optionObj.name+"] ";
      
        }
        if(GlobalParam.GetInstance().scoreUnlock!=0)
        {
            message.SetActive(false);
            messageBox mb=((messageBox)Instantiate(Resources.Load<messageBox>("messageBox"),Vector3.zero,Quaternion.identity));
            mb.Message="最大総資産が"+GlobalParam.GetInstance().scoreUnlock+"に増えました";
            mb.EnMessage="MAX GOLD UP ="+GlobalParam.GetInstance().scoreUnlock+"";
        }
        // a is the current power-of-ten exponent, starting at 10^7. Each 0.06-second tick either
        // subtracts one 10^a or lowers a. For example, a reward of 250 takes five ticks to bring a
        // down to 2, two ticks to subtract 200, one tick to lower a again, and five more ticks at
        // 10 each.
        int a=7;
        // The 10000-iteration cap bounds the loop, which normally ends through the break once
        // getGold reaches zero.
        for (int i=0;i<10000;i++)
        {
            if(GlobalParam.GetInstance().getGold>0)
            {
                timeCount-=0.1f;
                if(GlobalParam.GetInstance().getGold>=Mathf.Pow(10,a))
                {
                    GlobalParam.GetInstance().getGold-=(int)Mathf.Pow(10,a);
                }
                else
                {
                    a--;
                }
                SoundManager.Instance.PlaySE(4);
            }
            else
            {
                break;
            }
            yield return new WaitForSeconds(0.06f);
        }
        timeCount+=Time.deltaTime;
    }

	void OnGUI()
	{
        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.MiddleCenter;
        
        if (ClassTool.Button(
                    (Screen.width / 2)-105, 
                    (Screen.height * 3 / 4)-105,
                    210, 
                    210,
                    PushTexture,KeyCode.Mouse0) || ClassTool.KeyDown(KeyCode.Space))
        {
            // The continue path clears stageSelectFlag and the back path sets it, each before its
            // scene load.
            GlobalParam.GetInstance().stageSelectFlag=false;
            ClassTool.LoadLevel("main");
            ClassTool.ButtonEffect((Screen.width / 2), (Screen.height * 3 / 4));
        }            
        if (ClassTool.Button(
                    (Screen.width / 2)+(Screen.width / 4)-50, 
                    (Screen.height * 3 / 4)-50,
                    105, 
                    105,
                    BackTexture,KeyCode.Mouse1))
        {
            GlobalParam.GetInstance().stageSelectFlag=true;
            ClassTool.LoadLevel("menu");
            ClassTool.ButtonEffect((Screen.width / 2)+(Screen.width / 4), (Screen.height * 3 / 4));
        }            

    }
    
}
