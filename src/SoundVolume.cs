/*
 * Serializable volume and mute settings; Init restores full volume, unmuted.
 */
using UnityEngine;

//	音量管理クラス
[System.Serializable]
public class SoundVolume
{
	//	音量
	public float BGM=1.0f;
	public float Voice=1.0f;
	public float SE=1.0f;

	//	音消し状態
	public bool Mute = false;

	public void Init()
	{
		BGM=1.0f;
		Voice=1.0f;
		SE=1.0f;
		Mute = false;
	}
}
