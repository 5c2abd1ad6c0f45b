/*
 * Drives one projectile: Start spawns an optional muzzle effect and launch sound, and contact or a
 * timer leads to Expl. Expl sends DamegeInfo through SetAcc and spawns particle effects scaled by
 * size. type picks the side: type 0 ignores plBall objects and any other value ignores eneBall
 * objects. A trigger contact with round 0 damages only the touched ball or block. Otherwise every
 * ball in main's AllBalls closer than round is pushed away from the shot. Once FallTime runs,
 * contacts are ignored until the timed explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class commonShot : MonoBehaviour {

	public string name;
	public int type = 0;
	public Vector2 acc;
	public GameObject ExplPrefab;
	public GameObject FirePrefab;
	public ball parent;
	public float rapid = 10;
	public float speed = 40;
	public DefAction defAction;
	public float size = 1f;


	public float lostTime = 13f;
	public int damege = 100;
	public float hitBack = 5000f;
	public float round = 0f;
	public int playSE = 0;
	public int expSE = 0;
	public bool hitDestroy = true;
	public int oneShot = 1;
	public bool explMe = true;
	public bool endExpl = false;

	// Use this for initialization
	public virtual void Start () {
		if (FirePrefab != null) {
			// Combines the shot's z rotation with a 90 degree turn about x, the same tilt the
			// explosion effects use.
			GameObject fire = (GameObject)Instantiate (FirePrefab, transform.position, Quaternion.AngleAxis (transform.eulerAngles.z, Vector3.forward) * Quaternion.AngleAxis (90, Vector3.right));
			Destroy (fire.gameObject, 10f);
		}

		if (playSE != 0) {
			ClassTool.Se (playSE);
		}
	}

	public IEnumerator WaitAndOver(){
		yield return new WaitForSeconds(lostTime);
		if (endExpl) {
			Expl (null);
		} else {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Set by FallTime; it makes both contact handlers return early.
	/// </summary>
	bool fall = false;
	public void FallTime(float time){
		lostTime = time;
		fall = true;
		StartCoroutine (FallAndOver ());
	}
	public IEnumerator FallAndOver(){
		yield return new WaitForSeconds(lostTime);
		// Expl gets null, so it takes the area branch; with round 0 no ball is in range and none
		// is damaged.
		Expl (null);
		Destroy (gameObject);
	}
	void OnCollisionEnter2D(Collision2D collision) {
		if (fall) {
			return;
		}
		// Solid collisions always pass null to Expl, so they use the area branch even when round
		// is 0.
		if (collision.gameObject.tag == "NoHit" || collision.gameObject.tag == "Untagged") {
			return;
		}

		if (type == 0 && collision.gameObject.tag == "plBall") {
			return;
		} 
		if (type != 0 && collision.gameObject.tag == "eneBall") {
			return;
		} 
		Expl (null);
	}
	void OnTriggerEnter2D(Collider2D collision) {
		if (fall || collision.gameObject.tag == "NoHit") {
			return;
		}
		if (type == 0 && collision.gameObject.tag == "plBall") {
			return;
		} 
		if (type != 0 && collision.gameObject.tag == "eneBall") {
			return;
		} 
		Expl (collision);
	}


	//爆発
	void Expl(Collider2D collision){
		//突っ込む時のベクトル
		float v =(transform.eulerAngles.z + 90) * Mathf.PI / 180f;
		GameObject expl;
		// Turns z + 90 degrees into a unit vector: z 0 gives (0,1), so the knockback follows the
		// shot's facing.
		Vector2 vec2 =new Vector2(Mathf.Cos(v) , Mathf.Sin(v));

		//丸い範囲を持っていない
		if (round == 0f && collision != null) {
			if(collision.gameObject.tag == "plBall" || collision.gameObject.tag == "eneBall" || collision.gameObject.tag == "block"){
				Debug.Log ("collision.gameObject.tag"+collision.gameObject.tag);
				SoundManager.Instance.PlaySE (expSE);

				Vector3 v3 = transform.position;
				// With explMe false, the effect appears on the hit object instead of at the shot.
				if(!explMe){
					v3 = collision.gameObject.transform.position;
				}
				expl = (GameObject)Instantiate(ExplPrefab, v3, Quaternion.AngleAxis(90, Vector3.right));
				Destroy(expl.gameObject, 3f);
				ParticleSystem[] ps = expl.GetComponentsInChildren<ParticleSystem>();
				for(int i= 0; i < ps.Length;i++){
					ps[i].startSize *=size;
				}

				collision.gameObject.SendMessage("SetAcc",new DamegeInfo(damege,vec2 * hitBack,defAction));
			}
		} else {
			main m = GameObject.Find ("main").GetComponent<main> ();
			foreach (ball blObj in m.AllBalls) {
				if (blObj != null && ClassTool.GetLength (transform.position,blObj.transform.position) < round) {
					// Knockback points from the shot's center to each ball and is scaled by
					// hitBack.
					vec2 = blObj.transform.position - transform.position;
					vec2.Normalize ();

					blObj.SendMessage ("SetAcc", new DamegeInfo (damege, vec2 * hitBack, defAction));
					if (!explMe) {
						expl = (GameObject)Instantiate (ExplPrefab, blObj.transform.position, Quaternion.AngleAxis (90, Vector3.right));
						Destroy (expl.gameObject, 3f);
						ParticleSystem[] ps = expl.GetComponentsInChildren<ParticleSystem> ();
						for (int i = 0; i < ps.Length; i++) {
							ps [i].startSize *= size;
						}
						SoundManager.Instance.PlaySE (expSE);
					}
				}
			}

			if (explMe) {
				expl = (GameObject)Instantiate(ExplPrefab, transform.position, Quaternion.AngleAxis(90, Vector3.right));
				Destroy(expl.gameObject, 3f);
				ParticleSystem[] ps = expl.GetComponentsInChildren<ParticleSystem>();
				for(int i= 0; i < ps.Length;i++){
					ps[i].startSize *=size;
				}
				SoundManager.Instance.PlaySE (expSE);
			}
		}
		// With hitDestroy false the shot survives and can explode again on later contacts.
		if (hitDestroy) {
			Destroy (gameObject);
		}
	}
}
