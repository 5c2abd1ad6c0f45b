/*
 * Plays music and sound effects by index into the BGM and SE clip arrays, from one instance kept
 * across scenes. Awake creates the two sources that the play methods use, and volume and mute are
 * read again at each call.
 */
using UnityEngine;

//	サウンド管理クラス
public class SoundManager : SingletonMonoBehaviour<SoundManager> {
	//	音量
	public SoundVolume volume = new SoundVolume();

	//	BGMとSEのクリップ（呼び出し側の番号で並べる）
	public AudioClip[] BGM;
	public AudioClip[] SE;

	private AudioSource bgmSource;
	private AudioSource seSource;

	void Awake () {
		// The first instance lives on across scenes; a later copy is destroyed by CheckInstance.
		if (!CheckInstance()) return;
		DontDestroyOnLoad(gameObject);
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		seSource = gameObject.AddComponent<AudioSource>();
	}

	//	BGM再生（前のBGMと入れ替え）
	public void PlayBGM(int index) {
		// A bad index or an empty slot is ignored, and whatever music is playing keeps on.
		if (index < 0 || index >= BGM.Length || BGM[index] == null) return;
		bgmSource.clip = BGM[index];
		bgmSource.volume = volume.BGM;
		bgmSource.mute = volume.Mute;
		bgmSource.Play();
	}

	public void StopBGM() {
		bgmSource.Stop();
	}

	//	SE再生（鳴っている音に重ねる）
	public void PlaySE(int index) {
		if (index < 0 || index >= SE.Length || SE[index] == null) return;
		seSource.mute = volume.Mute;
		seSource.PlayOneShot(SE[index], volume.SE);
	}
}
