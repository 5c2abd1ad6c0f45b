// Stand-in for the AdMob banner plug-in. Ads are not rebuilt: an AdMobManager in a scene is the instance,
// and show or hide only records whether the banner would show.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
	public static AdMobManager instance;
	public bool visible;

	void Awake() { instance = this; }
	public void show() { visible = true; }
	public void hide() { visible = false; }
}

// Stand-in for the plug-in's banner observer; the game only names the type.
public class AdBannerObserver : MonoBehaviour
{
}
