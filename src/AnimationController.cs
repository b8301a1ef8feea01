/*
 * Drives the selected character's Animator from game events: feeding, caressing, sleeping and
 * waking, yawning, blinking and training, each followed by an idle sound once its clip ends. The
 * Animator bool IsIdling backs the OnAction property. Commands return while an action runs, then
 * start one, and Update ends it through CheckToIdle or CheckToSleepingIdle when the state machine
 * reaches a resting state. Startup and character switches both go through ScriptOrderFix, which
 * waits before taking CharactersController.AnimatorSelected and choosing the start state. Flags on
 * Character.Selected and User are read and written here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AnimationController : MonoBehaviour
{
    #region Hashes
    /// <summary>
    /// State-name hashes are computed once. They are compared with the layer-0 shortNameHash to
    /// recognise the idle, sleepy idle and sleeping states.
    /// </summary>
    private readonly int _sleepingHash = Animator.StringToHash("Sleeping");
    private readonly int _idleStandardHash = Animator.StringToHash("Idle");
    private readonly int _idleSleepyHash = Animator.StringToHash("Sleepy");
    #endregion

    [SerializeField]
    private Animator _anim;

    /// <summary>
    /// Recoloured every frame in Update: green while _sleeping is set, red otherwise.
    /// </summary>
    public Image SleepingImg;

    bool _randomBlinkCalculating;
    private AnimatorStateInfo _animatorStateInfo;
    private AnimatorStateInfo _tempStateInfo;
    /// <summary>
    /// _doingTransition and _tempStateInfo let Update wait until the Animator leaves the state it
    /// was in when an action began. Without them, an idle state still current at that moment would
    /// end the action at once.
    /// </summary>
    bool _doingTransition;
    bool _tempStateInfoGet;
    bool _sleeping, _yawing, _randYawn;
    /// <summary>
    /// When _exerciceFinished is true, the next Waiting-tagged state does not count as a rep.
    /// DoExercice clears it after 0.4 s.
    /// </summary>
    bool _exerciceWaiting;
    bool _exerciceFinished;
    bool _started;
    bool _headCaress;
    /// <summary>
    /// Marks that the next Waiting state comes from re-entering the training zone, so it is not
    /// counted as an exercise.
    /// </summary>
    bool _zoneChanged;

    // Tutorial
    bool _tutorialCaressDone, _tutorialEatDone, _tutorialEatCheck;

    #region Unity Callbacks

    private void Start()
    {
        AnimStart();
    }

    void AnimStart()
    {
        StartCoroutine(ScriptOrderFix());
    }

    /// <summary>
    /// Lets 0.1 s, a fixed step and an end of frame pass before reading AnimatorSelected.
    /// CharacterChangedFix runs it again after every character switch.
    /// </summary>
    IEnumerator ScriptOrderFix()
    {
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForFixedUpdate();
        yield return new WaitForEndOfFrame();

        _anim = CharactersController.AnimatorSelected;

        // Resumes the stored exercise animation when a training was in progress.
        if (Character.Selected.DoingTrain)
            _anim.SetBool(Character.Selected.TrainSelectedName, true);

        _started = true;

        UpdateLevel();

        // Start-state priority: training in the train zone, then sleeping, then sleepy idle,
        // otherwise just the standard idle sound. StartInTrain tells Update that the first Waiting
        // state is not a rep.
        if (Character.Selected.DoingTrain && Character.Selected.CurrentZoneEnum == Character.Zone.TrainZone)
        {
            _anim.SetBool("StartInTrain", true);
            GoToTrain();
        }
        else if (Character.Selected.IsSleeping)
            Sleeping();
        else if (Character.Selected.IsSleepy)
            ToSleepyIdle();
        else if (!Character.Selected.IsSleepy)
            EventManager.OnSound(SoundController.Idle.Idle);

        yield return new WaitForFixedUpdate();

        // StartAnim clears StartInTrain after 1 s, so the flag only covers the opening.
        StartCoroutine(StartAnim());
    }

    private void Update()
    {
        SleepingImg.color = _sleeping ? Color.green : Color.red;

        // The Y key logs and raises the refresh-item event.
        if(Input.GetKeyDown(KeyCode.Y)) {
            Debug.LogError("Refresh");
            EventManager.OnRefreshItem();
        }

        // Nothing below runs until ScriptOrderFix has taken an Animator.
        if (!_started)
            return;

        _animatorStateInfo = _anim.GetCurrentAnimatorStateInfo(0);

        if (OnAction)
        {
            // On the first frame after OnAction is set true, the current state is recorded and the
            // method returns. Later frames return while the state is unchanged. Once it changes,
            // the resting check runs, and CheckToIdle re-arms this wait if the new state is not a
            // resting one.
            if (_doingTransition)
            {
                if (!_tempStateInfoGet)
                {
                    _tempStateInfo = _anim.GetCurrentAnimatorStateInfo(0);
                    _tempStateInfoGet = true;
                }

                if (_animatorStateInfo.shortNameHash == _tempStateInfo.shortNameHash)
                    return;

                // Make False
                _doingTransition = false;
                _tempStateInfoGet = false;
            }


            // While going to sleep, the action ends on reaching the Sleeping state instead of an
            // idle.
            if (_anim.GetBool("IsGoingToSleep"))
                CheckToSleepingIdle();
            else
                CheckToIdle();
        }
        else
        {
            //TrainExercices
            if (!_exerciceFinished)
            {
                _exerciceWaiting = _animatorStateInfo.IsTag("Waiting");

                // A Waiting state reached after a rep counts one exercise, unless it follows
                // starting in train or a zone change. In those cases that flag is cleared instead.
                // Either way the finish event fires once, and _exerciceFinished blocks further
                // counting until DoExercice reopens it.
                if (_exerciceWaiting)
                {
                    if (!_anim.GetBool("StartInTrain") && !_zoneChanged)
                        Character.Selected.ExercisesDone++;
                    else if(_anim.GetBool("StartInTrain"))
                        _anim.SetBool("StartInTrain", false);
                    else if(_zoneChanged)
                        _zoneChanged = false;

                    EventManager.OnFinishTrainExercise();
                    _exerciceFinished = true;
                }
            }

            // Clears a leftover zone-change mark whenever a Waiting state is reached, even when
            // the rep was already handled.
            if (_animatorStateInfo.IsTag("Waiting"))
            {
                if (_zoneChanged)
                    _zoneChanged = false;
            }

        // Yawning
        if (_animatorStateInfo.shortNameHash == _idleSleepyHash && !_yawing && !_randYawn)
            {
                // Rolls for a yawn only in sleepy idle, and not within 10 s of a yawn nor within 6
                // s of the last roll.
                RandomYawn();
            }
        }        
        
        // Only blink in idle
        if (_anim.GetBool("IsStandardIdling"))
        {
            // Blink rolls run only while IsStandardIdling is set. Otherwise any pending roll is
            // stopped.
            CalculateRandomBlink();
        }
        else
        {
            StopCalculateRandomBlink();
        }
    }

    #region Action
    /// <summary>
    /// True whenever the Animator bool IsIdling is false. Setting it true arms the transition wait
    /// in Update. The setter also copies the value into User.OnAction.
    /// </summary>
    bool OnAction
    {
        get
        {
            return !_anim.GetBool("IsIdling");
        }
        set
        {
            if (value)
                _doingTransition = true;

            User.OnAction = value;
            _anim.SetBool("IsIdling", !value);
        }
    }

    void CheckToIdle()
    {
        // Idle, sleepy idle or sleeping all count as back at rest.
        if (_animatorStateInfo.shortNameHash == _idleStandardHash || _animatorStateInfo.shortNameHash == _idleSleepyHash || _animatorStateInfo.shortNameHash == _sleepingHash)
        {
            _headCaress = false;
            OnAction = false;
            User.OnAction = false;
            EventManager.OnAction(false);

            // Tutorial screens advance only while the tutorial is not done, each at most once per
            // component instance: after three caresses, and after an eat action reaches rest.
            if (User.TutorialDone)
                return;

            if (User.TutorialCaress >= 3 && !_tutorialCaressDone)
            {
                EventManager.OnTutorialChangeScreen();
                _tutorialCaressDone = true;
            }

            if (!_tutorialEatDone && _tutorialEatCheck)
            {
                EventManager.OnTutorialChangeScreen();
                _tutorialEatDone = true;
            }
        }
        else
        {
            // Not at rest yet. Setting OnAction again re-arms the transition wait, so the check
            // repeats after the next state change.
            OnAction = true;
            EventManager.OnAction(true);
        }
    }
    #endregion

    public IEnumerator StartAnim()
    {
        _anim.SetBool("StartAnim", true);
        yield return new WaitForSeconds(1);
        _anim.SetBool("StartInTrain", false);
    }

    private void CharacterChanged()
    {
        // The Animator is taken now and again after a fixed step, then the whole start sequence
        // reruns for the new character.
        _anim = CharactersController.AnimatorSelected;

        StartCoroutine(CharacterChangedFix());
    }

    IEnumerator CharacterChangedFix()
    {
        yield return new WaitForFixedUpdate();
        _anim = CharactersController.AnimatorSelected;

        AnimStart();
    }

    public void LevelUp()
    {
        // Level stops at 2 here and at 0 in LevelDown; at a limit nothing changes and UpdateLevel
        // is not called.
        if (Character.Selected.Level == 2)
            return;

        Character.Selected.Level++;
        UpdateLevel();
    }

    public void LevelDown()
    {
        if (Character.Selected.Level == 0)
            return;

        Character.Selected.Level--;
        UpdateLevel();
    }

    void UpdateLevel()
    {
        // Serves both level directions, startup and the LevelUp event. It writes the level, fires
        // the LevelUp trigger, then replaces any playing sound with the idle sound matching the
        // idle bools.
        _anim.SetInteger("Level", Character.Selected.Level);
        _anim.SetTrigger("LevelUp");

        EventManager.OnStopSound();
        DirectIdlesound();
    }
    #endregion

    #region Commands
    public void RejectFood()
    {
        // Every command keeps the same guard: it does nothing while an action runs or while
        // asleep. Otherwise it starts an action, fires the trigger, and schedules the idle sound
        // after the clip.
        if (OnAction)
            return;

        // Fix sleeping
        if (_sleeping) { return; }

        OnAction = true;
        _anim.SetTrigger("RejectFood");
        EventManager.OnSound(SoundController.Eat.RejectFood);
        IdleSoundAfter();
    }

    public void Eat()
    {
        if (OnAction)
            return;

        // Fix sleeping
        if (_sleeping) { return; }

        OnAction = true;
        _anim.SetTrigger("Eat");
        EventManager.OnSound(SoundController.Eat.Eat);
        IdleSoundAfter();
        // Lets CheckToIdle advance the eat tutorial screen once this action reaches rest.
        _tutorialEatCheck = true;

        // IdleSound clears this once the eat clip's length has elapsed.
        Character.Selected.IsEating = true;
    }

    public void AskFood()
    {
        if (OnAction)
            return;
        // Fix sleeping
        if (_sleeping)
            return;

        OnAction = true;
        _anim.SetTrigger("AskFood");
        EventManager.OnSound(SoundController.Eat.AskForFood);
        IdleSoundAfter();
    }

    void Yawn()
    {
        // Yawns only from the sleepy idle state. The Yawing coroutine blocks new rolls for 10 s.
        if (_animatorStateInfo.shortNameHash == _idleSleepyHash)
        {
            _anim.SetTrigger("Yawn");
            StartCoroutine(Yawing());
            EventManager.OnSound(SoundController.Idle.Yawn);
            IdleSoundAfter();
        }
    }

    void RandomYawn()
    {
        // Integer range 0–9, so 7, 8 and 9 yawn: a 3-in-10 chance. The roll is blocked for 6 s
        // whether or not it yawned.
        int rand = Random.Range(0, 10);
        if (rand > 6)
            Yawn();

        _randYawn = true;
        StartCoroutine(ResetRandomYawn());
    }

    IEnumerator ResetRandomYawn()
    {
        yield return new WaitForSeconds(6);
        _randYawn = false;
    }

    IEnumerator Yawing()
    {
        _yawing = true;
        yield return new WaitForSeconds(10);
        _yawing = false;
    }

    // Transitions
    void CheckToSleepingIdle()
    {
        // Ends the go-to-sleep action on reaching the Sleeping state. This is where _sleeping
        // becomes true after GoToSleep.
        if (_animatorStateInfo.shortNameHash == _sleepingHash)
        {
            OnAction = false;
            _sleeping = true;
            _anim.SetBool("IsGoingToSleep", false);

            Character.Selected.IsGoingToSleep = false;
        }
    }
    #endregion

    #region Sleep
    /// <summary>
    /// NormalWakeUp refuses during an action and plays WakeUp as a new action. InstantWakeUp only
    /// works when asleep and does not mark an action.
    /// </summary>
    public void NormalWakeUp()
    {
        if (OnAction)
            return;

        OnAction = true;
        WakeUp();
        _anim.SetTrigger("WakeUp");
    }

    public void InstantWakeUp()
    {
        if (!_sleeping)
            return;

        WakeUp();
        _anim.SetTrigger("InstantWakeUp");
    }

    void WakeUp()
    {
        Character.Selected.IsWakingUp = true;
        // Picks the idle to return to from the character's IsSleepy flag.
        _anim.SetBool((Character.Selected.IsSleepy ? "IsSleepyIdling" : "IsStandardIdling"), true);
        _anim.SetBool("IsGoingToSleep", false);
        Character.Selected.IsGoingToSleep = false;
        _anim.SetBool("IsSleepIdling", false);
        _sleeping = false;
        EventManager.OnSound(SoundController.Sleep.WakeUp);
        IdleSoundAfter();
    }

    /// <summary>
    /// The delay is the length of the clip just started. When it ends, the eating and waking flags
    /// are cleared. If an action is still running, it retries every 0.5 s. It does nothing while
    /// asleep, and plays the idle sound only if the same character is still selected.
    /// </summary>
    IEnumerator IdleSound(float delay, string character)
    {
        yield return new WaitForSeconds(delay);

        Character.Selected.IsEating = false;
        Character.Selected.IsWakingUp = false;

        if (OnAction)
        {
            StartCoroutine(IdleSound(0.5f, character));
            yield break;
        }
        if (_sleeping) { yield break; }

        if (Character.Selected.Name == character)
        {
            if (_anim.GetBool("IsSleepyIdling"))
                EventManager.OnSound(SoundController.Idle.IdleSleepy);
            else if (_anim.GetBool("IsStandardIdling"))
                EventManager.OnSound(SoundController.Idle.Idle);
        }
    }

    public void GoToSleep()
    {
        if (OnAction)
            return;

        // If is already sleeping, returns
        if (_sleeping) { return; }

        OnAction = true;
        Sleeping();

        // Suppresses yawn rolls for 6 s while falling asleep.
        _randYawn = true;
        StartCoroutine(ResetRandomYawn());

        _anim.SetBool("IsGoingToSleep", true);
        Character.Selected.IsGoingToSleep = true;
        _anim.SetTrigger("GoToSleep");
        EventManager.OnSound(SoundController.Sleep.GoToSleep);
        // After the go-to-sleep clip, the sleep sound plays again if the character is still sleep
        // idling and unchanged.
        StartCoroutine(SleepIdleSound(SoundController.GetClipLenght(), Character.Selected.Name));
    }

    /// <summary>
    /// Switches to the sleep idle bool and sound. It writes User.OnAction directly, leaving
    /// IsIdling untouched. Used by GoToSleep and at startup.
    /// </summary>
    public void Sleeping()
    {
        User.OnAction = false;
        _anim.SetBool("IsStandardIdling", false);
        _anim.SetBool("IsSleepIdling", true);
        EventManager.OnSound(SoundController.Sleep.Sleep);
    }

    IEnumerator SleepIdleSound(float delay, string character)
    {
        yield return new WaitForSeconds(delay);

        if (_anim.GetBool("IsSleepIdling") && Character.Selected.Name == character)
            EventManager.OnSound(SoundController.Sleep.Sleep);
    }
    #endregion

    // quick fix
    public void ToStandardIdle()
    {
        // Falls back to the currently selected Animator when none has been taken yet.
        if (_anim == null)
        {
            Debug.Log("<size=26><color=red>Anim was null!</color></size>");
            _anim = CharactersController.AnimatorSelected;
        }

        _anim.SetBool("IsSleepyIdling", false);
        _anim.SetBool("IsStandardIdling", true);
        EventManager.OnSound(SoundController.Idle.Idle);
    }

    /// <summary>
    /// Sound only; plays nothing when neither idle bool is set.
    /// </summary>
    void DirectIdlesound()
    {
        if (_anim.GetBool("IsSleepyIdling"))
            EventManager.OnSound(SoundController.Idle.IdleSleepy);
        else if (_anim.GetBool("IsStandardIdling"))
            EventManager.OnSound(SoundController.Idle.Idle);
    }

    public void ToSleepyIdle()
    {
        if (_anim == null)
        {
            Debug.Log("<size=26><color=red>Anim was null!</color></size>");
            _anim = CharactersController.AnimatorSelected;
        }

        _anim.SetBool("IsSleepyIdling", true);
        _anim.SetBool("IsStandardIdling", false);
        EventManager.OnSound(SoundController.Idle.IdleSleepy);
    }

    #region Blink
    public void CalculateRandomBlink()
    {
        // A roll starts only in the Idle state with no blink pending, and outside Idle the
        // RandomBlink bool is cleared. The coroutine is started by name so
        // StopCalculateRandomBlink can stop it by name.
        if (!_randomBlinkCalculating)
        {
            if (_anim.GetCurrentAnimatorStateInfo(0).shortNameHash == _idleStandardHash)
            {
                if (!_anim.GetBool("RandomBlink"))
                    StartCoroutine("RandomBlinkDice");
            }
            else
            {
                _anim.SetBool("RandomBlink", false);
            }
        }
    }

    public void StopCalculateRandomBlink()
    {
        if (_randomBlinkCalculating)
        {
            _randomBlinkCalculating = false;
            StopCoroutine("RandomBlinkDice");
        }
    }

    /// <summary>
    /// Waits 3 s, then sets RandomBlink with a 50% chance. The flag prevents overlapping rolls.
    /// </summary>
    public IEnumerator RandomBlinkDice()
    {
        _randomBlinkCalculating = true;
        yield return new WaitForSeconds(3.0f);
        float rnd = Random.Range(0, 1.0f);
        if (rnd > 0.5f)
        {
            _anim.SetBool("RandomBlink", true);
        }
        _randomBlinkCalculating = false;
    }
    #endregion

    #region Caress
    /// <summary>
    /// The first call needs the usual guards and fires Caress. Calls made while _headCaress is set
    /// skip both and only restart the 0.3 s routine, so repeated calls keep CaressHead true until
    /// they stop for 0.3 s.
    /// </summary>
    public void CaressHead()
    {
        if (!_headCaress)
        {
            if (OnAction)
                return;

            // Fix sleeping
            if (_sleeping) { return; }
            _anim.SetTrigger("Caress");

            EventManager.OnSound(SoundController.Caress.Head);
        }

        StopCoroutine("CaressHeadRoutine");

        OnAction = true;
        _headCaress = true;

        _anim.SetBool("CaressHead", true);
        StartCoroutine("CaressHeadRoutine");
    }

    IEnumerator CaressHeadRoutine()
    {
        yield return new WaitForSeconds(0.3f);
        _headCaress = false;
        _anim.SetBool("CaressHead", false);
        // The idle sound and tutorial count happen once per caress, when the routine finishes.
        IdleSoundAfter();
        TutorialCaress();
    }

    public void CaressFaceLeft()
    {
        if (OnAction)
            return;

        // Fix sleeping
        if (_sleeping) { return; }

        OnAction = true;
        StartCoroutine(CaressManager("CaressFaceLeft"));
        EventManager.OnSound(SoundController.Caress.FaceLeft);
        EventManager.OnSound(SoundController.UI.Slap);
        // Face-left waits an extra 0.5 s past the clip before the idle sound.
        IdleSoundAfter(0.5f);
        TutorialCaress();
    }

    public void CaressFaceRight()
    {
        if (OnAction)
            return;

        // Fix sleeping
        if (_sleeping) { return; }

        OnAction = true;
        StartCoroutine(CaressManager("CaressFaceRight"));
        EventManager.OnSound(SoundController.Caress.FaceRight);
        EventManager.OnSound(SoundController.UI.Slap);
        IdleSoundAfter();
        TutorialCaress();
    }

    public void CaressBelly()
    {
        if (OnAction)
            return;

        // Fix sleeping
        if (_sleeping) { return; }

        OnAction = true;
        StartCoroutine(CaressManager("CaressBelly"));
        EventManager.OnSound(SoundController.Caress.Belly);
        IdleSoundAfter();
        TutorialCaress();
    }

    public void CaressFoot()
    {
        if (OnAction)
            return;

        // Fix sleeping
        if (_sleeping) { return; }

        OnAction = true;
        StartCoroutine(CaressManager("CaressFoot"));
        EventManager.OnSound(SoundController.Caress.Foot);
        IdleSoundAfter();
        TutorialCaress();
    }

    static void TutorialCaress()
    {
        // Counts caresses unless the tutorial is done and the count already exceeds 3.
        if (User.TutorialDone && User.TutorialCaress > 3)
            return;

        User.TutorialCaress++;
    }

    void IdleSoundAfter()
    {
        // The clip length is read right after the action's sound started. The character name is
        // captured so IdleSound can check it later.
        StartCoroutine(IdleSound(SoundController.GetClipLenght(), Character.Selected.Name));
    }

    void IdleSoundAfter(float extraDelay)
    {
        StartCoroutine(IdleSound(SoundController.GetClipLenght() + extraDelay, Character.Selected.Name));
    }

    /// <summary>
    /// Holds the body-part bool for 0.5 s alongside the Caress trigger. It is skipped if the
    /// character model says it is sleeping.
    /// </summary>
    IEnumerator CaressManager(string animTarget)
    {
        if (Character.Selected.IsSleeping)
            yield break;

        _anim.SetBool(animTarget, true);
        _anim.SetTrigger("Caress");
        yield return new WaitForSeconds(0.5f);
        _anim.SetBool(animTarget, false);
    }
    #endregion

    #region Training

    public void DoTrainAbs()
    {
        DoTrain("TrainAbs", SoundController.Training.Abdominals);
    }

    public void DoTrainTreeAbs()
    {
        DoTrain("TrainTreeAbs", SoundController.Training.AbdominalsTree);
    }

    public void DoTrainTreeArms()
    {
        DoTrain("TrainTreeArms", SoundController.Training.ArmsTree);
    }

    public void DoTrainBurpees()
    {
        DoTrain("TrainBurpees", SoundController.Training.Burpees);
    }

    public void DoTrainSquats()
    {
        DoTrain("TrainSquats", SoundController.Training.Arms);
    }
    public void DoTrainPushUps1h()
    {
        DoTrain("TrainPushUps1H", SoundController.Training.Pushups);
    }

    public void DoTrainPushUps2h()
    {
        DoTrain("TrainPushUps2H", SoundController.Training.Pushups);
    }

    public void DoTrainBreakDance()
    {
        DoTrain("TrainBreakDance", SoundController.Training.BreakDance);
    }


    /// <summary>
    /// With training already active, a Training or Waiting state plays the sound and does one rep,
    /// and any other state re-enters training. The requested animation name is used only when no
    /// training is active.
    /// </summary>
    private void DoTrain(string trainAnimName, SoundController.Training t)
    {
        if (Character.Selected.DoingTrain)
        {
            AnimatorStateInfo info = _anim.GetCurrentAnimatorStateInfo(0);

            if (info.IsTag("Training") || info.IsTag("Waiting"))
            {
                EventManager.OnSound(t);
                DoExercice();
                return;
            }

            InTrain();
        }
        else
            StartTraining(trainAnimName);
    }

    void InTrain()
    {
        Character.Selected.InTrain = true;
        _anim.SetBool("InTrain", Character.Selected.InTrain);
        _anim.SetTrigger("GoToTrain");
        EventManager.OnStopSound();
    }

    /// <summary>
    /// Clears the stored exercise bool and reopens counting before triggering TrainFinished.
    /// </summary>
    void FinishTrain()
    {
        _anim.SetBool(Character.Selected.TrainSelectedName, false);
        _exerciceFinished = false;
        _anim.SetTrigger("TrainFinished");
        DirectIdlesound();
    }

    void StartTraining(string trainAnimName)
    {
        Character.Selected.DoingTrain = true;
        // Set so the first Waiting state after entering training is not counted as a rep.
        _exerciceFinished = true;

        _anim.SetBool(trainAnimName, true);
        Character.Selected.InTrain = true;
        _anim.SetBool("InTrain", Character.Selected.InTrain);
        _anim.SetTrigger("GoToTrain");
        // Resets the count and stores the animation name that ScriptOrderFix and FinishTrain use
        // later.
        Character.Selected.ExercisesDone = 0;

        Character.Selected.TrainSelectedName = trainAnimName;

        EventManager.OnStartTrainReal();
        EventManager.OnStopSound();
    }

    public void DoExercice()
    {
        _anim.SetTrigger("DoExercice");
        _exerciceWaiting = false;

        // Counting reopens 0.4 s after the trigger, so the Waiting state still current when it
        // fires is not counted; the next Waiting state is.
        StartCoroutine(WaitABit());
    }

    IEnumerator WaitABit()
    {
        yield return new WaitForSeconds(0.4f);
        _exerciceFinished = false;
    }

    /// <summary>
    /// Maps each training type to its command; other values do nothing.
    /// </summary>
    void DoSelectedTraining(ItemAtributes.TrainTypeEnum t)
    {
        switch (t)
        {
            case ItemAtributes.TrainTypeEnum.Abs:
                DoTrainAbs();
                break;
            case ItemAtributes.TrainTypeEnum.TreeAbs:
                DoTrainTreeAbs();
                break;
            case ItemAtributes.TrainTypeEnum.TreeArms:
                DoTrainTreeArms();
                break;
            case ItemAtributes.TrainTypeEnum.Burpees:
                DoTrainBurpees();
                break;
            case ItemAtributes.TrainTypeEnum.Squats:
                DoTrainSquats();
                break;
            case ItemAtributes.TrainTypeEnum.PushUps1H:
                DoTrainPushUps1h();
                break;
            case ItemAtributes.TrainTypeEnum.PushUps2H:
                DoTrainPushUps2h();
                break;
            case ItemAtributes.TrainTypeEnum.BreakDance:
                DoTrainBreakDance();
                break;
        }
    }

    void GoToTrain()
    {
        _anim.SetTrigger("GoToTrain");
        Character.Selected.InTrain = true;
        _anim.SetBool("InTrain", Character.Selected.InTrain);
        EventManager.OnStopSound();
    }

    void StopTrain()
    {
        Character.Selected.InTrain = false;
        _anim.SetBool("InTrain", Character.Selected.InTrain);
        EventManager.OnStopSound();
    }

    /// <summary>
    /// Acts only during training: entering the train zone resumes and marks the zone change, and
    /// any other zone stops.
    /// </summary>
    void InOutTrain(Character.Zone z)
    {
        if (!Character.Selected.DoingTrain)
            return;

        if (z == Character.Zone.TrainZone)
        {
            _zoneChanged = true;
            GoToTrain();
        }
        else
            StopTrain();
    }
    #endregion

    /// <summary>
    /// Copies the character model's sleeping flag into _sleeping on a switch.
    /// </summary>
    void CheckIsSleepingQuickFix()
    {
        _sleeping = Character.Selected.IsSleeping;
    }

    #region Subscribe Events
    void OnEnable()
    {
        // Delegates run in subscription order, so _sleeping is synced before CharacterChanged runs
        // on a switch.
        EventManager.CharacterChanged += CheckIsSleepingQuickFix;
        EventManager.LevelUp += UpdateLevel;
        EventManager.CharacterChanged += CharacterChanged;
        EventManager.ZoneChange += InOutTrain;
        EventManager.Anim.SleepyIdle += ToSleepyIdle;
        EventManager.Anim.StandardIdle += ToStandardIdle;
        EventManager.Anim.Yawn += Yawn;
        EventManager.Anim.Eat += Eat;
        EventManager.Anim.RejectFood += RejectFood;
        EventManager.Anim.AskForFood += AskFood;
        EventManager.Anim.GoToSleep += GoToSleep;
        EventManager.Anim.WakeUp += NormalWakeUp;
        EventManager.Anim.CaressHead += CaressHead;
        EventManager.Anim.CaressFaceLeft += CaressFaceLeft;
        EventManager.Anim.CaressFaceRight += CaressFaceRight;
        EventManager.Anim.CaressBelly += CaressBelly;
        EventManager.Anim.CaressFoot += CaressFoot;
        EventManager.Anim.TrainFinish += FinishTrain;
        EventManager.Anim.TrainCorrectAnimation += DoSelectedTraining;
    }

    /// <summary>
    /// Mirrors OnEnable, so a disabled controller receives no events.
    /// </summary>
    void OnDisable()
    {
        EventManager.CharacterChanged -= CheckIsSleepingQuickFix;
        EventManager.LevelUp -= UpdateLevel;
        EventManager.CharacterChanged -= CharacterChanged;
        EventManager.ZoneChange -= InOutTrain;
        EventManager.Anim.SleepyIdle -= ToSleepyIdle;
        EventManager.Anim.StandardIdle -= ToStandardIdle;
        EventManager.Anim.Yawn -= Yawn;
        EventManager.Anim.Eat -= Eat;
        EventManager.Anim.RejectFood -= RejectFood;
        EventManager.Anim.AskForFood -= AskFood;
        EventManager.Anim.GoToSleep -= GoToSleep;
        EventManager.Anim.WakeUp -= NormalWakeUp;
        EventManager.Anim.CaressHead -= CaressHead;
        EventManager.Anim.CaressFaceLeft -= CaressFaceLeft;
        EventManager.Anim.CaressFaceRight -= CaressFaceRight;
        EventManager.Anim.CaressBelly -= CaressBelly;
        EventManager.Anim.CaressFoot -= CaressFoot;
        EventManager.Anim.TrainFinish -= FinishTrain;
        EventManager.Anim.TrainCorrectAnimation -= DoSelectedTraining;
    }
    #endregion
}
