/*
 * Keeps ball prefabs and option data in a static instance set in Start that survives scene loads;
 * GetInstance returns null until then.
 */
using UnityEngine;

public class commonData : MonoBehaviour {
    public GameObject[] plBalls;
    public OptionData[] optionData;
    private static commonData instance = null;
	
    void Start () {
		instance = GetComponent<commonData>();
        DontDestroyOnLoad(this);
    }
    public static commonData GetInstance()
    {
        if (instance == null) {
            
        }
        return instance;
    }
    
}
