/*
 * Base class that turns a MonoBehaviour subclass T into a scene-wide single instance. The static
 * Instance getter finds the object lazily on first use and caches it. Awake runs CheckInstance,
 * which keeps the component Instance resolves to and destroys the GameObject of any other copy.
 * Because the field is static in a generic class, each T has its own cached instance.
 */
using UnityEngine;

//---------------------------------------------------------------------------------------
/**
 * Singleton対応MonoBehaviourクラス.
 */
//---------------------------------------------------------------------------------------
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : MonoBehaviour {
	//---------------------------------------------------------------------------------------
	/**
	 * シングルトンインスタンス.
	 */
	//---------------------------------------------------------------------------------------
	private static T instance;
	
	//---------------------------------------------------------------------------------------
	/**
	 * インスタンス取得.
	 */
	//---------------------------------------------------------------------------------------
	public static T Instance {
		get {
			// The lookup repeats on every get while the cache is null, for example after the
			// cached object has been destroyed.
			if ( SingletonMonoBehaviour<T>.instance == null ) {
				SingletonMonoBehaviour<T>.instance = (T)FindObjectOfType( typeof( T ) );

				// When no object of type T exists, an error is logged and null is still returned,
				// so callers must handle null.
				if ( SingletonMonoBehaviour<T>.instance == null ) {
					Debug.LogError( typeof( T ) + "is nothing" );
				}
			}

			return SingletonMonoBehaviour<T>.instance;
		}
	}

	//---------------------------------------------------------------------------------------
	/**
	 * 初期化処理
	 */
	//---------------------------------------------------------------------------------------
	protected void Awake() {
		this.CheckInstance();
	}

	//---------------------------------------------------------------------------------------
	/**
	 * インスタンスが自分自身か検証.
	 */
	//---------------------------------------------------------------------------------------
	protected bool CheckInstance() {
		// The first call fills the cache through FindObjectOfType, so the copy found there wins
		// and each later Awake compares against it.
		if ( this == SingletonMonoBehaviour<T>.Instance ) {
			return true;
		} else {
			// This destroys the whole GameObject, including any other components on it, not only
			// this component.
			Destroy( this.gameObject );
			return false;
		}
	}

	//---------------------------------------------------------------------------------------
	/**
	 * コンストラクタ.
	 */
	//---------------------------------------------------------------------------------------
	protected SingletonMonoBehaviour() {
	}
}
