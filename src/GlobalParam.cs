/*
 * Holds game state that outlives scene changes, kept in a single component on a GameObject that is
 * marked not to be destroyed on load. GetInstance creates it lazily on first use. Load fills the
 * fields from PlayerPrefs, or applies defaults when no save exists. Save writes the same key names
 * back. Load must run before the arrays are touched, since nothing else allocates them.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// 各シーン間で、引数・戻り値の受け渡し用
/// シングルトン
/// </summary>
public class GlobalParam : MonoBehaviour{
	
	// 変数
	
	private static GlobalParam instance = null;		// このクラスのインスタンス
	
	public int score;
	public int getGold;
	public int getCap;
	public int stage;
	public int clearStage;
	public int cha;
	public int clearCha;
	public bool stageSelectFlag;
	public int fullVersion;
	public int[] unlock;
	public int[] option;
	public int[] clear;
	public int id;
	public int[] wingUnlock;
	public int[] wingOption;
	public int wingman;
	public bool wingFlag;
	public string date;
	public int[] capture;
	public int[] optionUnlock;
	public int[] giveId;
	public int kasan;
	public int loginCount;
	public int infoCount;
	public int overCount;
	public AdBannerObserver ad;
	public OptionData optionObj;
	public int[] scoreLock;
	public int scoreUnlock;
	public int maxScore = 2000;

	/// <summary>
	/// インスタンスを返す
	/// シーン中に一つのみインスタンスを生成し、以降はそれを参照する
	/// </summary>
	public static GlobalParam GetInstance(){
		// The first call creates the object; every later call returns that same component.
		if( instance == null ){
            var globalParam = new GameObject("GlobalParam");			// GameObject生成
			instance = globalParam.AddComponent<GlobalParam>();		// コンポーネントを追加
			DontDestroyOnLoad( globalParam );						// シーン間で消えないようにする
		}
		
		return instance;
	}
	public void Load() {
		Load(false);
	}
	/// <summary>
	/// debugFlag ignores any save and unlocks all 50 aircraft slots.
	/// </summary>
	public void Load(bool debugFlag) {
		//受け渡し用の変数の初期化
    	unlock = new int[50];
		option = new int[50];
		wingUnlock = new int[50];
		wingOption = new int[50];
		clear = new int[50];
		capture = new int[50];
		optionUnlock = new int[50];
		giveId = new int[50];
		scoreLock = new int[50];
		score = 10;
		maxScore = 2000;

		date = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);

        // The presence of the "unlock0" key is treated as proof that a save exists.
        if (PlayerPrefs.HasKey("unlock" + 0) && !debugFlag) {
			cha = PlayerPrefs.GetInt("cha");
			score = PlayerPrefs.GetInt("score");
			clearStage = PlayerPrefs.GetInt("clearStage");
			clearCha = PlayerPrefs.GetInt("clearCha");
			
			  
			for (var i = 0; i < 50; i++) { 
				unlock[i] = PlayerPrefs.GetInt("unlock" + i);
				option[i] = PlayerPrefs.GetInt("option" + i);
				wingUnlock[i] = PlayerPrefs.GetInt("wingUnlock" + i);
				wingOption[i] = PlayerPrefs.GetInt("wingOption" + i);
				capture[i] = PlayerPrefs.GetInt("capture" + i);
				optionUnlock[i] = PlayerPrefs.GetInt("optionUnlock" + i);
			}
			for (var i = 0; i < 50; i++) { 
				clear[i] = PlayerPrefs.GetInt("clear" + i);
				giveId[i] = PlayerPrefs.GetInt("giveId" + i);
				scoreLock[i] = PlayerPrefs.GetInt("scoreLock" + i);
			}
			fullVersion = PlayerPrefs.GetInt("fullVersion");
			id = PlayerPrefs.GetInt("id");
	    	wingman = PlayerPrefs.GetInt("wingman");
			stage = PlayerPrefs.GetInt("stage");
			kasan = PlayerPrefs.GetInt("kasan");
			date = PlayerPrefs.GetString("date");

			loginCount = PlayerPrefs.GetInt("loginCount");
			overCount = PlayerPrefs.GetInt("overCount");
			infoCount = PlayerPrefs.GetInt("infoCount");
			maxScore = PlayerPrefs.GetInt("maxScore");

       	}
		// Scores read below zero are raised to zero.
		if (score < 0) score = 0;

		// PlayerPrefs.GetInt returns 0 for missing keys, so zero is treated as unset and replaced
		// by a default.
		if (stage == 0) {
			stage = 1;
		}
		if (kasan == 0) {
			kasan = 1;
		}
		if (id == 0) {
			// The integer Random.Range excludes its upper bound, so a new id falls between 2 and
			// 254.
			id = UnityEngine.Random.Range(2, 255);
		}
		// GetString returns an empty string for a missing key, which triggers a fresh timestamp.
		if (date == String.Empty) {
			date = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		}
		// Slot 0 always ends with at least one unlock, and wing and option slot 0 are always
		// marked available.
		if (unlock[0] == 0) {
			unlock[0] = 1;
		}
		wingUnlock[0] = 1;
		optionUnlock[0] = 1;
		if (debugFlag) {
			for (var i = 0; i < 50; i++) { 
				unlock[i] = 2;
				optionUnlock[i] = 1;
			}
		}
	}
    /// <summary>
    /// Writes under the same key names Load reads. Fields not listed here, such as getGold, getCap
    /// and stageSelectFlag, last only for the running session.
    /// </summary>
    public void Save() {
		PlayerPrefs.SetInt("cha", cha);
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("clearStage", clearStage);
		PlayerPrefs.SetInt("clearCha", clearCha);
        for (var i = 0; i < 50; i++) { 
			PlayerPrefs.SetInt("unlock" + i, unlock[i]);
			PlayerPrefs.SetInt("option" + i, option[i]);
			PlayerPrefs.SetInt("wingUnlock" + i, wingUnlock[i]);
			PlayerPrefs.SetInt("wingOption" + i, wingOption[i]);
			PlayerPrefs.SetInt("capture" + i, capture[i]);
			PlayerPrefs.SetInt("optionUnlock" + i, optionUnlock[i]);
		}
        for (var i = 0; i < 50; i++) { 
			PlayerPrefs.SetInt("clear" + i, clear[i]);
			PlayerPrefs.SetInt("giveId" + i, giveId[i]);
			PlayerPrefs.SetInt("scoreLock" + i, scoreLock[i]);
		}
		PlayerPrefs.SetInt("fullVersion", fullVersion);
		PlayerPrefs.SetInt("id", id);
		PlayerPrefs.SetInt("wingman", wingman);
		PlayerPrefs.SetInt("stage", stage);
		PlayerPrefs.SetInt("kasan", kasan);
		PlayerPrefs.SetString("date", date);

		PlayerPrefs.SetInt("loginCount", loginCount);
		PlayerPrefs.SetInt("overCount", overCount);
		PlayerPrefs.SetInt("infoCount", infoCount);
		PlayerPrefs.SetInt("maxScore", maxScore);
		// Flushes the preferences to storage immediately rather than waiting for the application
		// to quit.
		PlayerPrefs.Save();
	}
}
