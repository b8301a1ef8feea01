/*
 * Runs a reaction minigame: on a shrinking timer it picks one of the numbered Pulsa objects,
 * flashes and shakes it and plays a matching character animation, and the player must click that
 * object before the next pick. Update keeps rescheduling SortPulsador while state is 1.
 * SortPulsador charges a life if the last target was not hit, then picks a new target and reopens
 * input. ControlPulsas reads clicks through a raycast. Lives, score and the inactive and pulsado
 * flags are shared by these methods, and at zero lives ShowPopupFinal turns the score into a
 * reward.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class ControlPulsadores : MonoBehaviour {
	public Animator anim;
	public GameObject[] model;

	public GameObject popupFinish;
	public TextMeshProUGUI textLifes;
	public TextMeshProUGUI textActios;

	public AudioClip sMoveKoala;
	public AudioClip sError;
	public AudioClip sLostLive;
	public AudioClip[] marimba;

	public GameObject pPushStars;

	/// <summary>
	/// 1 while playing; 2 once lives run out, which stops Update from scheduling further picks.
	/// </summary>
	int state=1;
	int score=0;
	int lifes=3;
	
	int next=0;
	int prev=0;

	float ctime;
	int level=1;

	/// <summary>
	/// inactive blocks clicks until SortPulsador opens a round, and pulsado records whether the
	/// current target was hit; both start true, so the first pick costs no life and clicks before
	/// it are ignored.
	/// </summary>
	bool inactive=true;
	bool pulsado=true;
	bool mirroring=false;

	int idxMarimba=0;
	int dirMarimba=0;
	string modelo="malo";

	// Use this for initialization
	void Start () {
		// Difficulty decides how many Pulsa objects stay active: 6 on level 1, 8 on level 2, all
		// 10 on level 3, matching the ranges SortPulsador draws from.
		if(Character.Selected.Level==1){
			GameObject.Find ("Pulsa7").SetActive(false);
			GameObject.Find ("Pulsa8").SetActive(false);
			GameObject.Find ("Pulsa9").SetActive(false);
			GameObject.Find ("Pulsa10").SetActive(false);

			transform.localPosition=new Vector3(0f, 0f, 10f);
			
		}else if(Character.Selected.Level==2){
			GameObject.Find ("Pulsa9").SetActive(false);
			GameObject.Find ("Pulsa10").SetActive(false);
			
			transform.localPosition=new Vector3(0f, -0.4f, 10f);
		}



		//MODELO PEDRO
		if (Character.Selected.Level == 3) {
			transform.localPosition = new Vector3 (0f, 0.762f, 10f);
		}
		// model is indexed by Level-1, so Level must be 1, 2 or 3.
		model [Character.Selected.Level - 1].SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		switch(state){
		case 1://en juego
			// Example: level starts at 1, giving 1.69 s; at level 71 the value is 0.99 and is
			// clamped to 1.
			ctime=1.7f-(level/100f);//ira bajando 0.01 por repetición hasta dejarlo a 1 segundo
			if(ctime<1f) ctime=1f;
			Debug.Log("Que velocidad llevamos: "+ctime);
			// A new Invoke is queued every frame; SortPulsador cancels all pending ones when the
			// first fires, so picks come about ctime apart.
			Invoke("SortPulsador", ctime);
			break;
		}

		ControlPulsas ();
	}

	void SortPulsador(){
		CancelInvoke ("SortPulsador");

		// The previous target was not clicked before this pick, so a life is lost.
		if (!pulsado) {
			lifes--;

			if(User.Sound){
				AudioSource.PlayClipAtPoint(sError, Camera.main.transform.position, 0.7f);
				AudioSource.PlayClipAtPoint(sLostLive, Camera.main.transform.position, 0.7f);
			}

			if(lifes<=0){
				state=2;
				if(!popupFinish.activeInHierarchy){
					// CancelInvoke at the top of ShowPopupFinal drops duplicate calls queued
					// within that second.
					Invoke("ShowPopupFinal", 1f);
				}
			}

			textLifes.text=string.Empty+lifes;
		}


		inactive = false;
		pulsado=false;
		mirroring=false;
		level++;

		// The integer Random.Range excludes its upper bound, so level 1 draws 1 to 6; the loop
		// redraws until the pick differs from the previous one.
		if(Character.Selected.Level==1){
			next=Random.Range(1, 7);
			while(next==prev){
				next=Random.Range(1, 7);
			}

			if(next>3){
				mirroring=true;
			}

		}else if(Character.Selected.Level==2){
			modelo="bueno";
			next=Random.Range(1, 9);
			while(next==prev){
				next=Random.Range(1, 9);
			}

			if(next>3 && next!=7){
				mirroring=true;
			}
		}else if(Character.Selected.Level==3){
			modelo="warrior";
			next=Random.Range(1, 11);
			while(next==prev){
				next=Random.Range(1, 11);
			}
			
			// Mirrored targets per level: 4 to 6 on level 1, 4 to 6 and 8 on level 2, 4 to 6, 8
			// and 10 on level 3; KoalaAnim flips the X scale for them.
			if(next==4 || next==5 || next==6 || next==8 || next==10){
				mirroring=true;
			}
		}
		prev = next;

		// The animation starts 0.6 s after the flash begins; KoalaAnim reads next and mirroring,
		// which stay fixed until the next pick.
		Invoke ("KoalaAnim", 0.6f);

		Material m = GameObject.Find("Pulsa"+next).GetComponent<Renderer> ().material;
		Sequence effect = DOTween.Sequence();  
		// Color components above 1 brighten the material, then it fades back to white, one second
		// in total.
		effect.Append(m.DOColor(new Color(3f,3f,3f, 1f), 0.5f));
		effect.Append(m.DOColor(new Color(1f,1f,1f, 1f), 0.5f));

		GameObject.Find("Pulsa"+next).transform.DOShakePosition(1f, 0.1f, 10, 90f, false);
	}

	void KoalaAnim(){
		CancelInvoke ("KoalaAnim");

		if(User.Sound){
			AudioSource.PlayClipAtPoint(sMoveKoala, Camera.main.transform.position, 0.7f);
		}

		if(mirroring){
			anim.gameObject.transform.localScale=new Vector3(-3.8f, 3.8f, 3.8f);
		}else{
			anim.gameObject.transform.localScale=new Vector3(3.8f, 3.8f, 3.8f);
		}

		anim.CrossFade("MJ_patada"+next+"_"+modelo, 0.1f);
	}

	void ResetPulsas(){
		for (int i=0; i<10; i++) {
			GameObject pulsa=GameObject.Find ("Pulsa"+(i+1));
			Sequence moveToUp = DOTween.Sequence ();			
			moveToUp.Append (pulsa.transform.DORotate (new Vector3 (0f, 0f, 0f), 1f)).SetEase (Ease.InElastic);
		}
	}

	void ControlPulsas(){
		if(!inactive){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				if(Input.GetMouseButtonDown(0)) {
					if(hit.transform.tag=="Pulsador"){
						GameObject newInst = (GameObject)Instantiate (pPushStars, hit.transform.position, hit.transform.rotation);

						// A correct hit plays the next marimba note in a cycle of 10, so marimba
						// needs at least 10 clips, and closes input until the next pick.
						if(hit.transform.name=="Pulsa"+next){
							if(User.Sound){
								AudioSource.PlayClipAtPoint(marimba[idxMarimba], Camera.main.transform.position, 0.7f);
							}

							idxMarimba+=1;
							Debug.Log("marimba: "+idxMarimba);
							if(idxMarimba>9) idxMarimba=0;

							pulsado=true;
							inactive = true;
							score+=250;

							Sequence moveRound = DOTween.Sequence ();
							moveRound.Append (hit.transform.DORotate (new Vector3 (0f, 180f, 0f), 0.12f));
							moveRound.Append (hit.transform.DORotate (new Vector3 (0f, 0f, 0f), 0.1f)).SetLoops(4);
						}else{
							if(User.Sound){
								AudioSource.PlayClipAtPoint(sError, Camera.main.transform.position, 0.7f);
								AudioSource.PlayClipAtPoint(sLostLive, Camera.main.transform.position, 0.7f);
							}

							lifes--;
							if(lifes<=0){
								state=2;
								if(!popupFinish.activeInHierarchy){
									Invoke("ShowPopupFinal", 1f);
								}
							}
							
							inactive = true;
							textLifes.text=string.Empty+lifes;
							
							hit.transform.DOShakeScale(1f, 1f);
						}
					}
				}
			}
		}
	}

	void ShowPopupFinal(){
		CancelInvoke ("ShowPopupFinal");

		if (User.Localation == "Spain") {
			// score holds 250 per hit, so this gives the hit count in Spain and twice it
			// elsewhere; e.g. 40 hits give 40 or 80, capped at 150.
			score = score / 250;
		} else {
			score = score/125;
		}

		if (score > 150)
			score = 150;

		
		textActios.text=string.Empty+score;


		popupFinish.SetActive (true);
		UpdateStats (score);
	}

	/// <summary>
	/// Sets the difficulty and reloads the current scene so Start configures it again.
	/// </summary>
	public void ChangeLevel1(){
		Character.Selected.Level = 1;
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void ChangeLevel2(){
		Character.Selected.Level = 2;
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void ChangeLevel3(){
		Character.Selected.Level = 3;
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
