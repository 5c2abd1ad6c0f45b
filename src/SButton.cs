/*
 * Sprite button that reports each frame whether it is held (Push) and whether the press began this
 * frame (OnePush). It counts as held when any touch falls inside its sprite bounds while mouse
 * button 0 reads as down, or when key or key2 is held. Update clears Push, detects it again, then
 * compares it with the previous frame to swap between the on and off sprites and to set OnePush.
 * Enable swaps to the enButton sprite and squashes the button vertically to turn it off, or
 * restores it.
 */
using UnityEngine;

public class SButton : MonoBehaviour {

	//	ボタン状態
	private bool keyPush = false;
	public bool Push = false;

	//	押した瞬間
	public bool OnePush = false;

	//	ボタン画像
	private SpriteRenderer sr;

	//	カメラ情報
	private Camera camera;

	//	ボタンの画像
	public string onButton;
	public string offButton;
	public string enButton;

	//	操作キー
	public KeyCode key;
	public KeyCode key2;

	//	キー情報
	private GameObject keyInfo;

	//	有効フラグ
	private bool enable = true;

	public string  Image{
		set{
			sr.sprite = ClassTool.Load("ui",value);
		}
	}
	public Color  ButtonColor{
		set{
			if(sr!=null)
				sr.color = value;
		}
	}

	public bool Enable{
		get{
			return enable;
		}
		set{
			enable = value;
			// Before Awake has cached the renderer there is nothing to redraw, so only the held
			// state is cleared.
			if(sr==null){
				Push=false;
				return;
			}
			if(enable){
				sr.sprite = ClassTool.Load("ui",offButton);
				iTween.ScaleTo(this.gameObject,
				               iTween.Hash("y", 1.0f,"time",0.1f,"easetype",iTween.EaseType.easeInOutBounce));
			}
			else{
				sr.sprite = ClassTool.Load("ui",enButton);
				iTween.ScaleTo(this.gameObject,
				               iTween.Hash("y", 0.1f,"time",0.6f,"easetype",iTween.EaseType.easeInOutBounce));
			}
			Push = false;
		}
	}

	void Awake()
	{
		sr =this.GetComponent<SpriteRenderer>();
		camera = GameObject.Find("Camera").GetComponent<Camera>();

		Debug.Log(key2.ToString());
		// key2 also picks a prefab, loaded by the key's name, which is placed just to the upper
		// right of the button.
		if(key2!=KeyCode.None)
		{
			keyInfo =(GameObject)Instantiate(
				        Resources.Load<GameObject>(key2.ToString()),
				        this.transform.position+new Vector3(0.7f,0.18f,0.0f),
				        Quaternion.identity
				        );
		}
	
	}
	// Update is called once per frame
	void Update () {
		// The previous frame's state is kept so that press and release edges can be found after
		// Push is recomputed.
		bool b = Push;
		//	リセット
		Push = false;
		if(keyInfo!=null)
		{
			// The key hint is shown only while the button itself can be pressed.
			keyInfo.SetActive(this.renderer.enabled && enable);
		}
		if(this.renderer.enabled && enable)
		{
			//	画像と位置情報
			//	クリック位置
			if(Input.GetMouseButton(0))
			{
					for (int i = 0; i < Input.touchCount; ++i) {
					Vector2 pos =Input.GetTouch(i).position;

					// Depth 10 sets how far in front of the camera the touch point is projected.
					Vector3 v = camera.ScreenToWorldPoint(new Vector3(pos.x,pos.y,10));
					Vector2 g = new Vector2(v.x,v.y);

					//	ボタンの矩形と当たり判定を行う
					float width =sr.bounds.size.x;
					float height=sr.bounds.size.y;
					Rect r = new Rect(0,0,width,height);
					// The hit rectangle is the sprite's world size centred on the button's
					// position and ignores rotation.
					r.center = new Vector2(this.transform.position.x,this.transform.position.y);

					if(r.Contains(g))
					{
						//	押された！押されたよ！！！
						sr.sprite = ClassTool.Load("ui",onButton);
						Push = true;
					}
				}
			}
			//	キー操作状態
			if(key!=KeyCode.None && Input.GetKey(key) || key2!=KeyCode.None && Input.GetKey(key2))
			{
				sr.sprite = ClassTool.Load("ui",onButton);
				Push = true;
			}
		}
		//	離したら元に戻る
		if(!Push && b)
		{
			sr.sprite = ClassTool.Load("ui",offButton);
		}
		//	押した瞬間はフラグを有効
		OnePush = false;
		// Pressing over three frames gives OnePush values true, false, false.
		if(!b&&Push)
		{
			OnePush = true;
		}

	}
}
