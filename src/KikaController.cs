/*
 * Controls the player character of a jumping minigame: it jumps from keys A and S or from the
 * public jump methods, loses a life and wobbles its scale when any trigger hits it, and ends the
 * round with a reward popup. FixedUpdate counts physics steps into level, which ShowPopupFinal
 * turns into the score. m_IsGrounded is cleared by a jump and set again only by touching a
 * Floor-tagged collider, so a second jump cannot start in the air.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using System;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class KikaController : MonoBehaviour {
	[SerializeField]
	float m_GroundCheckDistance = 0.1f;

	//KIKA PARAMS
	int lives=3;
	/// <summary>
	/// Shake tuning: each step lasts TimeEffect seconds and the scale swings by about XForce and
	/// YForce around the starting scale.
	/// </summary>
	float TimeEffect=0.1f;
	float XForce=0.1f;
	float YForce=0.05f;
	Vector3 _initScale;
	
	Rigidbody m_Rigidbody;
	bool m_IsGrounded;
	Vector3 m_GroundNormal;

	int distance=0;
	public int level=0;

	public Animator anim;
	public GameObject[] model;
	public TextMeshProUGUI textLives;
	public TextMeshProUGUI textActios;
	public GameObject popupFinish;
	public GameObject pExplosion;

	public AudioClip[] sounds;
	public AudioClip sLostLive;


	// Use this for initialization
	void Start () {
		// Physics.gravity is global, so this stronger gravity affects every body in the scene.
		Physics.gravity=new Vector3(0, -25, 0);
		
		this._initScale = transform.localScale;
		
		m_Rigidbody = GetComponent<Rigidbody> ();
		// Rotation is frozen so jumps and hits don't tip the capsule over.
		m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		
		
		model [Character.Selected.Level - 1].SetActive (true);
	}
	// Update is called once per frame
	void Update () {




	}

	void FixedUpdate(){
		distance++;
		// Every 300 physics steps survived raise level by one, with no cap.
		if (distance >= 300) {
			distance = 0; 
			level++;
		}


		if (m_IsGrounded) {
			// Keys are read only while grounded; SingleJump and DoubleJump check again because
			// they are public and can be called directly.
			if (Input.GetKeyDown (KeyCode.A)) {
				SingleJump();
			}
			if(Input.GetKeyDown (KeyCode.S)){
				DoubleJump();
			}
		}
	}

	public void SingleJump(){
		if (m_IsGrounded) {
			anim.CrossFade("jump", 0.01f);
			m_IsGrounded = false;
			// Only the vertical velocity is replaced; 8.5 here and 11 in DoubleJump give two jump
			// heights.
			m_Rigidbody.velocity = new Vector3 (m_Rigidbody.velocity.x, 8.5f, m_Rigidbody.velocity.z);
			
			if(User.Sound){
				// sounds needs three clips: 0 and 1 for the jumps, 2 for a hit.
				AudioSource.PlayClipAtPoint(sounds[0], Camera.main.transform.position, 0.7f);
			}
		}
	}

	public void DoubleJump(){
		if (m_IsGrounded) {
			anim.CrossFade("doublejump", 0.01f);
			m_IsGrounded = false;
			m_Rigidbody.velocity = new Vector3 (m_Rigidbody.velocity.x, 11f, m_Rigidbody.velocity.z);

			if(User.Sound){
				AudioSource.PlayClipAtPoint(sounds[1], Camera.main.transform.position, 0.7f);
			}
		}
	}

	
	void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "Floor") {
			m_IsGrounded=true;
		}
	}

	/// <summary>
	/// Any trigger counts as a hit: a life is lost, the scale wobbles, explosions spawn and the
	/// trigger's object is destroyed.
	/// </summary>
	void OnTriggerEnter(Collider col){
		Debug.Log("Me ha dado un pedrolo");

		if(User.Sound){
			AudioSource.PlayClipAtPoint(sounds[2], Camera.main.transform.position, 0.7f);
			AudioSource.PlayClipAtPoint(sLostLive, Camera.main.transform.position, 0.7f);
		}


		lives--;
		Shake ();
		if (lives <= 0) {
			// Clamped so the label never shows a negative count; the popup is queued only while it
			// is hidden.
			lives = 0;
			if(!popupFinish.activeInHierarchy){
				Invoke("ShowPopupFinal", 1f);
			}
		}
		
		textLives.text=string.Empty+lives;


		//METEORIT
		GameObject newInst = (GameObject)Instantiate (pExplosion, col.transform.position, col.transform.rotation);
		
		// Three more explosions scatter within ±1 on Y and Z around the hit position.
		for (int x = 0; x <3; x++) {
			GameObject newInstRoca2 = (GameObject)Instantiate (pExplosion, col.transform.position+new Vector3(0, UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)), col.transform.rotation);	
		}
		
		GameObject.DestroyObject (col.gameObject);
	}

	public void Shake(){
		Sequence shake = DOTween.Sequence();  
		// The steps alternate stretch and squash around _initScale, with the random jitter scaled
		// by 1, 0.75, 0.5 and 0.25, and the last step restores _initScale, 0.5 s in all.
		shake.Join(transform.DOScaleX(_initScale.x+XForce+UnityEngine.Random.Range(-XForce*0.5f, XForce*0.5f), TimeEffect));
		shake.Join(transform.DOScaleY(_initScale.y+YForce+UnityEngine.Random.Range(-YForce*0.5f, YForce*0.5f), TimeEffect));
		
		shake.Append(transform.DOScaleX(_initScale.x-XForce-UnityEngine.Random.Range(-XForce*0.5f, XForce*0.5f)*0.75f, TimeEffect));
		shake.Join(transform.DOScaleY(_initScale.y-YForce-UnityEngine.Random.Range(-YForce*0.5f, YForce*0.5f)*0.75f, TimeEffect));
		
		shake.Append(transform.DOScaleX(_initScale.x+XForce+UnityEngine.Random.Range(-XForce*0.5f, XForce*0.5f)*0.5f, TimeEffect));
		shake.Join(transform.DOScaleY(_initScale.y+YForce+UnityEngine.Random.Range(-YForce*0.5f, YForce*0.5f)*0.5f, TimeEffect));
		
		shake.Append(transform.DOScaleX(_initScale.x-XForce-UnityEngine.Random.Range(-XForce*0.5f, XForce*0.5f)*0.25f, TimeEffect));
		shake.Join(transform.DOScaleY(_initScale.y-YForce-UnityEngine.Random.Range(-YForce*0.5f, YForce*0.5f)*0.25f, TimeEffect));
		
		shake.Append(transform.DOScaleX(_initScale.x, TimeEffect));
		shake.Join(transform.DOScaleY(_initScale.y, TimeEffect));
	}

	void ShowPopupFinal(){
		CancelInvoke ("ShowPopupFinal");

		int score=0;
		if(User.Localation=="Spain"){
			// Example: level 20 gives 80 in Spain and 160 elsewhere, which is capped to 150.
			score = level * 4;
		}else{
			score = level * 8;
		}
	
		if (score > 150)
			score = 150;
		
		textActios.text=string.Empty+score;
		
		
		popupFinish.SetActive (true);
		UpdateStats (score);
		// Freezing time stops physics behind the popup; timeScale is global and persists across
		// scene loads, so each ChangeLevel restores it before reloading.
		Time.timeScale = 0;
	}

	public void ChangeLevel1(){
		Character.Selected.Level = 1;
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void ChangeLevel2(){
		Character.Selected.Level = 2;
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void ChangeLevel3(){
		Character.Selected.Level = 3;
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Pays the score as currency and applies fixed gains and costs to the selected character.
	/// </summary>
	void UpdateStats(int score){
		User.Currency += score;
		
		Character.Selected.LevelMinigame += 20;
		Character.Selected.Minigames += 20;
		
		Character.Selected.Energy -= 5;
		Character.Selected.Hungry -= 5;
		Character.Selected.Train -= 2;
	}
}
