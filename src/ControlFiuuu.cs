/*
 * Drives the player in a dodge minigame. Each physics step pushes the body sideways from tilt or
 * keyboard input, spins it and counts distance shown as meters. Entering any trigger costs a life
 * and plays a squash-and-stretch shake; objects tagged Mina are told to Explode and those tagged
 * Medusa to Electrify. At zero lives a popup appears after one second, the score is derived from
 * distance, stats are updated and time is frozen until a level button reloads the scene.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class ControlFiuuu : MonoBehaviour
{

	Rigidbody rigid;
	Vector3 dir;
	public float force = 1;
    [HideInInspector] 
    public int lives = 3;
	bool simulateAccelerometer;
	public GameObject[] model;
	public TextMeshProUGUI textLives; 
	public TextMeshProUGUI textActios; 
	public TextMeshProUGUI textMeters; 
	public GameObject popupFinish;
	public AudioClip sLostLive;

	float TimeEffect = .1f;
	float XForce = 0.1f;
	float YForce = 0.05f;
	Vector3 _initScale;

	int distance = 0;

	float rotY = 0f;

	// Use this for initialization
	void Start ()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        _initScale = transform.localScale;
		rigid = GetComponent<Rigidbody> ();
		// Level starts at 1, so level 1 activates model[0].
		model[Character.Selected.Level - 1].SetActive(true);
		AudioSource aS = GetComponent<AudioSource>();

		if(!User.Sound)
			aS.Stop ();
	}

	void FixedUpdate ()
	{
		// distance counts fixed steps, not units moved; the meter text divides it by 25, so 250
		// steps read as 10.
		distance ++;
		if(simulateAccelerometer)
			dir = new Vector3(Input.GetAxis("Horizontal") * 2,0f,0f);
		else
		{
			// Tilt is scaled by 3 and clamped to unit length, so full push is reached at about a
			// third of full tilt; the keyboard path is scaled by 2 and not clamped.
			dir = new Vector3(Input.acceleration.x * 3, 0f, 0f);

			if (dir.sqrMagnitude > 1)
				dir.Normalize ();
		}

		Vector3 newRot = new Vector3(0,0,0);
		// rotY takes 0, 0.5 and 1, so the yaw per step is 0, -4 and -8 degrees, then repeats: 1 is
		// not above 1, and only the next step to 1.5 resets it.
		newRot.y = -rotY * 8; 
		transform.Rotate(newRot);
		rotY += 0.5f; 

		if(rotY > 1f)
			rotY = 0;

		rigid.AddForce(dir * force);

		textMeters.text = string.Empty + distance/25;
	}

	void ControlLifes(){
		lives --;
		if (User.Sound) {
            AudioSource.PlayClipAtPoint(sLostLive, Camera.main.transform.position, 0.7f);
        }

		Shake ();

		// Further hits keep lives at zero; the active check stops scheduling once the popup shows,
		// and ShowPopupFinal cancels the extra calls queued by several hits within that second.
		if(lives <= 0){
			lives = 0;

			if(!popupFinish.activeInHierarchy)
				Invoke("ShowPopupFinal",1f);
		}

		textLives.text = string.Empty + lives;
	}

	public void Shake(){
		Sequence sequence = DOTween.Sequence ();

		sequence
			.Append (transform.DOScaleX (_initScale.x + XForce + UnityEngine.Random.Range(-XForce * .5f,XForce * .5f), TimeEffect))
			.Join (transform.DOScaleY (_initScale.y + YForce + UnityEngine.Random.Range(-YForce * .5f,YForce * .5f), TimeEffect))
			.Append (transform.DOScaleX (_initScale.x - XForce - UnityEngine.Random.Range(-XForce * .5f,XForce * .5f) * .75f, TimeEffect))
			.Join (transform.DOScaleY (_initScale.y - YForce - UnityEngine.Random.Range(-YForce * .5f,YForce * .5f) * .75f, TimeEffect))
			.Append (transform.DOScaleX (_initScale.x + XForce + UnityEngine.Random.Range(-XForce * .5f,XForce * .5f) * .5f, TimeEffect))
			.Join (transform.DOScaleY (_initScale.y + YForce + UnityEngine.Random.Range(-YForce * .5f,YForce * .5f) * .5f, TimeEffect))
			.Append (transform.DOScaleX (_initScale.x - XForce - UnityEngine.Random.Range(-XForce * .5f,XForce * .5f) * .25f, TimeEffect))
			.Join (transform.DOScaleY (_initScale.y - YForce - UnityEngine.Random.Range(-YForce * .5f,YForce * .5f) * .25f, TimeEffect))
			.Append (transform.DOScaleX (_initScale.x, TimeEffect))
			.Join (transform.DOScaleY (_initScale.y, TimeEffect));
	}

	public void OnCollisionEnter(Collision other){

	}

	public void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Mina") {
			other.SendMessage ("Explode");
		} else if (other.gameObject.tag == "Medusa") {
			other.SendMessage ("Electrify");
		}
		// A life is lost for every trigger entered, whatever its tag.
		ControlLifes ();
	}

	void ShowPopupFinal(){
		CancelInvoke ("ShowPopupFinal");
		int score = 0;

		// Example: 9000 steps give 120 when the location is "Spain", and 200 otherwise, which the
		// cap lowers to 150.
		if (User.Localation == "Spain") {
			score = distance/75;
		} else {
			score = distance/45;
		}
		if (score > 150) {
			score = 150;
		}

		textActios.text = string.Empty + score;
		popupFinish.SetActive (true);

		UpdateStats (score);

		// With timeScale at zero the physics steps stop; each level button sets it back to 1
		// before reloading, since the value carries over across scene loads.
		Time.timeScale = 0;
	}

	/// <summary>
	/// The stored level picks the model on reload and the obstacle table used by ObstacleSpawner.
	/// </summary>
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
	/// The score becomes currency; every other stat moves by a fixed amount whatever the score.
	/// </summary>
	void UpdateStats(int score)
	{
        User.Currency += score;
        Character.Selected.LevelMinigame += 20; //Sumas el XP segun minijuego que toque
        Character.Selected.Minigames += 20f; //Sumes sobre percepción
        Character.Selected.Energy -= 5f; //juegas un min pierdes percepción, pasados x min energía....
        Character.Selected.Hungry -= 5f; //Al consumir energía pasado x tiempo comido
        Character.Selected.Train -= 2f; //Te cansas jugando
	}
}
