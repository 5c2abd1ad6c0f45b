/*
 * Shows the game-over screen. Start silences the music, plays its sound and starts WaitAndCall.
 * After one second WaitAndCall writes a tip, and after another 0.2 seconds it sets uiFlag so OnGUI
 * draws the return button. The button, Space and the escape key all lead back to the menu scene.
 */
using UnityEngine;
using System.Collections;

public class gameover : MonoBehaviour {
    // Use this for initialization
	public Texture2D PushTexture;
    private bool uiFlag;
    private TextMesh tm;
    private string[] info = {"","敵に見つからない様に攻撃後物陰に隠れましょう","敵の攻撃に合わせて銃撃は防御、ミサイルは回避を選択しましょう","クリアできない場合、出撃した機体は失われます","後ろからの攻撃は３倍のダメージがあります","アクティブレーダで敵位置を把握しておきましょう","捕獲すると開発成功の確率が増えます",""};
    
	private void Start () {
        StartCoroutine(WaitAndCall());
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlaySE(9);
            SoundManager.Instance.transform.position = Vector3.zero;
        }
        if (AdMobManager.instance != null)
        {
            AdMobManager.instance.show();
        }
	}
    void Awake()
    {
        // The scene must hold an object named info with a TextMesh, or this lookup fails.
        this.tm = GameObject.Find("info").GetComponent<TextMesh>();
        tm.text="";
    }
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown("escape"))
        {
            ClassTool.Se(4);
            ClassTool.LoadLevel("menu");
        }
        
	}
    IEnumerator WaitAndCall()
    {
        yield return new WaitForSeconds(1f);
        // The tip index is overCount modulo 8: an overCount of 9 picks index 1, the first real
        // tip, while 0 or 7 pick an empty string.
        tm.text = info[GlobalParam.GetInstance().overCount%info.Length];
        yield return new WaitForSeconds(0.2f);
        uiFlag=true;
    }
    
	void OnGUI()
	{
        if (uiFlag)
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
                ClassTool.LoadLevel("menu");
                ClassTool.ButtonEffect((Screen.width / 2), (Screen.height * 3 / 4));
            }            
        }
    }
    
}
