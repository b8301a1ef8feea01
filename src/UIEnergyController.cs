/*
 * Restores energy while characters sleep. Every RefreshTime seconds, and once for the seconds
 * reported through SecondsElapsed, each unlocked sleeping character below level 3 gains energy and
 * LevelSleep. Update shows a countdown to full energy for the selected character while it sleeps
 * in the sleep zone. The sleep flag is set by GoToSleep and by the animation events.
 */
using System;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;

public class UIEnergyController : MonoBehaviour
{
	[Range(0, 100)] public float EnergyGainPerRefresh;
	public Transform LightTransform;
	public TextMeshProUGUI RemainingTime;
	public TextMeshProUGUI UntilText;

	public float RefreshTime = 1;

	private Vector3 _lightOnRotation;
	private readonly Vector3 _lightOffRotation = new Vector3(16.24677f, 184.6825f, 273.537f);

	private void Start()
	{
		StartCoroutine(RefreshStates());
		// If the selected character is already asleep, the instant-sleep event is raised. The same
		// check runs on every character change.
		InstantSleepAwake();
	}

	private void Update()
	{
		if (Character.Selected.CurrentZoneEnum != Character.Zone.SleepZone)
		{
			return;
		}

		if (!Character.Selected.IsSleeping)
		{
			return;
		}

		if (Character.Selected.Energy < 100)
		{
			RemainingTime.gameObject.SetActive(true);
			// Example: Energy 40, gain 5 and RefreshTime 1 give 60 / 5 × 1 = 12 s, shown as
			// 00:00:12. The estimate uses the raw gain, while each tick actually adds 1% less.
			float sec = (100 - Character.Selected.Energy) / (EnergyGainPerRefresh) * RefreshTime;
			TimeSpan t = new TimeSpan(0, 0, 0, (int) sec);
			RemainingTime.text = t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
		}
		else
		{
			RemainingTime.gameObject.SetActive(false);
		}
	}

	public void GoToSleep(bool v)
	{
		if (v)
		{
			SetSleep();
		}
		else
		{
			SetAwake();
		}
	}

	private void SetSleep()
	{
		Character.Selected.IsSleeping = true;
	}

	private void SetAwake()
	{
		Character.Selected.IsSleeping = false;
	}

	private void InstantSleepAwake()
	{
		if (Character.Selected.IsSleeping)
		{
			EventManager.OnInstantSleep();
		}
	}

	private void CalculateStatsOverDisconectedPeriod(float secondsElapsed)
	{
		// Example: 30 s away with gain 5 and RefreshTime 1 gives 150, which becomes 148.5 after
		// the 1% reduction.
		float quant = EnergyGainPerRefresh * (secondsElapsed / RefreshTime);
		IncreaseEnergy(quant);
	}

	private IEnumerator RefreshStates()
	{
		yield return new WaitForSeconds(RefreshTime);
		IncreaseEnergy(EnergyGainPerRefresh);
		StartCoroutine(RefreshStates());
	}

	private void IncreaseEnergy(float quantity)
	{
		// The same 1% reduction as the decay in TimeController. Example: 5 becomes 4.95.
		float q = quantity - (quantity / 100);

		var list = Character.CharacterList.ToList();

		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].Value.Unlocked)
			{
				if (list[i].Value.Level < 3)
				{
					if (list[i].Value.IsSleeping)
					{
						list[i].Value.Energy += q;
						// A single gain above 100 sets LevelSleep to exactly 100. Smaller gains
						// add to it.
						if (q > 100)
							list[i].Value.LevelSleep = 100;
						else
							list[i].Value.LevelSleep += q;
					}
				}
			}
		}

		EventManager.OnTimeRefresh();
	}

	private void ZoneChange()
	{
	}

	private void OnEnable()
	{
		EventManager.SecondsElapsed += CalculateStatsOverDisconectedPeriod;
		EventManager.ZoneChanged += ZoneChange;
		EventManager.CharacterChanged += InstantSleepAwake;
		EventManager.Anim.GoToSleep += SetSleep;
		EventManager.Anim.WakeUp += SetAwake;
	}

	private void OnDisable()
	{
		EventManager.SecondsElapsed -= CalculateStatsOverDisconectedPeriod;
		EventManager.ZoneChanged -= ZoneChange;
		EventManager.CharacterChanged -= InstantSleepAwake;
		EventManager.Anim.GoToSleep -= SetSleep;
		EventManager.Anim.WakeUp -= SetAwake;
	}
}
