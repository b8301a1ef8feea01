/*
 * Runs first-launch setup in Awake unless User.FirstTime is already true: it clears saved dates,
 * turns sound on, unlocks and selects character 1 with stats at 50, grants 50 currency, then sets
 * the flag.
 */
using UnityEngine;

public class FirstTimeController : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        if (User.FirstTime) return;

        User.ExitDate = 0;
        User.EnergizerDate = 0;
        User.Sound = true;

        EventManager.OnFirstTime();
        Character.UnlockCharacter("1", true);

        Character.Select(1);
        Character.Selected.Id = 1;
        Character.Selected.Hungry = 50;
        Character.Selected.Energy = 50;
        Character.Selected.Minigames = 50;
        Character.Selected.Train = 50;
        EventManager.OnRefreshAllStates();

        EventManager.OnCurrency(50);

        User.FirstTime = true;
    }

    /// <summary>
    /// The debug reset clears the flag, so setup runs again after the scene reloads.
    /// </summary>
    void Reset()
    {
        User.FirstTime = false;
    }

    void OnEnable()
    {
        EventManager.DebugResetAll += Reset;
    }

    void OnDisable()
    {
        EventManager.DebugResetAll -= Reset;
    }
}
