/*
 * Runs an archery minigame that takes two clicks per shot. In state 0, FixedUpdate swings power up
 * and down; a click moves to state 1, which swings the lateral aim. A second click turns the
 * player, plays the animation and schedules Shoot and ResetPlayer. The arrow's hit calls
 * TargetTouched, which scores, raises level to speed both swings and requests the next target.
 * With no shots left, a popup shows the reward and updates stats.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class ZoomiController : MonoBehaviour {

	public GameObject[] model;
	public GameObject arrowPrefab;
	public Animator canim;
	public TextMeshProUGUI textPuas;
	public Image bDirection;
	public Image bPower;
	public Image horArrow;
	public Image verBar;
	public GameObject popupFinish;
	public TextMeshProUGUI textActios;


	public AudioClip sError;
	public AudioClip sTouched;
	public AudioClip sLaunch;
	public AudioClip sImpact;
	public AudioClip sPitido;

	private TargetsController tcontroller;
	
	private int state_shoot = 0;
	public int totalPuas = 10;

	private float lateral = 0;
	private float power = 0;
	private float wind = 0;
	
	private int dirX;
	private int dirY = 0;

	private int score = 0;
	private int level = 0;
	private float velocity = 800f;
	private float levelVel = 0.001f;

	private int numshoots;

	private float tShoot = 0.5f;
	// Use this for initialization
	void Start () {
	
		tcontroller = gameObject.GetComponent<TargetsController>();
		tcontroller.NextTarget();
		// The model is picked by Level minus one, so Level must lie between 1 and the length of
		// model.
		model[Character.Selected.Level-1].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {

		if (totalPuas > 0) {

			// Clicks are ignored while paused, since the pause popup sets timeScale to 0.
			if (Input.GetMouseButtonDown (0) && Time.timeScale == 1) {
			
				if(state_shoot == 0) {
					// Detenemos la potencia
				} else if (state_shoot == 1){
					// DispaLar
					transform.DORotate (new Vector3 (0, 180 +(lateral * 35), 0), 0.3f, RotateMode.Fast);
					canim.CrossFade ("shoot", 0.01f);
					
					Debug.Log("Dispara la arrowcita: " + lateral + ", " + power);
					// The shared increment below turns this 2 into 3, so FixedUpdate leaves both
					// bars frozen until Shoot sets state_shoot back to 0.
					state_shoot = 2;

					// sincronizamos con la animación del disparo
					Invoke ("Shoot", tShoot);
					Invoke("ResetPlayer",1.5f);
				}
				state_shoot ++;
			}

		} else {
			// Requested every frame until the popup is shown; ShowPopupFinal cancels the
			// duplicates.
			if(!popupFinish.activeInHierarchy)
				Invoke("ShowPopupFinal",1);
		}


	
	}

	void FixedUpdate()
	{
		if (totalPuas > 0) {
			if (state_shoot == 0) {
			
				bDirection.gameObject.SetActive (false);
				bPower.gameObject.SetActive (true);

				// Potencia		
				if (dirY == 0) {
					// At level 0 the step is 0.05, so power climbs from 0 to the 1.8 cap in 36
					// fixed steps. Each hit adds 0.001 to the step.
					power += 0.05f + (level*levelVel);
					if (power > 1.8f) {
						power = 1.8f;
						dirY = 1;
					}
				} else {
					power -= 0.05f + (level*levelVel);
					if (power < 0) {
						power = 0;
						dirY = 0;
					}
				}
			
				verBar.rectTransform.sizeDelta = new Vector2 (93f, power * 335);
			
			} else if (state_shoot == 1) {
			
				bDirection.gameObject.SetActive (true);
				bPower.gameObject.SetActive (false);

				// Dirección
				if (dirX == 0) {
					lateral += 0.025f + (level*levelVel);
					if (lateral > 0.75f) {
						lateral = 0.75f;
						dirX = 1;
					}
				} else {
					lateral -= 0.025f + (level*levelVel);
					if (lateral < -0.75f) {
						lateral = -0.75f;
						dirX = 0;
					}
				}
			
				// lateral stays within ±0.75, which places the arrow marker up to 450 units from
				// centre and turns the shot 180 ± 26.25 degrees.
				horArrow.rectTransform.localPosition = new Vector3 (lateral * 600, 35, 0);
			}

		}

	}

	void Shoot()
	{
		CancelInvoke("Shoot");


		GameObject arrow = Instantiate(arrowPrefab,transform.position + new Vector3(0,0,0),transform.rotation) as GameObject;
		Rigidbody rigid = arrow.GetComponent<Rigidbody>();
		float sizetube = 0.2f;

		wind = 0;

		// With velocity 800, full power and centred aim give a force of (160, 1200, 1440); the 0.2
		// offset pushes every shot toward positive X.
		rigid.AddForce(new Vector3(lateral - wind + sizetube, 1.5f , power) * velocity);

		totalPuas --;
		textPuas.text = string.Empty + totalPuas;
		
		state_shoot = 0;

		// PLAY SOUND THROW
		if(User.Sound) AudioSource.PlayClipAtPoint(sLaunch,Camera.main.transform.position,0.7f);

	}

	void ResetPlayer()
	{
		CancelInvoke ("ResetPlayer");
		Debug.Log ("Reset Player");

		transform.DORotate(new Vector3(0,180,0),1,RotateMode.Fast);
	

	}

	public void TargetTouched(string name)
	{
		Debug.Log ("Donde ha dado: " + name);

		Debug.Log ("NUEVO TARGET");

		//PLAY SOUno BIEN
		if(User.Sound) AudioSource.PlayClipAtPoint(sImpact, Camera.main.transform.position, 1f);

		if (name == "red") {
			score += 1000;
			//PLAY SOUNd TOCAR BLANCO
			if(User.Sound) AudioSource.PlayClipAtPoint(sTouched, Camera.main.transform.position, 0.7f);
		} else if (name == "white") {
			score += 500;
			//PLAY SOUNd TOCAR BLANCO
			if(User.Sound) AudioSource.PlayClipAtPoint(sTouched, Camera.main.transform.position, 0.7f);
		} else if (name == "blue") {
			score += 250;
			//PLAY SOUNd TOCAR BLANCO
			if(User.Sound) AudioSource.PlayClipAtPoint(sTouched, Camera.main.transform.position, 0.7f);

		}else{
			//PLAY SOUNd NO TOCAR ANTA
			if(User.Sound) AudioSource.PlayClipAtPoint(sError, Camera.main.transform.position, 0.7f);
		}

		level ++;

		// Level 2 shows two targets at once, so a new pair is spawned only after every second hit.
		if (Character.Selected.Level == 2) {
			numshoots ++;
			if(numshoots == 2)
			{
				numshoots = 0;
				tcontroller.NextTarget();
			}
		} else {
			tcontroller.NextTarget();
		}
	}

	void ShowPopupFinal()
	{
		CancelInvoke("ShowPopupFinal");
		// For example, six red hits give 6000, which divided by 50 is 120. Any score above 7500 is
		// capped at 150.
		score = score /50;
		if(score > 150)
		{
			score = 150;
		}
		textActios.text = string.Empty + score;
		popupFinish.SetActive(true);
	
		UpdateStats (score);
	
		Time.timeScale = 0;
	}

	void PlayPitido()
	{
		CancelInvoke("PlayPitido");
		if(User.Sound) AudioSource.PlayClipAtPoint(sPitido, Camera.main.transform.position, 1f);
	}

	/// <summary>
	/// Each ChangeLevel method stores the level and reloads the scene, so Start picks the matching
	/// model and targets.
	/// </summary>
	public void ChangeLevel1()
	{
		Character.Selected.Level = 1;
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void ChangeLevel2()
	{
		Character.Selected.Level = 2;
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void ChangeLevel3()
	{
		Character.Selected.Level = 3;
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Called once per finished game; the capped score is added to the user's currency.
	/// </summary>
	void UpdateStats(int score)
	{
		User.Currency += score;

		Character.Selected.LevelMinigame += 20;
		Character.Selected.Minigames += 20;

		Character.Selected.Energy -= 5;
		Character.Selected.Hungry -= 5;
		Character.Selected.Train -= 2;

	}

}
