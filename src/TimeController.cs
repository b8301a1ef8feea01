/*
 * Drains character needs over time. On Start, it applies the decay owed for the time since
 * User.ExitDate. A coroutine then applies Quantity every TimePerRefresh seconds and raises the
 * limit-check event. Pausing or quitting stores the current time in ExitDate, and resuming applies
 * the gap and clears it. Locked characters are reset to 50 on every Start.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TimeController : MonoBehaviour
{
	public UnityEngine.UI.Image ClockImage;

	[Range(0, 100)] public float Quantity;

	public float TimePerRefresh = 5;

	private void Start()
	{
		CalculateStatsOverDisconectedPeriod();
		StartCoroutine(RefreshStates());

		for (int i = 0; i < Character.CharacterList.Count; i++)
		{
			if (Character.CharacterList.ToList()[i].Value.Unlocked == false)
			{
				Character.CharacterList.ToList()[i].Value.Hungry = 50;
				Character.CharacterList.ToList()[i].Value.Energy = 50;
				Character.CharacterList.ToList()[i].Value.Train = 50;
				Character.CharacterList.ToList()[i].Value.Minigames = 50;
			}
		}
	}

	private void CalculateStatsOverDisconectedPeriod()
	{
		if (User.ExitDate != 0)
		{
			// ExitDate holds DateTime.ToBinary, and 0 means no pending gap. Example: 60 s away
			// with Quantity 2 and TimePerRefresh 5 gives quant = 2 × 12 = 24.
			System.TimeSpan elapsed = System.DateTime.Now - System.DateTime.FromBinary(User.ExitDate);
			float sec = (float) elapsed.TotalSeconds;
			EventManager.OnSecondsElapsed(sec);
			// Cleared before decaying, so the same gap cannot be applied twice.
			User.ExitDate = 0;
			float quant = Quantity * (sec / TimePerRefresh);
			DecreaseStats(quant);
		}
	}

	private IEnumerator RefreshStates()
	{
		yield return new WaitForSeconds(TimePerRefresh);
		DecreaseStats(Quantity);
		EventManager.OnCheckLimits();
		// Each run starts the next one, forming an endless chain at TimePerRefresh intervals.
		StartCoroutine(RefreshStates());
	}

	private void DecreaseStats(float quantity)
	{
		// Before the tutorial is done nothing decays, including the time-away amount, whose
		// ExitDate has already been cleared.
		if (!User.TutorialDone)
		{
			return;
		}

		// Removes 1% of the amount. Example: 24 becomes 23.76.
		float q = quantity - (quantity / 100f);

		for (int i = 0; i < Character.CharacterList.Count; i++)
		{
			if (Character.CharacterList.ToList()[i].Value.Unlocked)
			{
				// Characters at level 3 or above do not decay, and a sleeping character keeps its
				// Energy.
				if (Character.CharacterList.ToList()[i].Value.Level < 3)
				{
					Character.CharacterList.ToList()[i].Value.Hungry -= q;
					Character.CharacterList.ToList()[i].Value.Minigames -= q;
					Character.CharacterList.ToList()[i].Value.Train -= q;

					if (Character.CharacterList.ToList()[i].Value.IsSleeping == false)
					{
						Character.CharacterList.ToList()[i].Value.Energy -= q;
					}
				}
			}
		}

		EventManager.OnTimeRefresh();
	}

	public void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			User.ExitDate = System.DateTime.Now.ToBinary();
		}
		else
		{
			CalculateStatsOverDisconectedPeriod();
		}
	}

	public void OnApplicationQuit()
	{
		Debug.Log("TIME: Get Exit Date");
		User.ExitDate = System.DateTime.Now.ToBinary();
	}

	private void OnEnable()
	{
		EventManager.ExitMainScene += OnApplicationQuit;
	}

	private void OnDisable()
	{
		EventManager.ExitMainScene -= OnApplicationQuit;
	}
}
