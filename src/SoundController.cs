/*
 * Plays the sounds of the pet screen through three AudioSources: one for the ambient track, one
 * for the selected character's actions and one for overlapping UI effects. Clips are assigned in
 * the Inspector, one CharacterSoundsClass per character. SelectCorrectCharacter picks the set that
 * matches Character.Selected.Id, and level-dependent clips choose a variant by
 * Character.Selected.Level. Requests arrive through EventManager events added in OnEnable and
 * removed in OnDisable, and each is routed to the Play overload for its enum. Zone changes
 * cross-fade the ambient track with DOTween, and a static field keeps the length of the last
 * character clip for other code to read.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class SoundController : MonoBehaviour
{
    /// <summary>
    /// Caress actions; Play(Caress) maps each value to the matching level-dependent clip of the
    /// selected character.
    /// </summary>
    public enum Caress
    {
        Head,
        FaceLeft,
        FaceRight,
        Belly,
        Foot
    }

    /// <summary>
    /// Training actions; only Abdominals and Pushups have level variants, and the others use a
    /// single clip each.
    /// </summary>
    public enum Training
    {
        Abdominals,
        AbdominalsTree,
        ArmsTree,
        Burpees,
        Pushups,
        Arms,
        BreakDance
    }

    public enum Eat
    {
        AskForFood,
        Eat,
        RejectFood
    }

    public enum Sleep
    {
        GoToSleep,
        Sleep,
        WakeUp
    }

    public enum Idle
    {
        Idle,
        IdleSleepy,
        Yawn
    }

    /// <summary>
    /// UI effects; Play(UI) maps each value to the UISounds field of the same name and plays it on
    /// ASUI.
    /// </summary>
    public enum UI
    {
        Standard,
        Error,
        Throw,
        Item,
        Scrape,
        Correct,
        Whistle,
        Recharge,
        LowStat,
        MaxStat,
        Coin,
        CoinsShop,
        Slap
    }

    /// <summary>
    /// Ambient tracks per zone, plus one track per character for the minigame zone, chosen in
    /// ZoneChange by character Id.
    /// </summary>
    [System.Serializable]
    public class AmbientClass
    {
        public AudioClip Sleeping;
        public AudioClip Training;
        public AudioClip EatEnergizer;
        public AudioClip BreakDance;
        public CharactersAmbientClass CharacterAmbientClass;
        [System.Serializable]
        public class CharactersAmbientClass
        {
            public AudioClip Hedgehog;
            public AudioClip Kangaroo;
            public AudioClip Koala;
            public AudioClip Turtle;
        }
    }

    [System.Serializable]
    public class UIClass
    {
        public AudioClip Standard;
        public AudioClip Error;
        public AudioClip Throw;
        public AudioClip Item;
        public AudioClip Scrape;
        public AudioClip Correct;
        public AudioClip Whistle;
        public AudioClip Recharge;
        public AudioClip LowStat;
        public AudioClip MaxStat;
        public AudioClip Coin;
        public AudioClip CoinsShop;
        public AudioClip Slap;
    }

    /// <summary>
    /// All the clips of one character, grouped by activity; four instances are exposed in the
    /// Inspector and one is chosen as _selected.
    /// </summary>
    [System.Serializable]
    public class CharacterSoundsClass
    {
        public TrainingClass Training;
        public CaressClass Caress;
        public EatClass Eat;
        public SleepClass Sleep;
        public IdleClass Idle;
        [System.Serializable]
        public class TrainingClass
        {
            public LevelSoundClass Abdominals;
            public AudioClip AbdominalsTree;
            public AudioClip ArmsTree;
            public AudioClip Burpees;
            public LevelSoundClass Pushups;
            public AudioClip Arms;
            public AudioClip BreakDance;
        }

        [System.Serializable]
        public class CaressClass
        {
            public LevelSoundClass Head;
            public LevelSoundClass FaceRight;
            public LevelSoundClass FaceLeft;
            public LevelSoundClass Belly;
            public LevelSoundClass Foot;
        }

        [System.Serializable]
        public class EatClass
        {
            public LevelSoundClass AskForFood;
            public LevelSoundClass Eat;
            public LevelSoundClass RejectFood;
        }

        [System.Serializable]
        public class SleepClass
        {
            public LevelSoundClass GoToSleep;
            public LevelSoundClass Sleep;
            public LevelSoundClass WakeUp;
        }

        [System.Serializable]
        public class IdleClass
        {
            public LevelSoundClass Idle;
            public LevelSoundClass IdleSleepy;
            public LevelSoundClass Yawn;
        }

        /// <summary>
        /// Up to three variants of one sound, chosen by the selected character's level.
        /// </summary>
        [System.Serializable]
        public class LevelSoundClass
        {
            public AudioClip L1;
            public AudioClip L2;
            public AudioClip L3;

            /// <summary>
            /// Level 1 returns L1 as it is, level 2 prefers L2, and any other level, including 0 or
            /// above 3, prefers L3. A missing variant falls back through CheckNull: at level 3 with
            /// only L1 and L2 assigned the result is L2, and with only L1 assigned it is L1.
            /// </summary>
            public AudioClip CorrectClip()
            {
                switch (Character.Selected.Level)
                {
                    case 1:
                        return L1;
                    case 2:
                        return CheckNull(L2);
                    default:
                        return CheckNull(L3);
                }
            }

            /// <summary>
            /// Falls back from the requested clip to L2 and then to L1, so the result is still null
            /// when L1 is unassigned too.
            /// </summary>
            AudioClip CheckNull(AudioClip LTarget)
            {
                if (LTarget != null) return LTarget;
                if (L2 != null) return L2;
                return L1;
            }
        }
    }

    #region Inspector

    /// <summary>
    /// Ambient track source; PlayAmbient, MusicVolumeDown and MusicVolumeUp fade its volume with
    /// DOTween.
    /// </summary>
    public AudioSource ASAmbient;
    /// <summary>
    /// Character source; each new clip stops the one playing, so only one character sound plays at
    /// a time.
    /// </summary>
    public AudioSource ASCharacter;
    /// <summary>
    /// UI source, used through PlayOneShot so that effects can overlap.
    /// </summary>
    public AudioSource ASUI;
    
    public UIClass UISounds;
    public AmbientClass AmbientSounds;
    public CharacterSoundsClass Hedgehog;
    public CharacterSoundsClass Kangaroo;
    public CharacterSoundsClass Koala;
    public CharacterSoundsClass Turtle;

    #endregion

    /// <summary>
    /// Static, so the length of the last clip started on ASCharacter is shared by all instances and
    /// readable through GetClipLenght without a reference; it is 0 until the first sound.
    /// </summary>
    static float _currentClipLenght = 0f;
    /// <summary>
    /// Ambient volume read in Start before any fade; it is the reference for MusicVolumeDown and
    /// MusicVolumeUp.
    /// </summary>
    float _initVolume;

    /// <summary>
    /// Clip set of the current character, set by SelectCorrectCharacter and read by every character
    /// Play overload.
    /// </summary>
    CharacterSoundsClass _selected;

    /// <summary>
    /// Awake runs before OnEnable and Start, so the character set and mute state are in place
    /// before any event arrives.
    /// </summary>
    void Awake()
    {
        SelectCorrectCharacter();
        if (!User.Sound) Mute();
        else ResumeSound();
    }

    /// <summary>
    /// As a coroutine, Start captures the starting ambient volume and then waits one second before
    /// starting the ambient for the current zone.
    /// </summary>
    IEnumerator Start()
    {
        _initVolume = ASAmbient.volume;
        yield return new WaitForSeconds(1f);
        ZoneChange(Character.Selected.CurrentZoneEnum);
    }

    /// <summary>
    /// Stops the current character sound first, so a clip of the previous character does not keep
    /// playing. Ids 1 to 4 map to Hedgehog, Kangaroo, Koala and Turtle, and any other Id leaves
    /// _selected as it was.
    /// </summary>
    void SelectCorrectCharacter()
    {
        ASCharacter.Stop();
        switch (Character.Selected.Id)
        {
            case 1:
                _selected = Hedgehog;
                break;
            case 2:
                _selected = Kangaroo;
                break;
            case 3:
                _selected = Koala;
                break;
            case 4:
                _selected = Turtle;
                break;
        }
    }


    #region Play Sound

    /// <summary>
    /// Head loops from level 2 upward, and the face and foot sounds never loop. Belly uses the
    /// one-argument Sound, which never loops and skips a missing clip.
    /// </summary>
    public void Play(Caress t)
    {
        switch (t)
        {
            case Caress.Head:
                Sound(_selected.Caress.Head.CorrectClip(), Character.Selected.Level > 1);
                break;

            case Caress.FaceLeft:
                Sound(_selected.Caress.FaceLeft.CorrectClip(), false);
                break;

            case Caress.FaceRight:
                Sound(_selected.Caress.FaceRight.CorrectClip(), false);
                break;

            case Caress.Belly:
                if (Character.Selected.Level <= 1)
                {
                    // At level 1 or below, a belly rub also raises a scrape UI sound 1.5 seconds
                    // later, while the voice clip starts right away.
                    StartCoroutine(PlayScrapeSound());
                }
                Sound(_selected.Caress.Belly.CorrectClip());
                break;

            case Caress.Foot:
                Sound(_selected.Caress.Foot.CorrectClip(), false);
                break;
        }
    }

    IEnumerator PlayScrapeSound()
    {
        yield return new WaitForSeconds(1.5f);
        EventManager.OnSound(UI.Scrape);
    }

    /// <summary>
    /// Abdominals and Pushups pick a level variant, and the other trainings have one clip. All of
    /// them go through the non-looping overload, which ignores an unassigned clip.
    /// </summary>
    public void Play(Training t)
    {
        switch (t)
        {
            case Training.Abdominals:
                Sound(_selected.Training.Abdominals.CorrectClip());
                break;

            case Training.AbdominalsTree:
                Sound(_selected.Training.AbdominalsTree);
                break;

            case Training.ArmsTree:
                Sound(_selected.Training.ArmsTree);
                break;

            case Training.Burpees:
                Sound(_selected.Training.Burpees);
                break;

            case Training.Pushups:
                Sound(_selected.Training.Pushups.CorrectClip());
                break;

            case Training.Arms:
                Sound(_selected.Training.Arms);
                break;

            case Training.BreakDance:
                Sound(_selected.Training.BreakDance);
                break;
        }
    }

    /// <summary>
    /// All three eating sounds play once, without looping.
    /// </summary>
    public void Play(Eat t)
    {
        switch (t)
        {
            case Eat.AskForFood:
                Sound(_selected.Eat.AskForFood.CorrectClip(), false);
                break;

            case Eat.Eat:
                Sound(_selected.Eat.Eat.CorrectClip(), false);
                break;

            case Eat.RejectFood:
                Sound(_selected.Eat.RejectFood.CorrectClip(), false);
                break;
        }
    }

    /// <summary>
    /// GoToSleep and Sleep loop until another character sound or StopSound stops them; WakeUp plays
    /// once.
    /// </summary>
    public void Play(Sleep t)
    {
        switch (t)
        {
            case Sleep.GoToSleep:
                Sound(_selected.Sleep.GoToSleep.CorrectClip(), true);
                break;

            case Sleep.Sleep:
                Sound(_selected.Sleep.Sleep.CorrectClip(), true);
                break;

            case Sleep.WakeUp:
                Sound(_selected.Sleep.WakeUp.CorrectClip());
                break;
        }
    }

    /// <summary>
    /// Each idle sound plays once.
    /// </summary>
    public void Play(Idle t)
    {
        switch (t)
        {
            case Idle.Idle:
                Sound(_selected.Idle.Idle.CorrectClip(), false);
                break;

            case Idle.IdleSleepy:
                Sound(_selected.Idle.IdleSleepy.CorrectClip(), false);
                break;
            case Idle.Yawn:
                Sound(_selected.Idle.Yawn.CorrectClip(), false);
                break;
        }
    }

    /// <summary>
    /// Each of the thirteen UI values has its own case.
    /// </summary>
    public void Play(UI t)
    {
        switch (t)
        {
            case UI.Standard:
                SoundUI(UISounds.Standard);
                break;

            case UI.Error:
                SoundUI(UISounds.Error);
                break;

            case UI.Item:
                SoundUI(UISounds.Item);
                break;

            case UI.Scrape:
                SoundUI(UISounds.Scrape);
                break;

            case UI.Throw:
                SoundUI(UISounds.Throw);
                break;

            case UI.Correct:
                SoundUI(UISounds.Correct);
                break;

            case UI.Recharge:
                SoundUI(UISounds.Recharge);
                break;

            case UI.Whistle:
                SoundUI(UISounds.Whistle);
                break;

            case UI.Coin:
                SoundUI(UISounds.Coin);
                break;

            case UI.CoinsShop:
                SoundUI(UISounds.CoinsShop);
                break;

            case UI.Slap:
                SoundUI(UISounds.Slap);
                break;

            case UI.LowStat:
                SoundUI(UISounds.LowStat);
                break;

            case UI.MaxStat:
                SoundUI(UISounds.MaxStat);
                break;
        }
    }

    /// <summary>
    /// PlayOneShot does not replace ASUI's clip, so quick effects such as coins stack instead of
    /// cutting each other off.
    /// </summary>
    void SoundUI(AudioClip ac)
    {
        ASUI.PlayOneShot(ac);
    }

    /// <summary>
    /// Returns on a null clip and leaves the current sound playing; otherwise the clip plays once.
    /// Stopping first resets playback, so the new clip starts from its beginning.
    /// </summary>
    void Sound(AudioClip ac)
    {
        if (ac == null) return;
        ASCharacter.Stop();
        _currentClipLenght = ac.length;
        ASCharacter.loop = false;
        ASCharacter.clip = ac;
        ASCharacter.Play();
    }

    /// <summary>
    /// Takes the same steps as the one-argument overload, but the caller sets looping. The clip
    /// length is read before playing, so ac must be assigned.
    /// </summary>
    void Sound(AudioClip ac, bool loop)
    {
        ASCharacter.Stop();
        _currentClipLenght = ac.length;
        ASCharacter.loop = loop;
        ASCharacter.clip = ac;
        ASCharacter.Play();
    }

    /// <summary>
    /// Stops only the character source; ambient and UI sounds go on.
    /// </summary>
    void StopSound()
    {
        ASCharacter.Stop();
    }

    /// <summary>
    /// Mutes all three sources without stopping them, so after ResumeSound the ambient is heard at
    /// its current point.
    /// </summary>
    void Mute()
    {
        ASCharacter.mute = true;
        ASUI.mute = true;
        ASAmbient.mute = true;
    }
    #endregion

    /// <summary>
    /// Length in seconds of the last clip passed to Sound, even if that clip has since been
    /// stopped.
    /// </summary>
    public static float GetClipLenght()
    {
        return _currentClipLenght;
    }

    /// <summary>
    /// Unmutes all three sources; Awake calls it when User.Sound is on, and
    /// EventManager.ResumeSound calls it too.
    /// </summary>
    void ResumeSound()
    {
        ASCharacter.mute = false;
        ASUI.mute = false;
        ASAmbient.mute = false;
    }


    #region Ambient sounds

    /// <summary>
    /// Cancels any pending break-dance check, then restarts PlayAmbient with the zone's clip.
    /// StopCoroutine with a string stops only coroutines started with the same string, so every
    /// ambient coroutine here is started by name. Eat and Energizer zones share one clip. In the
    /// minigame zone the clip follows the character Id, and an Id outside 1 to 4 stops PlayAmbient
    /// without starting a new one.
    /// </summary>
    void ZoneChange(Character.Zone z)
    {
        StopCoroutine("BreakDanceSound");
        switch (z)
        {
            case Character.Zone.SleepZone:
                StopCoroutine("PlayAmbient");
                StartCoroutine("PlayAmbient", AmbientSounds.Sleeping);
                break;
            case Character.Zone.TrainZone:
                StopCoroutine("PlayAmbient");
                // In the training zone, the break-dance track replaces the normal training track
                // only while the character is in training and the selected training is
                // TrainBreakDance.
                if (Character.Selected.InTrain && Character.Selected.TrainSelectedName == "TrainBreakDance")
                    StartCoroutine("PlayAmbient", AmbientSounds.BreakDance);
                else
                    StartCoroutine("PlayAmbient", AmbientSounds.Training);
                break;
            case Character.Zone.MinigameZone:
                StopCoroutine("PlayAmbient");
                switch (Character.Selected.Id)
                {
                    case 1:
                        StartCoroutine("PlayAmbient", AmbientSounds.CharacterAmbientClass.Hedgehog);
                        break;
                    case 2:
                        StartCoroutine("PlayAmbient", AmbientSounds.CharacterAmbientClass.Kangaroo);
                        break;
                    case 3:
                        StartCoroutine("PlayAmbient", AmbientSounds.CharacterAmbientClass.Koala);
                        break;
                    case 4:
                        StartCoroutine("PlayAmbient", AmbientSounds.CharacterAmbientClass.Turtle);
                        break;
                }
                break;
            case Character.Zone.EatZone:
            case Character.Zone.EnergizerZone:
                StopCoroutine("PlayAmbient");
                StartCoroutine("PlayAmbient", AmbientSounds.EatEnergizer);
                break;
        }
    }
    /// <summary>
    /// Handles both StartTrain and FinishTrain: stops any ambient fade in progress and checks the
    /// training track again after a delay.
    /// </summary>
    void CheckBreakDanceTrain()
    {
        StopCoroutine("PlayAmbient");
        StartCoroutine("BreakDanceSound");
    }
    /// <summary>
    /// Waits Flash.FlashTime plus 0.1 seconds before reading the training state, then starts the
    /// break-dance or training track by the same test as ZoneChange.
    /// </summary>
    IEnumerator BreakDanceSound()
    {
        yield return new WaitForSeconds(Flash.FlashTime + 0.1f);
        Debug.Log("Character.Selected.doingTrain:" + Character.Selected.DoingTrain);
        Debug.Log("Character.Selected.TrainSelectedName:" + Character.Selected.TrainSelectedName);
        if (Character.Selected.InTrain && Character.Selected.TrainSelectedName == "TrainBreakDance")
            StartCoroutine("PlayAmbient", AmbientSounds.BreakDance);
        else
            StartCoroutine("PlayAmbient", AmbientSounds.Training);
    }
    /// <summary>
    /// Cross-fades the ambient: fades the current track out over one second, swaps the clip, then
    /// fades the new track in to a volume of 1 over one second. Both tweens share the id
    /// ChangingAmbient, so a new call first kills a half-finished fade. If the coroutine is
    /// restarted during the one-second wait, its clip is never played.
    /// </summary>
    IEnumerator PlayAmbient(AudioClip ac)
    {
        DOTween.Kill("ChangingAmbient");
        DOTween.To(() => ASAmbient.volume,
            delegate (float x)
            {
                ASAmbient.volume = x;
            },
            0f,
            1f).SetEase(Ease.InOutSine).SetId("ChangingAmbient");
        yield return new WaitForSeconds(1f);
        ASAmbient.clip = ac;
        ASAmbient.Play();
        DOTween.To(() => ASAmbient.volume,
            delegate (float x)
            {
                ASAmbient.volume = x;
            },
            1f,
            1f).SetEase(Ease.InOutSine).SetId("ChangingAmbient");
    }
    #endregion

    /// <summary>
    /// Added to CharacterChanged after SelectCorrectCharacter, so the new character set is chosen
    /// before the ambient for the current zone restarts.
    /// </summary>
    void CharacterChanged()
    {
        ZoneChange(Character.Selected.CurrentZoneEnum);
    }

    /// <summary>
    /// Lowers the ambient to 30% of its starting volume over half a second; for example, 0.8
    /// becomes 0.24. This tween has no id, so DOTween.Kill in PlayAmbient does not stop it.
    /// </summary>
    void MusicVolumeDown()
    {
        DOTween.To(() => ASAmbient.volume,
            delegate (float x)
            {
                ASAmbient.volume = x;
            },
            _initVolume * 0.3f,
            0.5f).SetEase(Ease.InOutSine);
    }
    /// <summary>
    /// Brings the ambient back to the volume read in Start over half a second.
    /// </summary>
    void MusicVolumeUp()
    {
        DOTween.To(() => ASAmbient.volume,
            delegate (float x)
            {
                ASAmbient.volume = x;
            },
            _initVolume,
            0.5f).SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// Each Play overload is chosen by the enum type of the event's parameter. CharacterChanged
    /// gets two handlers, which run in the order they are added here.
    /// </summary>
    void OnEnable()
    {
        EventManager.VolumeDown += MusicVolumeDown;
        EventManager.VolumeUp += MusicVolumeUp;
        EventManager.CharacterChanged += SelectCorrectCharacter;
        EventManager.ZoneChange += ZoneChange;
        EventManager.StartTrain += CheckBreakDanceTrain;
        EventManager.FinishTrain += CheckBreakDanceTrain;
        EventManager.SoundTrain += Play;
        EventManager.SoundCaress += Play;
        EventManager.SoundEat += Play;
        EventManager.SoundSleep += Play;
        EventManager.SoundIdle += Play;
        EventManager.SoundUI += Play;
        EventManager.MuteSound += Mute;
        EventManager.StopSound += StopSound;
        EventManager.ResumeSound += ResumeSound;
        EventManager.CharacterChanged += CharacterChanged;
    }

    /// <summary>
    /// Removes every handler added in OnEnable, so a disabled controller no longer reacts to
    /// events.
    /// </summary>
    void OnDisable()
    {
        EventManager.VolumeDown -= MusicVolumeDown;
        EventManager.VolumeUp -= MusicVolumeUp;
        EventManager.CharacterChanged -= SelectCorrectCharacter;
        EventManager.ZoneChange -= ZoneChange;
        EventManager.StartTrain -= CheckBreakDanceTrain;
        EventManager.FinishTrain -= CheckBreakDanceTrain;
        EventManager.SoundTrain -= Play;
        EventManager.SoundCaress -= Play;
        EventManager.SoundEat -= Play;
        EventManager.SoundSleep -= Play;
        EventManager.SoundIdle -= Play;
        EventManager.SoundUI -= Play;
        EventManager.MuteSound -= Mute;
        EventManager.StopSound -= StopSound;
        EventManager.ResumeSound -= ResumeSound;
        EventManager.CharacterChanged -= CharacterChanged;
    }
}
