/*
 * Keeps the saved state of four characters and tracks which one is selected. Each CharData
 * property reads and writes PlayerPrefs, or PlayerPrefsX for bools, under a key made of the
 * lowercased name plus the property name. Nothing is cached in memory, so any two instances with
 * the same name share one saved record. The static members map digit ids and names to the four
 * instances, change the selection, and read unlock flags and levels straight from their keys. Stat
 * setters clamp to 0–100 and Level to 1–3, and the Can… methods compare the stats against fixed
 * limits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public static class Character
{
	public enum Zone
	{
		EatZone,EnergizerZone,SleepZone,TrainZone,MinigameZone
	}

	public enum BuilderId
	{
		ER1 = 1,ER2,ER3,ER4
	}

	public class CharData
	{
		public string Name;
		public int Id;

		public CharData(string name, int id)
		{
			// The name is lowercased so that every key and every CharacterList key is lowercase;
			// "Hoggy" gives keys such as "hoggyLevel".
			Name = name.ToLower();
			Id = id;
		}

		public string CurrentZone
		{
			set { PlayerPrefs.SetString(Name + "CurrentZone", value); }
			get { return PlayerPrefs.GetString(Name + "CurrentZone");  }
		}

		public string TraducedName
		{
			// Display text comes from the lowercased name; CharacterList lookups never use this
			// value.
			get { return LanguageManager.GetText(Name); }
		}

		public Zone CurrentZoneEnum
		{
			get
			{
				// A stored string that matches no zone, or a key that was never saved, falls back
				// to EatZone.
				if (CurrentZone == Zone.EatZone.ToString())
					return Zone.EatZone;
				else if (CurrentZone == Zone.TrainZone.ToString())
					return Zone.TrainZone;
				else if (CurrentZone == Zone.SleepZone.ToString())
					return Zone.SleepZone;
				else if (CurrentZone == Zone.EnergizerZone.ToString())
					return Zone.EnergizerZone;
				else if (CurrentZone == Zone.MinigameZone.ToString())
					return Zone.MinigameZone;
				else
					return Zone.EatZone;
			}
		}

		public int CurrentZoneID
		{
			get
			{
				// The numbers follow the declaration order of Zone, so this equals
				// (int)CurrentZoneEnum, and an unknown value gives 0.
				if (PlayerPrefs.GetString(Name + "CurrentZone") == Zone.EatZone.ToString())
					return 0;
				if (PlayerPrefs.GetString(Name + "CurrentZone") == Zone.EnergizerZone.ToString())
					return 1;
				if (PlayerPrefs.GetString(Name + "CurrentZone") == Zone.SleepZone.ToString())
					return 2;
				if (PlayerPrefs.GetString(Name + "CurrentZone") == Zone.TrainZone.ToString())
					return 3;
				if (PlayerPrefs.GetString(Name + "CurrentZone") == Zone.MinigameZone.ToString())
					return 4;
				else
					return 0;
			}
		}

		public bool Unlocked
		{
			set { PlayerPrefsX.SetBool(Name + "Unlocked", value); }
			get { return PlayerPrefsX.GetBool(Name + "Unlocked"); }
		}

		public bool IsGoingToSleep
		{
			set { PlayerPrefsX.SetBool(Name + "IsGoingToSleep", value); }
			get { return PlayerPrefsX.GetBool(Name + "IsGoingToSleep"); }
		}

		public bool IsEating
		{
			set { PlayerPrefsX.SetBool(Name + "IsEating", value); }
			get { return PlayerPrefsX.GetBool(Name + "IsEating"); }
		}

		public bool IsWakingUp
		{
			set { PlayerPrefsX.SetBool(Name + "IsWakingUp", value); }
			get { return PlayerPrefsX.GetBool(Name + "IsWakingUp"); }
		}

		public bool IsSleeping
		{
			set { PlayerPrefsX.SetBool(Name + "IsSleeping", value); }
			get { return PlayerPrefsX.GetBool(Name + "IsSleeping");}
		}

		public int ConsumiblesConsumed
		{
			set { PlayerPrefs.SetInt(Name + "ConsumiblesConsumed", value); }
			get { return PlayerPrefs.GetInt(Name + "ConsumiblesConsumed"); }
		}

		public int EnergizantsConsumed
		{
			set { PlayerPrefs.SetInt(Name + "EnergizantsConsumed", value); }
			get { return PlayerPrefs.GetInt(Name + "EnergizantsConsumed"); }
		}

		public int TrainingsConsumed
		{
			set { PlayerPrefs.SetInt(Name + "TrainingsConsumed", value); }
			get { return PlayerPrefs.GetInt(Name + "TrainingsConsumed"); }
		}

		public float Hungry
		{
			set
			{
				// Stores the raw value, then reads it back; if it is out of range, assigning the
				// bound recurses once. Example: 130 is stored, read back as 130, then rewritten as
				// 100, which passes the check.
				PlayerPrefs.SetFloat(Name + "Hungry", value);
				if (Hungry > 100)
					Hungry = 100;
				else if (Hungry < 0)
					Hungry = 0;
			}
			get
			{
				// From level 3 the four stats always read as 100, whatever is stored. So CanEat
				// returns false (100 > 95) and both training checks pass.
				if(Level >= 3)
				{
					return 100;
				}
				return PlayerPrefs.GetFloat(Name + "Hungry");
			}
		}
		public float Energy
		{
			set
			{
				PlayerPrefs.SetFloat(Name + "Energy", value);
				if (Energy > 100)
					Energy = 100;
				else if (Energy < 0)
					Energy = 0;
			}
			get
			{
				if(Level >= 3)
				{
					return 100;
				}
				return PlayerPrefs.GetFloat(Name + "Energy");
			}
		}
		public float Train
		{
			set
			{
				PlayerPrefs.SetFloat(Name + "Train", value);
				if (Train > 100)
					Train = 100;
				else if (Train < 0)
					Train = 0;
			}
			get
			{
				if(Level >= 3)
				{
					return 100;
				}
				return PlayerPrefs.GetFloat(Name + "Train");
			}
		}
		public float Minigames
		{
			set
			{
				PlayerPrefs.SetFloat(Name + "Minigames", value);
				if (Minigames > 100)
					Minigames = 100;
				else if (Minigames < 0)
					Minigames = 0;
			}
			get
			{
				if(Level >= 3)
				{
					return 100;
				}
				return PlayerPrefs.GetFloat(Name + "Minigames");
			}
		}

		public void AllStats(int val)
		{
			// Each += reads through the getter and writes through the clamping setter, so
			// AllStats(-60) with Hungry at 50 stores 0.
			Hungry += val;
			Energy += val;
			Train += val;
			Minigames += val;
		}

		public void ResetAllStats()
		{
			Hungry = 50;
			Energy = 50;
			Train = 50;
			Minigames = 50;

			LevelEat = 0;
			LevelMinigame = 0;
			LevelSleep = 0;
			LevelTrain = 0;
			IsSleeping = false;
			IsSleepy = false;
			DoingTrain = false;
			InTrain = false;
			Level = 1;
			CurrentZone = Zone.EatZone.ToString();
			// After a reset only the character with Id 1 is unlocked; the rest are locked again.
			Unlocked = Id == 1;

		}

		public bool IsSleepy
		{
			set
			{
				// Assigning the current value returns early, so the sleepy events fire only on a
				// real change. OnSleepyChange is raised before the new value is saved.
				if (value == IsSleepy)
					return;

				EventManager.OnSleepyChange(value);

				PlayerPrefsX.SetBool(Name + "IsSleepy", value);

				if (value)
					EventManager.Anim.OnSleepyIdle();
				else
					EventManager.Anim.OnStandardIdle();
			}
			get
			{ return PlayerPrefsX.GetBool(Name + "IsSleepy"); }
		}

		/// <summary>
		/// Thresholds used by the Actions region; _trainLimit serves for both the Hungry check and
		/// the Energy check.
		/// </summary>
		private int _hungryLimit = 95, _minigamesLimit = 10, _trainLimit = 10, _sleepLimit = 100, _sleepyLimit = 10;

		#region Actions

		public bool CheckIsSleepy()
		{
			// Assigns through the IsSleepy setter, so crossing the Energy ≤ 10 line triggers the
			// idle-animation switch.
			IsSleepy = Energy <= _sleepyLimit;
			return IsSleepy;
		}

		public bool CanEat()
		{
			// True while Hungry is at most 95, including 95 itself.
			return !(Hungry > _hungryLimit);
		}

		public bool CanSleep()
		{
			// With Energy clamped to 0–100 and the limit at 100, any in-range stored value passes.
			return Energy <= _sleepLimit;
		}

		public bool CanTrain()
		{
			return TrainHungryEnough() && TrainEnergyEnough();
		}

		public bool TrainHungryEnough()
		{
			return Hungry >= _trainLimit;
		}

		public bool TrainEnergyEnough()
		{
			return Energy >= _trainLimit;
		}

		public bool CanMinigames()
		{
			return true;
		}

		#endregion

		public bool InTrain
		{
			set { PlayerPrefsX.SetBool(Name + "InTrain", value); }
			get { return PlayerPrefsX.GetBool(Name + "InTrain"); }
		}

		public bool LevelingUp
		{
			set { PlayerPrefsX.SetBool(Name + "LevelingUp", value); }
			get { return PlayerPrefsX.GetBool(Name + "LevelingUp"); }
		}

		public bool DoingTrain
		{
			set { PlayerPrefsX.SetBool(Name + "DoingTrain", value); }
			get { return PlayerPrefsX.GetBool(Name + "DoingTrain"); }
		}

		public int TrainID
		{
			set { PlayerPrefs.SetInt(Name + "TrainID", value); }
			get { return PlayerPrefs.GetInt(Name + "TrainID"); }
		}

		public int LevelTrain
		{
			set { PlayerPrefs.SetInt(Name + "LevelTrain", value); }
			get { return PlayerPrefs.GetInt(Name + "LevelTrain"); }
		}

		public string TrainSelectedName
		{
			set { PlayerPrefs.SetString(Name + "TrainSelectedName", value); }
			get { return PlayerPrefs.GetString(Name + "TrainSelectedName"); }
		}

		public int ExercisesDone
		{
			set { PlayerPrefs.SetInt(Name + "ExercisesDone", value); }
			get { return PlayerPrefs.GetInt(Name + "ExercisesDone"); }
		}

		public int LevelEat
		{
			set { PlayerPrefs.SetInt(Name + "LevelEat", value); }
			get { return PlayerPrefs.GetInt(Name + "LevelEat"); }
		}

		public int LevelMinigame
		{
			set { PlayerPrefs.SetInt(Name + "LevelMinigame", value); }
			get { return PlayerPrefs.GetInt(Name + "LevelMinigame"); }
		}

		public float LevelSleep
		{
			set { PlayerPrefs.SetFloat(Name + "LevelSleep", value); }
			get { return PlayerPrefs.GetFloat(Name + "LevelSleep"); }
		}

		public int LevelHygiene
		{
			set { PlayerPrefs.SetInt(Name + "LevelHygiene", value); }
			get { return PlayerPrefs.GetInt(Name + "LevelHygiene"); }
		}

		public int Level
		{
			set
			{
				// Same write-then-clamp pattern as the stats; setting 5 stores 5 and then 3. The
				// getter also clamps, so a key that was never saved reads as 1.
				PlayerPrefs.SetInt(Name + "Level", value);
				if (Level > 3)
					Level = 3;
				else if (Level < 1)
					Level = 1;
			}
			get
			{
				int level = PlayerPrefs.GetInt(Name + "Level");

				if (level < 1)
					level = 1;
				else if (level > 3)
					level = 3;

				return level;
			}
		}
	}

	public static CharData HOGGY = new CharData("hoggy",1);
	public static CharData BOUNCY = new CharData("bouncy",2);
	public static CharData KOYA = new CharData("koya",3);
	public static CharData ZOOMIE = new CharData("zoomie",4);

	/// <summary>
	/// Default selection until Select or the controller's Awake replaces it.
	/// </summary>
	public static CharData Selected = HOGGY;

	/// <summary>
	/// The keys are the lowercased names, so every lookup must pass a lowercase name.
	/// </summary>
	public static Dictionary<string,CharData> CharacterList =  new Dictionary<string, CharData>
	{
		{HOGGY.Name,HOGGY},
		{BOUNCY.Name,BOUNCY},
		{KOYA.Name,KOYA},
		{ZOOMIE.Name,ZOOMIE},
	};

	public static void ChangeZone(Zone zone)
	{
		Selected.CurrentZone = zone.ToString();
	}

	public static void Select(string name)
	{
		// A digit id is turned into a name first and then lowercased. A name that is not in
		// CharacterList makes the dictionary indexer throw KeyNotFoundException before the
		// selection changes.
		name = NameCorrector(name);
		name = name.ToLower();
		Debug.Log("<color=white>New Character Selected: " + Selected.Name +"</color>");
		Selected = CharacterList[name];
		User.CharacterSelected = name;
	}

	public static void Select(int id)
	{
		// Only "1" to "4" map to names; any other id reaches the dictionary unchanged and throws.
		string _name = NameCorrector(id.ToString()).ToLower();
		Selected = CharacterList[_name];
		User.CharacterSelected = _name;
	}

	/// <summary>
	/// Maps only the digit strings "1" to "4". Anything else is returned exactly as given, without
	/// lowercasing.
	/// </summary>
	public static string NameCorrector(string name) {
		switch (name.ToLower()) {
		case "1":
			return HOGGY.Name;
		case "2":
			return BOUNCY.Name;
		case "3":
			return KOYA.Name;
		case "4":
			return ZOOMIE.Name;
		default:
			return name;
		}
	}

	public static bool IsThisCharacterUnlocked(string nameOrId)
	{
		// The key is built without lowercasing, so a mixed-case name reads a different key from
		// the one CharData writes.
		string _name = NameCorrector(nameOrId);
		return PlayerPrefsX.GetBool(_name + "Unlocked");
	}

	public static void UnlockCharacter(string nameOrId,bool unlock)
	{
		string _name = NameCorrector(nameOrId);
		PlayerPrefsX.SetBool(_name + "Unlocked",unlock);
	}

	public static int Level(string nameOrId)
	{
		string _name = NameCorrector(nameOrId);
		// Reads the raw saved int with no clamping, so a character that was never saved returns 0,
		// where CharData.Level would return 1.
		return PlayerPrefs.GetInt(_name + "Level");
	}

	public static void SelectCharacter(int n)
	{
		// Positive n selects the next Id and negative n the previous one, wrapping around; each
		// loop selects at most once and returns. Example: with four characters and Selected.Id 4,
		// n = 1 skips the first loop (5 < 5 is false) and selects 1; with Id 1, n = -1 selects 4.
		if (n > 0)
		{
			for (int i = Selected.Id + 1; i < CharacterList.Count + 1; i++)
			{
				Select(i);
				return;
			}
			for (int i = 1; i < Selected.Id; i++)
			{
				Select(i);
				return;
			}
		}
		else if (n < 0)
		{
			for (int i = Selected.Id - 1; i > 0; i--)
			{
				Select(i);
				return;
			}
			for (int i = CharacterList.Count; i > Selected.Id; i--)
			{
				Select(i);
				return;
			}

		}
	}

	public static int Unlockeds()
	{
		// Counts the CharacterList entries whose saved Unlocked flag is true.
		return CharacterList.Count(x => x.Value.Unlocked);
	}
}
