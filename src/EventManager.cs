/*
 * Acts as a global static event hub for the pet game. Gameplay, UI, sound and animation code raise
 * events through the On... methods, and components subscribe to the static events to react. Most
 * raisers only forward to subscribers, but several also update shared state in User and
 * Character.Selected before or after notifying, such as stats, level progress, currency and the
 * User.OnAction busy flag. Some raisers chain others: stat changes trigger OnCheckLevel and
 * OnCheckLimits, and purchases trigger OnRefreshItem. Because the events are static, subscribers
 * outlive scene objects unless they unsubscribe, as the components below do in OnDisable.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Every event and raiser here is static, so they work without a scene instance; only
/// OnActionDelayCoroutine needs an instance to run as a coroutine.
/// </summary>
public class EventManager : MonoBehaviour {

    /// <summary>
    /// Delegate types fix each event's parameter list; the Sound ones take SoundController enum
    /// values, so each sound category gets its own OnSound overload.
    /// </summary>
    public delegate void VoidDelegate();
    public delegate void FloatDelegate(float value);
    public delegate void IntDelegate(int value);
    public delegate void ShowCoinDelegate(int value, Vector2 pos);
    public delegate void StringDelegate(string value);
    public delegate void BoolDelegate(bool value);
    public delegate void MeshRendererDelegate(MeshRenderer value);
    public delegate void ZoneDelegate(Character.Zone value);
    public delegate void PopupDelegate(PopupsController.PopupTypes value);
    public delegate void TimeSpanDelegate(TimeSpan value);
    public delegate void BooleanFloatDelegate(bool v, float t);
    public delegate void SoundTrainingDelegate(SoundController.Training value);
    public delegate void SoundCaressDelegate(SoundController.Caress value);
    public delegate void SoundEatDelegate(SoundController.Eat value);
    public delegate void SoundSleepDelegate(SoundController.Sleep value);
    public delegate void SoundIdleDelegate(SoundController.Idle value);
    public delegate void SoundUIDelegate(SoundController.UI value);

    public static bool CountToLevel = true;

    /// <summary>
    /// Animation triggers. Each On... method raises its event if anyone subscribed. The
    /// training-finish, caress, feed and instant-sleep triggers first set User.OnAction true, the
    /// two idle triggers set it false, and TrainCorrectAnimation, Yawn, GoToSleep and WakeUp leave
    /// it unchanged.
    /// </summary>
    public static class Anim {

        /// TRAIN
        public delegate void TrainTypeDelegate(ItemAtributes.TrainTypeEnum value);
        public static event TrainTypeDelegate TrainCorrectAnimation;

        public static void OnTrainCorrectAnimation(ItemAtributes.TrainTypeEnum t)
        {
            // A field-like event is null while it has no subscribers, so every raiser checks
            // before invoking to avoid a NullReferenceException.
            if (TrainCorrectAnimation != null)
                TrainCorrectAnimation(t);
        }

        public static event VoidDelegate TrainExerciceFinish;
        public static void OnTrainExerciceFinish()
        {
            // Marks the user busy before notifying, so listeners that read User.OnAction already
            // see the action in progress; OnCharacterChange is refused while this flag is true.
            User.OnAction = true;
            if (TrainExerciceFinish != null)
                TrainExerciceFinish();
        }

        public static event VoidDelegate TrainFinish;
        public static void OnTrainFinish()
        {
            User.OnAction = true;
            if (TrainFinish != null)
                TrainFinish();
        }

        /// CAREESS
        public static event VoidDelegate CaressHead;
        public static void OnCaressHead()
        {
            User.OnAction = true;
            if (CaressHead != null)
                CaressHead();
        }

        public static event VoidDelegate CaressFaceLeft;
        public static void OnCaressFaceLeft()
        {
            User.OnAction = true;
            if (CaressFaceLeft != null)
                CaressFaceLeft();
        }

        public static event VoidDelegate CaressFaceRight;
        public static void OnCaressFaceRight()
        {
            User.OnAction = true;
            if (CaressFaceRight != null)
                CaressFaceRight();
        }

        public static event VoidDelegate CaressBelly;
        public static void OnCaressBelly()
        {
            User.OnAction = true;
            if (CaressBelly != null)
                CaressBelly();
        }

        public static event VoidDelegate CaressFoot;
        public static void OnCaressFoot()
        {
            User.OnAction = true;
            if (CaressFoot != null)
                CaressFoot();
        }

        /// ACTIONS
        public static event VoidDelegate SleepyIdle;
        public static void OnSleepyIdle()
        {
            // Idle clears the busy flag, which lets OnCharacterChange work again.
            User.OnAction = false;
            if (SleepyIdle != null)
                SleepyIdle();
        }

        public static event VoidDelegate StandardIdle;
        public static void OnStandardIdle()
        {
            User.OnAction = false;
            if (StandardIdle != null)
                StandardIdle();
        }

        public static event VoidDelegate Eat;
        public static void OnEat()
        {
            User.OnAction = true;
            if (Eat != null)
                Eat();
        }

        public static event VoidDelegate AskForFood;
        public static void OnAskForFood()
        {
            User.OnAction = true;
            if (AskForFood != null)
                AskForFood();
        }

        public static event VoidDelegate RejectFood;
        public static void OnRejectFood()
        {
            User.OnAction = true;
            if (RejectFood != null)
                RejectFood();
        }

        public static event VoidDelegate Yawn;
        public static void OnYawn()
        {
            if (Yawn != null)
                Yawn();
        }

        public static event VoidDelegate GoToSleep;
        public static void OnGoToSleep()
        {
            if (GoToSleep != null)
                GoToSleep();
        }

        public static event VoidDelegate WakeUp;
        public static void OnWakeUp()
        {
            if (WakeUp != null)
                WakeUp();
        }

        public static event VoidDelegate InstantSleep;
        public static void OnInstantSleep()
        {
            User.OnAction = true;
            if (InstantSleep != null)
                InstantSleep();
        }
    }

    public static event VoidDelegate RefreshItems;
    public static event BoolDelegate ItemsAvailable;
    public static event BoolDelegate EnergitzantAvailabe;
    public static event BoolDelegate TrainingAvailable;

    public static event VoidDelegate ShopOpen;
    public static void OnShopOpen()
    {
        if (ShopOpen != null)
            ShopOpen();
    }

    public static event VoidDelegate ShopClose;
    public static void OnShopClose()
    {
        if (ShopClose != null)
            ShopClose();
    }

    public static void OnItemAvailable(bool value)
    {
        if (ItemsAvailable != null)
            ItemsAvailable(value);
    }

    public static void OnEnergitzantAvailabe(bool value)
    {
        if (EnergitzantAvailabe != null)
            EnergitzantAvailabe(value);
    }

    public static void OnTrainAvailable(bool value)
    {
        if (TrainingAvailable != null)
            TrainingAvailable(value);
    }

    public static void OnRefreshItem()
    {
        if (RefreshItems != null)
            RefreshItems();
    }

    public static event VoidDelegate RefreshAllStates;
    public static event VoidDelegate CheckLimits;
    public static event VoidDelegate TimeRefresh;
    public static event VoidDelegate BuyItem;
    public static event VoidDelegate BuyTraining;
    public static event FloatDelegate Hungry;
    public static event FloatDelegate Energy;
    public static event FloatDelegate Train;
    public static event FloatDelegate Minigames;
    public static event FloatDelegate SecondsElapsed;
    public static event BoolDelegate Sleepy;
    public static event BoolDelegate CanEat;
    public static event BoolDelegate CanSleep;
    public static event BoolDelegate CanTrain;
    public static event BoolDelegate CanMinigames;


    public static void OnSleepyChange(bool v)
    {
        if (Sleepy != null) Sleepy(v);
    }

    public static void OnCanEat(bool v)
    {
        if (CanEat != null) CanEat(v);
    }

    public static void OnCanSleep(bool v)
    {
        if (CanSleep != null) CanSleep(v);
    }

    public static void OnCanTrain(bool v)
    {
        if (CanTrain != null) CanTrain(v);
    }

    public static void OnCanMinigames(bool v)
    {
        if (CanMinigames != null) CanMinigames(v);
    }

    public static event VoidDelegate DebugLevelStatus;
    public static event VoidDelegate DebugResetAll;

    public static event VoidDelegate ResetAllItems;

    public static void OnDebugResetAll()
    {
        // Restores first-run state: the selection name becomes the first character's lowercased
        // name and all four characters' stats are reset before the user flags and QR data are
        // cleared.
        User.CharacterSelected = Character.HOGGY.Name.ToLower();
        Character.HOGGY.ResetAllStats();
        Character.BOUNCY.ResetAllStats();
        Character.KOYA.ResetAllStats();
        Character.ZOOMIE.ResetAllStats();
        User.CanInteractuate = true;
        User.Code2 = false;
        User.SpecialItemsPopup = false;
        User.NumCodeQR = 0;
        User.CodesQRScanned = new string[0];
        // ExitDate is stored as DateTime.ToBinary, so the reset records the current moment as the
        // last exit time.
        User.ExitDate = DateTime.Now.ToBinary();

        // Steps the selection back to the first character through the normal change event: id 2
        // moves by -1 once, id 3 by -1 twice, id 4 by +1, and id 1 needs no step. Each step does
        // nothing while User.OnAction is true, because OnCharacterChange returns early.
        switch (Character.Selected.Id)
        {
            case 2:
                OnCharacterChange(-1);
                break;
            case 3:
                OnCharacterChange(-1);
                OnCharacterChange(-1);
                break;
            case 4:
                OnCharacterChange(1);
                break;
        }

        // Subtracts 99999 through OnCurrency, so Currency and CheckCurrency listeners see the
        // change.
        OnCurrency(-99999);
        User.ItemCodesRegistred = new string[0];
        User.EnergizerDate = 0;

        if (DebugResetAll != null)
            DebugResetAll();

        // Reloads the currently loaded scene last, after DebugResetAll listeners have run, so
        // scene objects start again from the reset data.
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Logs the selected character's four level-progress counters, then notifies listeners.
    /// </summary>
    public static void OnDebugLevelStatus()
    {
        Debug.Log("----------------------------------------");
        Debug.Log("Eat %: " + Character.Selected.LevelEat);
        Debug.Log("Train %: " + Character.Selected.LevelTrain);
        Debug.Log("Sleep %: " + Character.Selected.LevelSleep);
        Debug.Log("Minigame %: " + Character.Selected.LevelMinigame);
        Debug.Log("----------------------------------------");

        if (DebugLevelStatus != null)
            DebugLevelStatus();
    }

    public static void OnSecondsElapsed(float value)
    {
        if (SecondsElapsed != null)
            SecondsElapsed(value);
    }

    /// <summary>
    /// Order matters: analytics hit, then BuyItem listeners, then OnRefreshItem, so refresh
    /// listeners see any state the buy listeners changed.
    /// </summary>
    public static void OnBuyItem()
    {
        GoogleAnalytics.Client.SendEventHit("Buy", "Item", string.Empty, 1, false);
        if (BuyItem != null)
            BuyItem();

        OnRefreshItem();
    }

    public static void OnBuyTraining()
    {
        GoogleAnalytics.Client.SendEventHit("Buy", "Training", string.Empty, 1, false);
        if (BuyTraining != null)
            BuyTraining();

        OnRefreshItem();
    }

    public static void OnRefreshAllStates()
    {
        if (RefreshAllStates != null)
            RefreshAllStates();
    }

    public static void OnResetAllItems()
    {
        if (ResetAllItems != null)
            ResetAllItems();
    }

    /// <summary>
    /// Queries Character.Selected for each limit and broadcasts it in the order sleepy, eat, sleep,
    /// train, minigames. The general CheckLimits event fires last, after every specific flag has
    /// been sent.
    /// </summary>
    public static void OnCheckLimits()
    {
        OnSleepyChange(Character.Selected.CheckIsSleepy());
        OnCanEat(Character.Selected.CanEat());
        OnCanSleep(Character.Selected.CanSleep());
        OnCanTrain(Character.Selected.CanTrain());
        OnCanMinigames(Character.Selected.CanMinigames());

        if (CheckLimits != null)
            CheckLimits();
    }

    public static void OnTimeRefresh()
    {
        if (TimeRefresh != null)
            TimeRefresh();
    }

    /// <summary>
    /// Applies a hunger change to the selected character. At level 3 or higher the method returns
    /// at once and nothing is raised. Only positive values count toward level progress, truncated
    /// to int: 10 adds 10 to Hungry and LevelEat; 2.7 adds 2.7 to Hungry but 2 to LevelEat; -5
    /// lowers Hungry and skips OnCheckLevel. OnCheckLimits runs last, so the limit flags reflect
    /// the new value.
    /// </summary>
    public static void OnHungry(float value)
    {
        if (Character.Selected.Level >= 3)
            return;

        Character.Selected.Hungry += value;

        if (Hungry != null)
            Hungry(value);
        
        if (value > 0)
        {
            Character.Selected.LevelEat += (int)value;
            OnCheckLevel();
        }

        OnCheckLimits();
    }

    /// <summary>
    /// Same flow as OnHungry, except LevelSleep receives the float value without truncation.
    /// </summary>
    public static void OnEnergy(float value)
    {
        if (Character.Selected.Level >= 3)
            return;

        Character.Selected.Energy += value;

        if (Energy != null)
            Energy(value);
        
        if (value > 0)
        {
            Character.Selected.LevelSleep += value;
            OnCheckLevel();
        }

        OnCheckLimits();
    }

    /// <summary>
    /// Same flow as OnHungry, feeding the truncated value into LevelTrain.
    /// </summary>
    public static void OnTrain(float value)
    {
        if (Character.Selected.Level >= 3)
            return;

        Character.Selected.Train += value;

        if (Train != null)
            Train(value);
      
        if(value > 0)
        {
            Character.Selected.LevelTrain += (int)value;
            OnCheckLevel();
        }

        OnCheckLimits();        
    }

    /// <summary>
    /// Same flow as OnHungry, feeding the truncated value into LevelMinigame.
    /// </summary>
    public static void OnMinigames(float value)
    {
        if (Character.Selected.Level >= 3)
            return;

        Character.Selected.Minigames += value;

        if (Minigames != null)
            Minigames(value);

        if (value > 0)
        {
            Character.Selected.LevelMinigame += (int)value;
            OnCheckLevel();
        }

        OnCheckLimits();
    }

    public static event ShowCoinDelegate WinCurrency;

    public static event IntDelegate Currency;
    public static event VoidDelegate CheckCurrency;

    /// <summary>
    /// Only notifies and does not change User.Currency, which OnCurrency does; pos is passed
    /// unchanged to listeners.
    /// </summary>
    public static void OnWinCurrency(int value, Vector2 pos)
    {
        if (WinCurrency != null)
            WinCurrency(value, pos);
        OnCheckCurrecny();
    }

    /// <summary>
    /// Adds value to User.Currency (negative values reduce it), then raises Currency with the delta
    /// rather than the new total, and finally CheckCurrency.
    /// </summary>
    public static void OnCurrency(int value)
    {
        User.Currency += value;

        if (Currency != null)
            Currency(value);

        OnCheckCurrecny();
    }

    public static void OnCheckCurrecny()
    {
        if (CheckCurrency != null)
            CheckCurrency();
    }

    public static event VoidDelegate CheckLevel;
    public static event VoidDelegate LevelUp;
    public static event VoidDelegate EndLevelUp;
    public static event IntDelegate Level;

    /// <summary>
    /// Only raises CheckLevel and holds no threshold logic itself; each positive stat change and
    /// each character change calls it.
    /// </summary>
    public static void OnCheckLevel()
    {
        if (CheckLevel != null)
            CheckLevel();
    }

    /// <summary>
    /// Zeroes the four progress counters, raises the level by one, then notifies LevelUp and
    /// ChangeCharacterLevelUp. When the new level exceeds 2, for example going from 2 to 3, all
    /// four stats are set to 100 and refreshed. From then on OnHungry, OnEnergy, OnTrain and
    /// OnMinigames return immediately and no longer change them.
    /// </summary>
    public static void OnLevelUp()
    {
        Character.Selected.LevelEat = 0;
        Character.Selected.LevelTrain = 0;
        Character.Selected.LevelMinigame = 0;
        Character.Selected.LevelSleep = 0;

        OnLevel(1);

        if (LevelUp != null)
            LevelUp();

        OnChangeCharacterLevelUp();

        if(Character.Selected.Level > 2) {
            Character.Selected.Hungry = 100;
            Character.Selected.Train = 100;
            Character.Selected.Minigames = 100;
            Character.Selected.Energy = 100;
            OnRefreshAllStates();
        }
    }

    public static void OnLevel(int value)
    {
        // Adds value to the level and raises Level with the increment, not the resulting level.
        Character.Selected.Level += value;

        if (Level != null)
            Level(value);
    }

    public static void OnEndLevelUp()
    {
        // Clears LevelingUp before listeners run, so they already see the level-up as finished.
        Character.Selected.LevelingUp = false;
        if (EndLevelUp != null)
            EndLevelUp();
    }

    public static event VoidDelegate CharacterChanged;
    public static event VoidDelegate ZoneChanged;
    public static event VoidDelegate ZoneChangedReal;
    public static event VoidDelegate HotFix;
    public static event VoidDelegate UpdateScale;

    public static event IntDelegate CharacterChange;
    public static event IntDelegate UnlockCharacter;
    public static event ZoneDelegate ZoneChange;

    public static void OnUpdateScale()
    {
        if (UpdateScale != null)
            UpdateScale();
    }

    public static void OnHotFix()
    {
        if (HotFix != null)
            HotFix();
    }

    public static void OnZoneChanged()
    {
        if (ZoneChanged != null)
            ZoneChanged();
    }

    /// <summary>
    /// Unlike OnZoneChanged, this also refreshes items after its listeners.
    /// </summary>
    public static void OnZoneChangedReal()
    {
        if (ZoneChangedReal != null)
            ZoneChangedReal();
        OnRefreshItem();
    }

    /// <summary>
    /// After CharacterChanged listeners run, re-checks the level and interactivity for
    /// Character.Selected, then clears the busy flag.
    /// </summary>
    public static void OnCharacterChanged()
    {
        if (CharacterChanged != null)
            CharacterChanged();

        OnCheckLevel();
        CheckInteractuate();

        User.OnAction = false;
    }

    /// <summary>
    /// Raises the typed ZoneChange first, then the parameterless ZoneChanged.
    /// </summary>
    public static void OnZoneChange(Character.Zone value)
    {
        if (ZoneChange != null)
            ZoneChange(value);

        OnZoneChanged();
    }

    /// <summary>
    /// Unlocking id n resets the stats of that character and every later one: 2 resets BOUNCY, KOYA
    /// and ZOOMIE; 3 resets KOYA and ZOOMIE; 4 resets ZOOMIE. Any other value resets nothing and
    /// leaves charName empty.
    /// </summary>
    public static void OnUnlockCharacter(int value)
    {
        string charName = string.Empty;
        switch (value)
        {
            case 2:
                charName = Character.BOUNCY.TraducedName;
                Character.BOUNCY.ResetAllStats();
                Character.KOYA.ResetAllStats();
                Character.ZOOMIE.ResetAllStats();
                break;
            case 3:
                charName = Character.KOYA.TraducedName;
                Character.KOYA.ResetAllStats();
                Character.ZOOMIE.ResetAllStats();
                break;
            case 4:
                charName = Character.ZOOMIE.TraducedName;
                Character.ZOOMIE.ResetAllStats();
                break;
        }
        Character.UnlockCharacter(value.ToString(), true);

        Debug.Log("Character Unlocked!: " + value);

        // The analytics hit is skipped for id 1 and below, where charName would be empty.
        if (value > 1) {
            GoogleAnalytics.Client.SendEventHit("Character", "Unlock", charName, 1, false);
        }
        if (UnlockCharacter != null)
            UnlockCharacter(value);
    }

    /// <summary>
    /// Refused while User.OnAction is true, so the character can't be switched during an action or
    /// training. The value is passed unchanged to CharacterChange listeners; OnDebugResetAll uses
    /// -1 and 1.
    /// </summary>
    public static void OnCharacterChange(int value)
    {
        if(User.OnAction)
            return;

        if (CharacterChange != null)
            CharacterChange(value);

        OnCharacterChanged();

        // Reports TimeSpent, truncated to int, under the name of Character.Selected as it stands
        // after the listeners ran, then zeroes it.
        GoogleAnalytics.Client.SendUserTimingHit("Character", "Time Spent", (int)TimeSpent, Character.Selected.TraducedName);
        TimeSpent = 0;
    }

    IEnumerator OnActionDelayCoroutine(bool v, float time)
    {
        yield return new WaitForSeconds(time);
        OnAction(v);
    }

    public static event BooleanFloatDelegate ActionDelay;
    /// <summary>
    /// Only forwards the flag and the delay; any waiting is done by the subscribers.
    /// </summary>
    public static void OnActionDelay(bool v, float t)
    {
        if (ActionDelay != null)
            ActionDelay(v, t);
    }

    public static event VoidDelegate CloseMenu;

    public static void OnCloseMenu()
    {       
        if(CloseMenu != null)
            CloseMenu();
    }

    public static event VoidDelegate QRSCan;

    public static void OnQRSCan()
    {
        if (QRSCan != null)
            QRSCan();
    }

    public static event VoidDelegate Flash;
    public static event VoidDelegate Unflash;

    public static void OnFlash()
    {
        if (Flash != null)
            Flash();
    }

    public static void OnUnflash()
    {
        if (Unflash != null)
            Unflash();
    }

    public static event VoidDelegate StartTrain;
    public static event VoidDelegate StartTrainReal;
    public static event VoidDelegate StartTrainExercise;
    public static event VoidDelegate CheckTrainStatus;
    public static event VoidDelegate FinishTrainExercise;
    public static event VoidDelegate FinishTrain;

    public static event VoidDelegate InstantSleep;
    public static event VoidDelegate ExitMainScene;
    public static event VoidDelegate ThrowFood;

    /// <summary>
    /// Starting training or an exercise marks the user busy through OnAction(true) before the
    /// listeners run; finishing an exercise clears it again.
    /// </summary>
    public static void OnStartTrain()
    {
        OnAction(true);
        if (StartTrain != null)
            StartTrain();
    }

    public static void OnStartTrainReal()
    {
        if (StartTrainReal != null)
            StartTrainReal();
    }

    public static void OnStartTrainExercise()
    {
        OnAction(true);
        if (StartTrainExercise != null)
            StartTrainExercise();
    }

    public static void OnCheckTrainStatus()
    {
        if (CheckTrainStatus != null)
            CheckTrainStatus();
    }

    public static void OnFinishTrainExercise()
    {
        OnAction(false);
        if (FinishTrainExercise != null)
            FinishTrainExercise();
    }

    public static void OnFinishTrain()
    {
        if (FinishTrain != null)
            FinishTrain();
    }

    public static void OnThrowFood()
    {
        if (ThrowFood != null)
            ThrowFood();
    }

    public static void OnExitMainScene()
    {
        if (ExitMainScene != null)
            ExitMainScene();
    }

    public static void OnInstantSleep()
    {
        if (InstantSleep != null)
            InstantSleep();
    }

    public static event VoidDelegate ConsumeItem;
    public static event MeshRendererDelegate ItemMesh;

    public static event BoolDelegate Sleep;
    
    public static void OnSleep(bool v)
    {
        if (Sleep != null)
            Sleep(v);
    }

    public static event BoolDelegate Action;

    /// <summary>
    /// Action listeners run before User.OnAction is updated, so during the callback User.OnAction
    /// still holds the previous value.
    /// </summary>
    public static void OnAction(bool v)
    {        
        if (Action != null) {
            Action(v);
        }

        User.OnAction = v;
    }

    /// <summary>
    /// Consuming an item or swapping its mesh also refreshes items, after the specific listeners
    /// have run.
    /// </summary>
    public static void OnConsumeItem()
    {
        if (ConsumeItem != null)
            ConsumeItem();

        OnRefreshItem();
    }

    public static void OnItemMesh(MeshRenderer mr)
    {
        if (ItemMesh != null)
            ItemMesh(mr);

        OnRefreshItem();
    }

    public static event PopupDelegate Popup;
    public static void OnPopup(PopupsController.PopupTypes t)
    {
        if (Popup != null)
            Popup(t);
    }

    public static event TimeSpanDelegate PopupEnergitzerTime;
    public static void OnPopupEnergitzerTime(TimeSpan t)
    {
        if (PopupEnergitzerTime != null)
            PopupEnergitzerTime(t);
    }

    public static event SoundTrainingDelegate SoundTrain;
    public static event SoundCaressDelegate SoundCaress;
    public static event SoundEatDelegate SoundEat;
    public static event SoundSleepDelegate SoundSleep;
    public static event SoundIdleDelegate SoundIdle;
    public static event SoundUIDelegate SoundUI;

    public static event VoidDelegate StopSound;
    public static event VoidDelegate ResumeSound;

    public static event VoidDelegate VolumeDown;
    public static event VoidDelegate VolumeUp;
    public static event VoidDelegate TutorialChangeScreen;
    public static event VoidDelegate FirstTime;
    public static event VoidDelegate ChangeOwner;
    public static event VoidDelegate MuteSound;
    public static event VoidDelegate ChangeCharacterLevelUp;
    public static event BoolDelegate OwnerPanel;
    public static event VoidDelegate TrainingUpdateScale;
    public static event VoidDelegate RefreshShop;
    public static event BoolDelegate StarParticles;

    public static void OnVolumeDown()
    {
        if (VolumeDown != null)
            VolumeDown();
    }

    public static void OnVolumeUp()
    {
        if (VolumeUp != null)
            VolumeUp();
    }

    public static void OnResumeSound()
    {
        if (ResumeSound != null)
            ResumeSound();
    }

    public static void OnStopSound()
    {
        if (StopSound != null)
            StopSound();
    }

    /// <summary>
    /// OnSound is overloaded on the SoundController enum type, so the argument's type selects which
    /// sound event fires.
    /// </summary>
    public static void OnSound(SoundController.UI t)
    {
        if (SoundUI != null)
            SoundUI(t);
    }

    public static void OnSound(SoundController.Training t)
    {
        if (SoundTrain != null)
            SoundTrain(t);
    }

    public static void OnSound(SoundController.Caress t)
    {
        if (SoundCaress != null)
            SoundCaress(t);
    }

    public static void OnSound(SoundController.Eat t)
    {
        if (SoundEat != null)
            SoundEat(t);
    }

    public static void OnSound(SoundController.Sleep t)
    {
        if (SoundSleep != null)
            SoundSleep(t);
    }

    public static void OnSound(SoundController.Idle t)
    {
        if (SoundIdle != null)
            SoundIdle(t);
    }

    public static void OnTutorialChangeScreen()
    {
        Debug.Log("TutorialCaressScreen: " + User.TutorialCaressScreen);
        if (TutorialChangeScreen != null)
            TutorialChangeScreen();
    }

    /// <summary>
    /// Raises ExitMainScene so its listeners run before the load is requested. global:: is needed
    /// because inside this class the name LoadLevel refers to this method, not to the LoadLevel
    /// type.
    /// </summary>
    public static void LoadLevel(string sceneName)
    {
        OnExitMainScene();
        global::LoadLevel.Load(sceneName);
    }

    public static void OnStarParticles(bool v)
    {
        if (StarParticles != null)
            StarParticles(v);
    }

    public static void OnTrainingUpdateScale()
    {
        if (TrainingUpdateScale != null)
            TrainingUpdateScale();
    }

    public static void OnMuteSound()
    {
        if (MuteSound != null)
            MuteSound();
    }

    public static void OnOwnerPanel(bool b)
    {
        if (OwnerPanel != null)
            OwnerPanel(b);
    }

    public static void OnChangeOwner()
    {
        if (ChangeOwner != null)
            ChangeOwner();
    }

    public static void OnRefreshShop()
    {
        if (RefreshShop != null)
            RefreshShop();
    }

    /// <summary>
    /// Clears User.FirstTime after the listeners run; FirstTimeController calls this during
    /// first-run setup and sets the flag back to true at the end of its Awake.
    /// </summary>
    public static void OnFirstTime()
    {
        if (FirstTime != null)
            FirstTime();
        User.FirstTime = false; 
    }

    public static void OnChangeCharacterLevelUp()
    {
        if (ChangeCharacterLevelUp != null)
            ChangeCharacterLevelUp();
    }

    /// <summary>
    /// Interaction is off while the selected character sleeps, trains or is locked, and on
    /// otherwise; it is recomputed on each character change.
    /// </summary>
    public static void CheckInteractuate()
    {
        if (Character.Selected.IsSleeping || Character.Selected.InTrain || !Character.Selected.Unlocked)
        {
            User.CanInteractuate = false;
        }
        else
        {
            User.CanInteractuate = true;
        }
    }

    /// <summary>
    /// A static counter that OnCharacterChange reports, truncated to int, and then resets to zero.
    /// </summary>
    public static float TimeSpent;

    public static event VoidDelegate StopTime;

    public static void OnStopTime()
    {
        if (StopTime != null)
            StopTime();
    }
}
