/*
 * Runs a memory-sequence minigame. Each round picks distinct buttons from the objects named Pulsa1
 * to Pulsa10, flashes them red one after another, then waits for the player to click them in that
 * order. Update drives a three-state cycle: state 0 resets the buttons and draws a new sequence,
 * state 1 shows it, and state 2 checks clicks. FinishRound returns to state 0 and raises level.
 */
using UnityEngine;
using DG.Tweening;

public class ControlPulsadoresSimon : MonoBehaviour {
	
	private string[] pulsas;
	/// <summary>
	/// How many entries of the current sequence the player has already matched.
	/// </summary>
	private int avanzo;
	
	private int state = 0; // 0 Mezcla 1 Mostrar 2 Controlar
	/// <summary>
	/// True from the moment a round is completed until FinishRound runs, so clicks in between are
	/// ignored.
	/// </summary>
	private bool inactive = false;
	private int idx = 0;
	private int level;
	private int score;

	private int cadencia = 1;
	private int total_active = 3;
	private int last_idx = -1;

	// Use this for initialization
	void Start () {
		Debug.Log ("Level: " + Character.Selected.Level);
		SortPulsas();
	}

	// Update is called once per frame
	void Update () {	
		switch(state)
		{
		case 0:
			ResetPulsas();
			SortPulsas();
			state = 1;
			break;
		case 1:
			ShowPulsas();
			break;
		case 2:
			ControlPulsas();
			break;
		}
	}

	/// <summary>
	/// Fills pulsas with total_active distinct names. Unfilled slots are still null, so they never
	/// match a candidate. total_active must stay at most 10 or the loop never ends.
	/// </summary>
	void SortPulsas()
	{
		// Creamos el Vector de pulsadores random a controlar
		pulsas = new string[total_active];
		int a = 0;
		bool find = false;
		
		while(a<total_active)
		{
			find = false;
			string nuevo = "Pulsa" + Random.Range(1,11);
			for(int i =0; i < total_active; i++)
			{
				if(pulsas[i] == nuevo) 
				{
					find = true;
					break;
				}
			}
			
			if(!find) 
			{
				pulsas[a] = nuevo;
				a ++;
			}
		}
	}
	
	void ShowPulsas()
	{
		if(idx < total_active)
		{
			// Invoke is requested on every frame of state 1. ShowmeTarget cancels the queued
			// duplicates, so one flash fires per delay. level/25 is integer division, so the gap
			// stays 2 seconds until level 25.
			if(idx == 0)
				Invoke("ShowmeTarget",1);
			else
				Invoke("ShowmeTarget",2-(level/25));
		}
		else
		{
			idx = 0;
			state = 2;
		}
	}
	
	void ResetPulsas()
	{
		// Ponemos todos los targets del mismo color
		for(int i=0; i<10; i++)
		{
			// Expects all ten Pulsa objects to exist in the scene.
			GameObject g = GameObject.Find("Pulsa" + (i+1));
			Sequence rotateTween = DOTween.Sequence();
			rotateTween.Append(g.transform.DORotate(new Vector3(0.0f,0.0f,0.0f), 1)).SetEase(Ease.InElastic);
		}
	}
	
	void ShowmeTarget () {
		
		CancelInvoke("ShowmeTarget");
		
		// Avisamos cual es el siguiente target a controlar parpadeando en color rojo
		Material material = GameObject.Find(pulsas[idx]).GetComponent<Renderer>().material;
		Sequence twColor = DOTween.Sequence();
		// level/50 is integer division, so the red alpha and the fade-back time stay 1 until level
		// 50.
		twColor.Append(material.DOColor(new Color(1,0,0,1-(level/50)),1)).Append(material.DOColor(new Color(1,1,1,1),1-(level/50)));
		idx ++;
	}
	
	void ControlPulsas()
	{
		if(!inactive) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit))
			{
				// Controlamos el movimiento del mouse sobre el objeto pulsador
				if(Input.GetMouseButtonDown(0) && hit.transform.tag == "Pulsador")
				{
					// A wrong button is simply ignored; it does not restart the round.
					if(hit.transform.name == pulsas[avanzo]) {
					
						avanzo ++;
						if(avanzo >= total_active) {
							avanzo = 0;
							inactive = true;
							Invoke("FinishRound",1);
						}
					
						Sequence rotateTween = DOTween.Sequence();
						rotateTween.Append(hit.transform.DORotate(new Vector3(0.0f,180.0f,0.0f), 1)).SetEase(Ease.InElastic);
						
						Debug.Log("Voy avanzando: " + avanzo);				
					}
				}
			}
		}
	}
	
	void FinishRound()
	{
		CancelInvoke("FinishRound");
		inactive = false;
		state = 0;
		level ++;
		Debug.Log ("LEVEL: " + level);
	}

}
