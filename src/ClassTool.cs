/*
 * Static helpers for clipboard access, scene loading behind a fade, sound, IMGUI image buttons
 * with a touch effect, and 2D angle math. LoadLevel raises FadeFlag and clears it and MessageFlag
 * only after the fade-in. Button reads those flags and ButtonVisible to suppress input. GetArrow
 * yields a direction in radians, Sabun wraps and clamps a difference to it, and Homing and
 * CheckLook build on both.
 */
using UnityEngine;

public class ClassTool{
	public static bool FadeFlag = false;
	public static bool MessageFlag = false;
	public static bool ButtonVisible = true;

	public ClassTool (){
	}

	//外部出力
	public static void ExportString(string exportData){
		GUIUtility.systemCopyBuffer = exportData;
	}
	//外部入力
	public static string ImportString(){
		string importString = GUIUtility.systemCopyBuffer;
		return importString;
	}

	//ロードレベル
	public static void LoadLevel(string name){
		float fadeSecond = 0.5f;

		FadeFlag = true;
		// Loading inside the fade-out callback switches scenes while the screen is covered; the
		// flags clear only once the fade-in completes.
		SingletonMonoBehaviour<FadeCamera>.Instance.FadeOut(fadeSecond, () => {
			Application.LoadLevel(name);
			SingletonMonoBehaviour<FadeCamera>.Instance.FadeIn(fadeSecond, () => {
				FadeFlag = false;
				MessageFlag = false;
			});
		});
	}
	//サウンドエフェクト
	public static void Se(int se){
		//効果音を鳴らす
		if (SoundManager.Instance != null) 
		{
	        SoundManager.Instance.PlaySE(se);
	    }

	}


	//ボタン表示
	public static bool Button (float x1,float y1,float width,float height,Texture2D tx){
		return Button (x1, y1, width, height, tx, KeyCode.None);
	}
	public static bool Button (float x1,float y1,float width,float height,Texture2D tx,KeyCode kc){
		GUIStyle gs = new GUIStyle ();
		gs.alignment = TextAnchor.MiddleCenter;

		//フェードイン、アウト中はボタンを表示させない
		if (FadeFlag || !ButtonVisible) {
			return false;
		}
		// A click is ignored while MessageFlag is set, but the key shortcut below is not checked
		// against it.
		if (GUI.Button (new Rect (x1, y1, width, height), tx, gs)) {
			//チップの表示切り替え等はしない
			if (MessageFlag) {
				return false;
			} else {
				return true;
			}
		} else if (KeyDown (kc)) {
			return true;
		} else {
			return false;
		}
	}
	// OnGUI runs once for each GUI event, so a key press counts only in the frame's one Repaint.
	public static bool KeyDown (KeyCode kc){
		return Input.GetKeyDown (kc) && Event.current.type == EventType.Repaint;
	}
	//ボタンタッチエフェクト
	public static void ButtonEffect (float x1,float y1){
		ButtonEffect (x1, y1, 26);
	}
	//ボタンタッチエフェクト
	public static void ButtonEffect (float x1,float y1,int se){
		//効果音を鳴らす
		if (SoundManager.Instance != null) 
		{
	        SoundManager.Instance.PlaySE(se);
	    }

		//エフェクトを表示
		GameObject expl = Resources.Load<GameObject>("FlashRingFlame03");

		// GUI y runs downward and screen y upward, hence the flip; 10 is the depth in front of the
		// camera where the effect appears.
		Vector3 expPos = Camera.main.ScreenToWorldPoint (new Vector3(x1,Screen.height-y1,10));
		GameObject explInstance = (GameObject)Object.Instantiate(expl, expPos, Quaternion.identity);
		Object.Destroy(explInstance.gameObject, 3f);
	}




	/// <summary>
	/// z is ignored, so only the XY distance counts.
	/// </summary>
	public static float GetLength (Vector3 pos1,Vector3 pos2){
		Vector2 v21 = new Vector2 (pos1.x,pos1.y);
		Vector2 v22 = new Vector2 (pos2.x,pos2.y);
		return (v21-v22).magnitude;
	}

	public static Sprite Load(string fileName,string spriteName){
		Sprite[] resources = Resources.LoadAll<Sprite>(fileName);
		// Returns null if no sprite in the resource has that exact name.
		return System.Array.Find<Sprite>(resources,(sprite) => sprite.name.Equals(spriteName));
	}

	//ターゲットを捉えた回転角度
	public static float Homing(Transform transform1,Transform transform2,float lm){
		// Degrees in and degrees out; the turn toward the target is clamped to ±lm.
		return Sabun (transform2.eulerAngles.z*Mathf.Deg2Rad, ClassTool.GetArrow (transform1.position, transform2.position), lm*Mathf.Deg2Rad)*Mathf.Rad2Deg;
	}

	//ターゲットへの向き
	public static float GetArrow(Vector3 pos1,Vector3 pos2){
		return GetArrow (pos1.x,pos1.y,pos2.x,pos2.y);
	}
	public static float GetArrow(Vector2 pos1,Vector2 pos2){
		return GetArrow (pos1.x,pos1.y,pos2.x,pos2.y);
	}
	public static float GetArrow(float x1,float y1,float x2,float y2){
		float width,height;
		bool ArrowUnder = false;
		width = x2 - x1;
		// Zero height becomes 0.0001 to avoid division by zero. For example, (0,0) to (1,0) gives
		// atan(10000), about PI/2. A negative height adds PI.
		height = (y1 - y2);
		if (height < 0) {
			ArrowUnder = true;
		}
		if (height == 0) {
			height = 0.0001f;
		}
		float arrow;
		arrow = Mathf.Atan (width / height);
		if (ArrowUnder) {
			arrow = arrow + Mathf.PI;
		}
		return arrow;
	}

	//ターゲットへの角度
	public static float Sabun (float r,float al){
		// For example, r 0.1 and al 6.0 give 5.9, and subtracting 2PI leaves about -0.38.
		float sab = al - r;

		while (sab < -Mathf.PI) {
			sab += Mathf.PI*2;
		}
		while (sab > Mathf.PI) {
			sab -= Mathf.PI*2;
		}

		return sab;
	}

	public static float Sabun (float r,float al,float lm){
		float sab = Sabun (r, al);
		if (sab > lm) {
			sab = lm;
		}
		if (sab < -lm) {
			sab = -lm;
		}
		return sab;
	}

	public static bool CheckLook(float r,Vector3 pos1,Vector3 pos2,float lm){
		float al = ClassTool.GetArrow (pos2, pos1);

		// r is converted from degrees, but lm is compared in radians.
		float SabunArrow = ClassTool.Sabun (r*Mathf.Deg2Rad, al);
		if (SabunArrow > lm) {
			return false;
		} else if (SabunArrow < -lm) {
			return false;
		} else {
			return true;
		}
	}


	//角度からベクトル
	public static Vector3 AddArrow3d(float rotation,float range){
		Vector2 v = AddArrow (rotation,range);
		return new Vector3 (v.x, v.y, 0);
	}
	public static Vector2 AddArrow(float rotation,float range){
		rotation *= Mathf.Deg2Rad;
		Vector2 v = new Vector2 ();
		// Rotation 0 gives +y and rotation 90 gives -x.
		v.x = -Mathf.Sin(rotation) * range;
		v.y = Mathf.Cos(rotation) * range;
		return v;
	}
}
