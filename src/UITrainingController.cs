/*
 * Runs the training screen: it shows either the item setup or the exercise panel, tracks exercises
 * done as slot sprites and a slider, applies stat changes per exercise and closes the session once
 * the count is reached. Work flows through EventManager: StartTrain either flashes into the
 * exercise view or plays a food or yawn reaction, DoExercise starts an animation, and
 * FinishTrainExercise calls back into ExerciseDone. The selected character's Id, Level and train
 * fields are shared state read and written throughout. Positions captured at Start let the
 * character and its mask be moved for tree exercises and restored afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITrainingController : MonoBehaviour
{
    /// <summary>
    /// One entry per character, indexed by Id minus 1, holding the transforms to move and their
    /// offsets per level.
    /// </summary>
    [Serializable]
    public class CorrectSetupTrainClass
    {
        public Transform ParentMask;
        public Transform Character;

        /// <summary>
        /// Indexed by Level minus 1; only levels 1 and 2 are read, since CorrectPositionTrain
        /// returns for higher levels.
        /// </summary>
        public SubClass[] LevelSetup;

        [HideInInspector]
        public Vector3 InitMaskPosition;
        [HideInInspector]
        public Vector3 InitCharacterPosition;

        /// <summary>
        /// Must run before any move, because UpdatePositions restores these captured values.
        /// </summary>
        public void GetInitPositions()
        {
            this.InitMaskPosition = ParentMask.localPosition;
            this.InitCharacterPosition = this.Character.localPosition;
        }

        [Serializable]
        public class SubClass
        {
            public SubSubClass TreeAbdominal;
            public SubSubClass TreeArms;

            [Serializable]
            public class SubSubClass
            {
                public Vector3 MaskPosition;
                public Vector3 CharacterPosition;
            }
        }
    }
    
    public UIItemsController ItemController;
    public GameObject TrainItemSetupGo;
    public GameObject TrainExerciseGo;
    public Image ExerciseImage;
    public Button ExerciseButton;
    public Slider SliderTrain;
    public Sprite Ac;
    public Sprite Ti;
    public Sprite Mel;
    public Sprite AcSpanish;
    public Sprite TiSpanihs;
    public Sprite MelSpanish;
    public Sprite ExerciceDone;
    public Sprite ExerciceToDo;
    public Image[] ExercicesToDo;
    public float HungryPerTrainPercentage = 10f;
    public float EnergyPerTrainPercentage = 10f;
    public float MinigamePerTrainPercentage = 10f;
    public GameObject[] TrainMasks;

    public CorrectSetupTrainClass[] CorrectSetupTrain;

    bool _canTrain;
    int _exerciseTimes;
    Color _alpha = new Color(1,1,1,0);
    bool _tutorialTrainFinish;

    /// <summary>
    /// Start positions are captured before anything moves; the tree positions are applied half a
    /// second later, after the 0.2 second mask check has run.
    /// </summary>
    IEnumerator Start()
    {
        for(int n = 0; n < CorrectSetupTrain.Length; n++)
        {
            CorrectSetupTrain[n].GetInitPositions();
        }

        // The default is one exercise per slot; CheckTrain lowers it to 3 for break dance.
        _exerciseTimes = ExercicesToDo.Length;
        
        CheckTrain();
        UpdateMaskStatus();
        yield return new WaitForSeconds(.5f);
        CorrectPositionTrain();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            CorrectPositionTrain();
        }
    }

    void CorrectPositionTrain()
    {
        // Levels above 2 keep the scene positions.
        if (Character.Selected.Level > 2) { return; }

        if (Character.Selected.TrainSelectedName == "TrainTreeAbs"
            && Character.Selected.InTrain)
        {
            // Ids and levels start at 1, so both are shifted to zero-based indexes; Id 2 at level
            // 1 uses CorrectSetupTrain[1].LevelSetup[0].
            int charId = Character.Selected.Id - 1;
            int levelId= Character.Selected.Level - 1;

            this.CorrectSetupTrain[charId].Character.localPosition =
                this.CorrectSetupTrain[charId].LevelSetup[levelId].TreeAbdominal.CharacterPosition;
            this.CorrectSetupTrain[charId].ParentMask.localPosition =
                this.CorrectSetupTrain[charId].LevelSetup[levelId].TreeAbdominal.MaskPosition;
        }
        else if (Character.Selected.TrainSelectedName == "TrainTreeArms"
            && Character.Selected.InTrain)
        {
            int charId = Character.Selected.Id - 1;
            int levelId = Character.Selected.Level - 1;

            this.CorrectSetupTrain[charId].Character.localPosition =
                this.CorrectSetupTrain[charId].LevelSetup[levelId].TreeArms.CharacterPosition;
            this.CorrectSetupTrain[charId].ParentMask.localPosition =
                this.CorrectSetupTrain[charId].LevelSetup[levelId].TreeArms.MaskPosition;
        }
    }

    void CanTrain(bool v)
    {
        _canTrain = v;
    }

    /// <summary>
    /// Runs at start, on zone change and at both ends of a session; it toggles the two panels and,
    /// during a session, refreshes the owner image, slot sprites, visible slot count and slider.
    /// </summary>
    void CheckTrain()
    {
        UpdateMaskStatus();
        
        this.TrainItemSetupGo.SetActive(!Character.Selected.DoingTrain);
        this.TrainExerciseGo.SetActive(Character.Selected.DoingTrain);
        if (Character.Selected.DoingTrain)
        {
            SelectOwnerImage();
            UpdateExercicesDone();

            if (Character.Selected.TrainSelectedName == "TrainBreakDance")
            {
                EventManager.OnStarParticles(true);

                // Break dance uses three exercises: slots from index 3 up are made transparent,
                // and the else branch turns them all white again for other trainings.
                for(int i = ExercicesToDo.Length - 1; i > 2; i--)
                {
                    this.ExercicesToDo[i].color = _alpha;
                }
                _exerciseTimes = 3;
            }
            else
            {
                for(int i = 0; i < ExercicesToDo.Length; i++)
                {
                    this.ExercicesToDo[i].color = Color.white;
                }
                _exerciseTimes = this.ExercicesToDo.Length;
            }

            // Example: 2 done of 5 sets the slider to 0.4.
            SliderTrain.value = (float)Character.Selected.ExercisesDone / (float)_exerciseTimes;
        }
    }

    void UpdateExercicesDone()
    {
        for (int i = 0; i < this.ExercicesToDo.Length; i++)
        {
            // Slot i shows done while i is below the count; with 2 done, slots 0 and 1 show done.
            ExercicesToDo[i].sprite = Character.Selected.ExercisesDone > (i) ? ExerciceDone : ExerciceToDo;
        }
    }

    /// <summary>
    /// Spanish picks the Spanish sprites; an owner outside the three cases leaves the image with a
    /// null sprite.
    /// </summary>
    void SelectOwnerImage()
    {
        Sprite ownerSprite = null;

        if (User.LanguageEnum == User.Languages.Spanish)
        {
            switch (User.Owner)
            {
                case OwnersController.Owners.Ac:
                    ownerSprite = this.AcSpanish;
                    break;
                case OwnersController.Owners.Ti:
                    ownerSprite = this.TiSpanihs;
                    break;
                case OwnersController.Owners.Mel:
                    ownerSprite = this.MelSpanish;
                    break;
            }
        }
        else
        {
            switch (User.Owner)
            {
                case OwnersController.Owners.Ac:
                    ownerSprite = this.Ac;
                    break;
                case OwnersController.Owners.Ti:
                    ownerSprite = this.Ti;
                    break;
                case OwnersController.Owners.Mel:
                    ownerSprite = this.Mel;
                    break;
            }
        }
        this.ExerciseImage.sprite = ownerSprite;
    }

    /// <summary>
    /// _canTrain changes only through the CanTrain event; when false, the character asks for food
    /// if energy is enough, otherwise a need-energy popup and a yawn are raised, and
    /// OnAction(false) ends the attempt in both cases.
    /// </summary>
    void StartTrain()
    {
        if (_canTrain)
        {
            StartCoroutine(FlashPreparation());
        }
        else
        {
            if (Character.Selected.TrainEnergyEnough())
            {
                EventManager.Anim.OnAskForFood();
                EventManager.OnAction(false);
            }
            else
            {
                EventManager.OnPopup(PopupsController.PopupTypes.TrainNeedEnergy);
                EventManager.Anim.OnYawn();
                EventManager.OnAction(false);
            }
        }
    }

    /// <summary>
    /// The button is locked through the flash and for 1.5 seconds after the unflash.
    /// </summary>
    IEnumerator FlashPreparation()
    {
        this.ExerciseButton.interactable = false;
        EventManager.OnFlash();

        yield return new WaitForSeconds(Flash.FlashTime);

        // The panels switch while the screen is flashed, between OnFlash and OnUnflash.
        EventManager.Anim.OnTrainCorrectAnimation(ItemController.TrainingList[Character.Selected.TrainID].TrainType);
        CheckTrain();
        CorrectPositionTrain();
        EventManager.OnUnflash();

        yield return new WaitForSeconds(1.5f);
        this.ExerciseButton.interactable = true;
    }

    /// <summary>
    /// This only starts the animation; ExerciseDone runs when FinishTrainExercise is raised.
    /// </summary>
    public void DoExercise()
    {
        EventManager.OnAction(true);
        ExerciseButton.interactable = false;

        EventManager.Anim.OnTrainCorrectAnimation(ItemController.TrainingList[Character.Selected.TrainID].TrainType);
    }

    /// <summary>
    /// Stats are applied before the count is read; ExercisesDone is read here but never incremented
    /// in this class.
    /// </summary>
    void ExerciseDone()
    {
        UpdateStats();

        UpdateExercicesDone();
        SliderTrain.value = (float)Character.Selected.ExercisesDone / (float)_exerciseTimes;
        if (Character.Selected.ExercisesDone >= _exerciseTimes)
        {
            StartCoroutine(CheckTrainCicle());
        }
        else
        {
            EventManager.OnAction(false);
            this.ExerciseButton.interactable = true;
        }
    }

    /// <summary>
    /// Ends the session: resets the count and train flags, consumes one training item, restores
    /// positions and raises the finish events.
    /// </summary>
    IEnumerator CheckTrainCicle()
    {
        ExerciseButton.interactable = false;
        EventManager.OnFlash();

        yield return new WaitForSeconds(Flash.FlashTime);

        EventManager.OnAction(false);
        EventManager.OnUnflash();

        // The flags are cleared before CheckTrain, so it shows the setup panel again.
        Character.Selected.ExercisesDone = 0;
        Character.Selected.DoingTrain = false;
        Character.Selected.InTrain = false;

        UpdateExercicesDone();

        EventManager.Anim.OnTrainFinish();
        // Removes one of the item used for this training, by name.
        User.Item.SetItem(ItemController.TrainingList[Character.Selected.TrainID].Name, -1);

        ItemController.TrainConsumePerMoney();//If buy with money consume more items
        
        CheckTrain();
        EventManager.OnUpdateScale();
        UpdatePositions();
        EventManager.OnFinishTrain();
        EventManager.OnPopup(PopupsController.PopupTypes.TrainFinish);
        EventManager.OnRefreshItem();
        EventManager.OnUnflash();
        ExerciseButton.interactable = false;

        EventManager.OnStarParticles(false);

        // The tutorial step is raised at most once per instance, and only while the tutorial is
        // not done.
        if (User.TutorialDone) { yield break; }

        //TUTORIAL
        if (_tutorialTrainFinish) { yield break; }

        _tutorialTrainFinish = true;
        EventManager.OnTutorialChangeScreen();
    }

    /// <summary>
    /// Each exercise applies a share of the totals, so a full session applies them once: with Value
    /// 50 and 5 exercises, train rises by 10 per exercise and hunger falls by 10 * 0.5 / 5 = 1, so
    /// 5 over the session.
    /// </summary>
    void UpdateStats()
    {
        EventManager.OnTrain((float)ItemController.TrainingList[Character.Selected.TrainID].Value / (float)_exerciseTimes);//Update train

        float multi = ItemController.TrainingList[Character.Selected.TrainID].Value / 100f;
        EventManager.OnHungry(-((HungryPerTrainPercentage * multi)/_exerciseTimes));//Update hungry
        EventManager.OnEnergy(-((EnergyPerTrainPercentage * multi) / _exerciseTimes));//Update energy
        EventManager.OnMinigames(-((MinigamePerTrainPercentage * multi) / _exerciseTimes));//Update minigames
    }

    void ResetDebug()
    {
        Character.Selected.ExercisesDone = 0;
        Character.Selected.DoingTrain = false;
        EventManager.OnAction(false);
    }

    void UpdateMaskStatus()
    {
        StartCoroutine(FixTimeUpdateMaskStatus());
    }

    /// <summary>
    /// After 0.2 seconds the masks are shown and the training scale event raised in the train zone;
    /// in any other zone the masks are hidden.
    /// </summary>
    IEnumerator FixTimeUpdateMaskStatus()
    {
        yield return new WaitForSeconds(0.2f);

        if (Character.Selected.CurrentZoneEnum == Character.Zone.TrainZone)
        {
            EventManager.OnTrainingUpdateScale();
            for (var i = 0; i < this.TrainMasks.Length; i++)
            {
                this.TrainMasks[i].SetActive(true);
            }
        }
        else
        {
            for (var i = 0; i < this.TrainMasks.Length; i++)
            {
                this.TrainMasks[i].SetActive(false);
            }
        }
    }

    void UpdatePositions()
    {
        // The character and its mask are put back at their captured positions.
        this.CorrectSetupTrain[Character.Selected.Id - 1].Character.localPosition =
                this.CorrectSetupTrain[Character.Selected.Id - 1].InitCharacterPosition;
        this.CorrectSetupTrain[Character.Selected.Id - 1].ParentMask.localPosition =
                this.CorrectSetupTrain[Character.Selected.Id - 1].InitMaskPosition;
    }

    /// <summary>
    /// ZoneChanged and CharacterChanged each feed two handlers; every subscription here is removed
    /// in OnDisable.
    /// </summary>
    void OnEnable()
    {
        EventManager.CanTrain += CanTrain;
        EventManager.StartTrain += StartTrain;
        EventManager.ZoneChanged += CheckTrain;

        EventManager.DebugResetAll += ResetDebug;
        EventManager.FinishTrainExercise += ExerciseDone;
        EventManager.ChangeOwner += SelectOwnerImage;
        EventManager.CharacterChanged += UpdateExercicesDone;

        EventManager.ZoneChanged += UpdateMaskStatus;
        EventManager.CharacterChanged += UpdateMaskStatus;
    }

    void OnDisable()
    {
        EventManager.CanTrain -= CanTrain;
        EventManager.StartTrain -= StartTrain;
        EventManager.ZoneChanged -= CheckTrain;

        EventManager.DebugResetAll -= ResetDebug;
        EventManager.FinishTrainExercise -= ExerciseDone;
        EventManager.ChangeOwner -= SelectOwnerImage;
        EventManager.CharacterChanged -= UpdateExercicesDone;

        EventManager.ZoneChanged -= UpdateMaskStatus;
        EventManager.CharacterChanged -= UpdateMaskStatus;
    }
}
