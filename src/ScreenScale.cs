using UnityEngine;

public class ScreenScale : MonoBehaviour {
	/// <summary>
	/// 画面サイズの最大値.
	/// 
	/// ※ 画面サイズの高さをこの値に合わせて縮小する
	/// </summary>
	public int maxHeight = 1024;

	// Use this for initialization
	void Start () {
		// 縮小率を求める
		// =>
		// （最大値）は（現在値）に対して何倍あるか
		var screenScale = (float)maxHeight / Screen.height;

		// 縮小率を 1 以下に設定する
		if ( screenScale > 1 ) { screenScale = 1.0f; }

		// 画面サイズを縮小率で調整する
		var width = (int)( Screen.width * screenScale );
		// Only ever shrinks, keeping the aspect ratio. 2048x1536 becomes 1365x1024, and screens at
		// or below maxHeight are left unchanged.
		var height = (int)( Screen.height * screenScale );

		// 画面サイズを超えたらセットする
		if ( Screen.height != height ) { Screen.SetResolution( width,height,true,15 ); }
	}
}
