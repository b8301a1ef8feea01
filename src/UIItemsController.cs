/*
 * Runs three selectors over the user's owned items, one per zone: 3D models for the eat zone, 3D
 * models for the energizer zone, and sprites for the train zone. Start moves training and
 * energetics entries out of ItemListScript.Items into their own lists, builds hidden models, then
 * refreshes each selector after a short wait. Select methods search for the next owned entry with
 * wrap-around and hand it to a Show method or a no-item fallback. Consume and train calls spend
 * one unit, raise stat and currency events, then refresh. Each Show, Refresh and fallback method
 * acts only in its own zone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIItemsController : MonoBehaviour {
    /// <summary>
    /// Shared catalog; Start removes training and energetics entries from its Items list, so
    /// afterwards that list holds only the remaining types, and ItemsArray and ItemsForce index
    /// into it.
    /// </summary>
    public ItemList ItemListScript;

    public RectTransform ParentTrans;

    public RectTransform ParentEnergitzants;

    public Image ItemImage;

    public Image TrainingImage;

    public Button TrainingButton;

    public TMPro.TextMeshProUGUI ItemQuantityText;

    public TMPro.TextMeshProUGUI TrainingQuantityText;

    public TMPro.TextMeshProUGUI EnergitzantQuantityText;

    public TMPro.TextMeshProUGUI ItemPercentageText;

    public TMPro.TextMeshProUGUI TrainingPercentageText;

    public TMPro.TextMeshProUGUI EnergitzantPercentageText;

    public Button LeftButton;

    public Button RightButton;

    public Button LeftButtonTraining;

    public Button RightButtonTraining;

    public Button LeftButtonEnergitzant;

    public Button RightButtonEnergitzant;

    public GameObject NoItemsGo;

    public Sprite NoItems;

    public GameObject ItemMask;

    /// <summary>
    /// Currency reward: every ConsumePerXMoney eaten items award MoneyPerXConsume; with the
    /// defaults, the third item awards 5 and the counter restarts.
    /// </summary>
    public int MoneyPerXConsume = 5;

    public int ConsumePerXMoney = 3;

    /// <summary>
    /// With EnergizantPerXMoney at 1, each energizer consumed awards MoneyPerXEnergizant right
    /// away.
    /// </summary>
    public int MoneyPerXEnergizant = 5;

    public int EnergizantPerXMoney = 1;

    /// <summary>
    /// Every TrainingsPerXMoney trainings award MoneyPerXTraining; the defaults give 10 on each
    /// third training.
    /// </summary>
    public int MoneyPerXTraining = 10;

    public int TrainingsPerXMoney = 3;

    /// <summary>
    /// One hidden model per remaining catalog item, built in InitItems at the same index as
    /// ItemListScript.Items.
    /// </summary>
    [HideInInspector]
    public GameObject[] ItemsArray;

    [HideInInspector]
    public GameObject[] EnergitzantArray;

    /// <summary>
    /// Parallel to ItemsArray; ThrowItem fires the entry at the selected index.
    /// </summary>
    [HideInInspector]
    public AddForce[] ItemsForce;

    public List<ItemAtributes> TrainingList;

    public List<ItemAtributes> EnergetitzerList;

    /// <summary>
    /// Current index in each list; the Show methods update these and hide the previously shown
    /// model first.
    /// </summary>
    private int _itemSelected;

    private int _trainingSelected;

    private int _energitzantSelected;

    /// <summary>
    /// Cleared by the no-item fallbacks and set by the Show methods; AvailableItem only reselects
    /// categories where this is false.
    /// </summary>
    private bool _itemAvailable;

    private bool _trainingAvailable;

    private bool _energitzerAvailable;

    /// <summary>
    /// Makes the tutorial screen change in StartTrain fire at most once for this component's
    /// lifetime.
    /// </summary>
    private bool _tutorialTrainPassed;

    /// <summary>
    /// Value and delay stored by OnActionDelay and read by OnActionDelayCoroutine when its wait
    /// ends.
    /// </summary>
    private bool _actionDelayValue;

    private float _actionDelayTime;

    /// <summary>
    /// Needs at least four entries, since ParticlesRoutine indexes 0 to 3 directly.
    /// </summary>
    public GameObject[] Particles;

    private bool _hasItems;

    /// <summary>
    /// True from a SetNoItems call until the end of that frame, so later calls in the same frame
    /// are ignored.
    /// </summary>
    private bool _delayFix;

    /// <summary>
    /// The split must come before the arrays are sized: ItemsArray and ItemsForce use the Items
    /// count after removal. The refreshes run half a second after the models are built, and each
    /// one does nothing unless the character is in that selector's zone.
    /// </summary>
    private IEnumerator Start() {
        TrainingList = ItemListScript.Items.FindAll((ItemAtributes x) =>  x.Type.ToString() == "Trainings");
        ItemListScript.Items.RemoveAll((ItemAtributes x) =>  x.Type.ToString() == "Trainings");
        EnergetitzerList = ItemListScript.Items.FindAll((ItemAtributes x) =>  x.Type.ToString() == "Energetics");
        ItemListScript.Items.RemoveAll((ItemAtributes x) =>  x.Type.ToString() == "Energetics");
        EnergitzantArray = new GameObject[EnergetitzerList.Count];
        ItemsArray = new GameObject[ItemListScript.Items.Count];
        ItemsForce = new AddForce[ItemListScript.Items.Count];
        InitItems();
        InitEnergitzants();
        yield return new WaitForSeconds(0.5f);
        RefreshItems();
        RefreshTraining();
        RefreshEnergitzant();
        OtherZones();
    }

    /// <summary>
    /// Handler for EventManager.Action: the training button stays disabled while an action is under
    /// way.
    /// </summary>
    private void OnAction(bool v) {
        TrainingButton.interactable = !v;
    }

    /// <summary>
    /// Holding K adds one "ketungo" item on every frame it stays down, not once per press; Keypad3
    /// likewise refreshes every frame.
    /// </summary>
    private void Update() {
        if (Input.GetKey(KeyCode.K)) {
            User.Item.SetItem("ketungo", 1);
            EventManager.OnBuyItem();
        }

        if (Input.GetKey(KeyCode.Keypad3)) {
            Debug.LogError("-- training refresh! --");
            RefreshTraining();
        }

        if (Input.GetKeyDown(KeyCode.R)) {
            ShowParticles();
        }
    }

    private void ShowParticles() {
        StartCoroutine(ParticlesRoutine());
    }

    /// <summary>
    /// Turns the four effects on 0.25 s apart, holds 3 s after the last, then turns every entry in
    /// Particles off, about 3.75 s in all.
    /// </summary>
    private IEnumerator ParticlesRoutine() {
        var time = 0.25f;
        Particles[0].SetActive(true);
        yield return new WaitForSeconds(time);
        Particles[1].SetActive(true);
        yield return new WaitForSeconds(time);
        Particles[2].SetActive(true);
        yield return new WaitForSeconds(time);
        Particles[3].SetActive(true);
        yield return new WaitForSeconds(3f);
        for (var i = 0; i < Particles.Length; i++) {
            Particles[i].SetActive(false);
        }
    }

    /// <summary>
    /// Each model is parented to ParentTrans, scaled 10000 times, placed at (0, 26, 0) and hidden.
    /// It gets a gravity-free Rigidbody and an AddForce component stored at the same index, so only
    /// the selected one is shown and thrown.
    /// </summary>
    private void InitItems() {
        for (var n = 0; n < ItemListScript.Items.Count; n++) {
            GameObject itemModel = Instantiate(ItemListScript.Items[n].Model);
            itemModel.transform.SetParent(ParentTrans);
            itemModel.transform.eulerAngles = Vector3.zero;
            itemModel.transform.localScale = Vector3.one * 10000;
            itemModel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 26, 0);
            itemModel.SetActive(false);
            var r = itemModel.AddComponent<Rigidbody>();
            r.useGravity = false;
            var item = itemModel.AddComponent<AddForce>();
            item.SetResetSetup();
            ItemsForce[n] = item;
            ItemsArray[n] = itemModel;
        }
    }

    /// <summary>
    /// Only the selected item's force is fired, and only if the character accepts food; otherwise
    /// the reject animation plays.
    /// </summary>
    private void ThrowItem() {
        if (Character.Selected.CanEat()) {
            ItemsForce[_itemSelected].Shot();
            EventManager.Anim.OnEat();
        } else {
            EventManager.Anim.OnRejectFood();
        }
    }

    /// <summary>
    /// Positive n searches forward from the next index, then wraps from 0; negative n searches
    /// backward, then wraps from the end. The wrap loops also check the current index. Example:
    /// with 4 items, selection 2 and only item 0 owned, the forward search tries 3, then finds 0.
    /// With n of zero, or nothing owned, it falls through to NoItemDetected.
    /// </summary>
    public void SelectItem(int n) {
        if (n > 0) {
            for (var i = _itemSelected + 1; i < ItemListScript.Items.Count; i++) {
                if (!AnyOfThatItem(ItemListScript.Items[i].Name)) {
                    continue;
                }
                ShowItem(i);
                return;
            }
            for (var i = 0; i < ItemListScript.Items.Count; i++) {
                if (!AnyOfThatItem(ItemListScript.Items[i].Name)) {
                    continue;
                }
                ShowItem(i);
                return;
            }
        } else if (n < 0) {
            for (var i = _itemSelected - 1; i > -1; i--) {
                if (!AnyOfThatItem(ItemListScript.Items[i].Name)) {
                    continue;
                }
                ShowItem(i);
                return;
            }
            for (var i = ItemListScript.Items.Count - 1; i > -1; i--) {
                if (!AnyOfThatItem(ItemListScript.Items[i].Name)) {
                    continue;
                }
                ShowItem(i);
                return;
            }
        }
        NoItemDetected();
    }

    /// <summary>
    /// Shows the empty state: the placeholder image is made opaque, the counters read X0 and 0%,
    /// and the arrows are disabled after SetNoItems has set them.
    /// </summary>
    private void NoItemDetected() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.EatZone) {
            return;
        }
        SetNoItems(true);
        EventManager.OnItemAvailable(false);
        ItemsArray[_itemSelected].SetActive(false);
        ItemImage.color = new Color(1f, 1f, 1f, 1);
        ItemQuantityText.text = "X0";
        ItemPercentageText.text = "0%";
        LeftButton.interactable = false;
        RightButton.interactable = false;
        _itemAvailable = false;
    }

    /// <summary>
    /// SetNoItems runs before the arrows are enabled, so they end up enabled even when SetNoItems
    /// changes them. The old model is hidden before _itemSelected changes, otherwise it would stay
    /// visible.
    /// </summary>
    private void ShowItem(int i) {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.EatZone) {
            return;
        }
        SetNoItems(false);
        EventManager.OnItemAvailable(true);
        _itemAvailable = true;
        // Alpha 0 hides the placeholder image while a 3D model is shown.
        ItemImage.color = new Color(1f, 1f, 1f, 0f);
        LeftButton.interactable = true;
        RightButton.interactable = true;
        ItemsArray[_itemSelected].SetActive(false);
        _itemSelected = i;
        ItemsArray[i].SetActive(true);
        ItemQuantityText.text = ("X" + User.Item.GetItem(ItemListScript.Items[i].Name));
        ItemPercentageText.text = (ItemListScript.Items[i].Value + "%");
    }

    /// <summary>
    /// Guards run in order: wrong zone or none left of the selected item means nothing is spent and
    /// no event is raised. Otherwise the currency counter advances, one unit is taken off, and
    /// hunger events carry the item's Value.
    /// </summary>
    public void ConsumeItem() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.EatZone) {
            return;
        }
        if (User.Item.GetItem(ItemListScript.Items[_itemSelected].Name) < 1) {
            return;
        }
        ItemConsumePerMoney();
        Debug.Log("Item Used: <color=white> " + ItemListScript.Items[_itemSelected].Name + "</color>");
        // The item named Kumewa also triggers the two-second star effect.
        if (ItemListScript.Items[_itemSelected].Name == "Kumewa") {
            StartCoroutine(StarEffect());
        }
        User.Item.SetItem(ItemListScript.Items[_itemSelected].Name, -1);
        if (ItemListScript.Items[_itemSelected].Type.ToString() != "Energetics") {
            EventManager.OnHungry(ItemListScript.Items[_itemSelected].Value);
        } else {
            EventManager.OnHungry(ItemListScript.Items[_itemSelected].Value);
            EventManager.OnTrain(ItemListScript.Items[_itemSelected].Value);
            EventManager.OnEnergy(ItemListScript.Items[_itemSelected].Value);
            EventManager.OnMinigames(ItemListScript.Items[_itemSelected].Value);
        }
        RefreshItems();
    }

    private IEnumerator StarEffect() {
        EventManager.OnStarParticles(true);
        yield return new WaitForSeconds(2f);
        EventManager.OnStarParticles(false);
    }

    /// <summary>
    /// Keeps the current selection if any are still owned and only updates its count; otherwise it
    /// moves forward to the next owned item or the empty state.
    /// </summary>
    private void RefreshItems() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.EatZone) {
            return;
        }
        if (AnyOfThatItem(ItemListScript.Items[_itemSelected].Name)) {
            SetNoItems(false);
            ItemsArray[_itemSelected].SetActive(true);
            ItemQuantityText.text = ("X" + User.Item.GetItem(ItemListScript.Items[_itemSelected].Name));
            ItemPercentageText.text = (ItemListScript.Items[_itemSelected].Value + "%");
        } else {
            SelectItem(1);
        }
    }

    /// <summary>
    /// Counter lives on the selected character, so progress toward the reward is kept per
    /// character.
    /// </summary>
    private void ItemConsumePerMoney() {
        Character.Selected.ConsumiblesConsumed++;
        if (Character.Selected.ConsumiblesConsumed >= ConsumePerXMoney) {
            EventManager.OnWinCurrency(MoneyPerXConsume, Vector2.zero);
            Character.Selected.ConsumiblesConsumed = 0;
        }
    }

    /// <summary>
    /// Same setup as InitItems but scaled 9000 and placed at z 393, with no Rigidbody or AddForce,
    /// since energizers are not thrown.
    /// </summary>
    private void InitEnergitzants() {
        for (var n = 0; n < EnergetitzerList.Count; n++) {
            GameObject energitzant = Instantiate(EnergetitzerList[n].Model);
            energitzant.transform.SetParent(ParentEnergitzants);
            energitzant.transform.eulerAngles = Vector3.zero;
            energitzant.transform.localScale = Vector3.one * 9000;
            energitzant.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 26, 393);
            energitzant.SetActive(false);
            EnergitzantArray[n] = energitzant;
        }
    }

    /// <summary>
    /// Same wrap-around search as SelectItem, over EnergetitzerList and _energitzantSelected.
    /// </summary>
    public void SelectEnergitzant(int n) {
        if (n > 0) {
            for (var i = _energitzantSelected + 1; i < EnergetitzerList.Count; i++) {
                if (!AnyOfThatItem(EnergetitzerList[i].Name)) {
                    continue;
                }
                ShowEnergitzant(i);
                return;
            }
            for (var i = 0; i < EnergetitzerList.Count; i++) {
                if (!AnyOfThatItem(EnergetitzerList[i].Name)) {
                    continue;
                }
                ShowEnergitzant(i);
                return;
            }
        } else if (n < 0) {
            for (var i = _energitzantSelected - 1; i > -1; i--) {
                if (!AnyOfThatItem(EnergetitzerList[i].Name)) {
                    continue;
                }
                ShowEnergitzant(i);
                return;
            }
            for (var i = EnergetitzerList.Count - 1; i > -1; i--) {
                if (!AnyOfThatItem(EnergetitzerList[i].Name)) {
                    continue;
                }
                ShowEnergitzant(i);
                return;
            }
        }
        NoEnergitzantDetected();
    }

    /// <summary>
    /// The placeholder used here is ItemImage, shared with the eat-zone selector.
    /// </summary>
    private void NoEnergitzantDetected() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.EnergizerZone) {
            return;
        }
        SetNoItems(true);
        EventManager.OnEnergitzantAvailabe(false);
        EnergitzantArray[_energitzantSelected].SetActive(false);
        ItemImage.color = new Color(1f, 1f, 1f, 1f);
        EnergitzantQuantityText.text = "X0";
        EnergitzantPercentageText.text = "0%";
        LeftButtonEnergitzant.interactable = false;
        RightButtonEnergitzant.interactable = false;
        _energitzerAvailable = false;
    }

    private void ShowEnergitzant(int i) {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.EnergizerZone) {
            return;
        }
        SetNoItems(false);
        EventManager.OnEnergitzantAvailabe(true);
        _energitzerAvailable = true;
        LeftButtonEnergitzant.interactable = true;
        RightButtonEnergitzant.interactable = true;
        EnergitzantArray[_energitzantSelected].SetActive(false);
        _energitzantSelected = i;
        EnergitzantArray[i].SetActive(true);
        EnergitzantQuantityText.text = ("X" + User.Item.GetItem(EnergetitzerList[i].Name));
        EnergitzantPercentageText.text = (EnergetitzerList[i].Value + "%");
    }

    /// <summary>
    /// After the zone and stock checks, a cooldown of one day is enforced from User.EnergizerDate:
    /// t becomes one day minus the time elapsed. Example: 20 h elapsed gives t = 4 h, 14400 s, so a
    /// popup is shown and nothing is spent; 30 h elapsed gives -6 h, and use proceeds.
    /// </summary>
    public void ConsumeEnergitzant() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.EnergizerZone) {
            return;
        }
        if (User.Item.GetItem(EnergetitzerList[_energitzantSelected].Name) < 1) {
            return;
        }
        var t = DateTime.Now - DateTime.FromBinary(User.EnergizerDate);
        t = t.Subtract(new TimeSpan(1, 0, 0, 0));
        t = t.Negate();
        Debug.Log("Total Seconds For Energitzer: " + t.TotalSeconds);
        if (t.TotalSeconds > 0) {
            EventManager.OnPopup(PopupsController.PopupTypes.EnergitzerTime);
            return;
        }
        EnergizantConsumePerMoney();
        Debug.Log("Item Used: <color=white> " + EnergetitzerList[_energitzantSelected].Name + "</color>");
        if (EnergetitzerList[_energitzantSelected].Name == "Súper Ultraelement") {
            StartCoroutine(StarEffect());
        }
        User.Item.SetItem(EnergetitzerList[_energitzantSelected].Name, -1);
        // Every energizer raises all four stat events with its Value, then plays the particle
        // sequence.
        EventManager.CountToLevel = true;
        EventManager.OnHungry(EnergetitzerList[_energitzantSelected].Value);
        EventManager.OnTrain(EnergetitzerList[_energitzantSelected].Value);
        EventManager.OnEnergy(EnergetitzerList[_energitzantSelected].Value);
        EventManager.OnMinigames(EnergetitzerList[_energitzantSelected].Value);
        ShowParticles();
        // Stored with ToBinary so the next cooldown check can read it back with FromBinary.
        User.EnergizerDate = DateTime.Now.ToBinary();
        RefreshEnergitzant();
    }

    private void EnergizantConsumePerMoney() {
        Character.Selected.EnergizantsConsumed++;
        if (Character.Selected.EnergizantsConsumed >= EnergizantPerXMoney) {
            EventManager.OnWinCurrency(MoneyPerXEnergizant, Vector2.zero);
            Character.Selected.EnergizantsConsumed = 0;
        }
    }

    private void RefreshEnergitzant() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.EnergizerZone) {
            return;
        }
        if (AnyOfThatItem(EnergetitzerList[_energitzantSelected].Name)) {
            SetNoItems(false);
            EnergitzantArray[_energitzantSelected].SetActive(true);
            EnergitzantQuantityText.text = ("X" + User.Item.GetItem(EnergetitzerList[_energitzantSelected].Name));
            EnergitzantPercentageText.text = (EnergetitzerList[_energitzantSelected].Value + "%");
        } else {
            SelectEnergitzant(1);
        }
    }

    /// <summary>
    /// Same wrap-around search as SelectItem, over TrainingList.
    /// </summary>
    public void SelectTraining(int n) {
        if (n > 0) {
            for (var i = _trainingSelected + 1; i < TrainingList.Count; i++) {
                if (!AnyOfThatItem(TrainingList[i].Name)) {
                    continue;
                }
                ShowTraining(i);
                return;
            }
            for (var i = 0; i < TrainingList.Count; i++) {
                if (!AnyOfThatItem(TrainingList[i].Name)) {
                    continue;
                }
                ShowTraining(i);
                return;
            }
        } else if (n < 0) {
            for (var i = _trainingSelected - 1; i > -1; i--) {
                if (!AnyOfThatItem(TrainingList[i].Name)) {
                    continue;
                }
                ShowTraining(i);
                return;
            }
            for (var i = TrainingList.Count - 1; i > -1; i--) {
                if (!AnyOfThatItem(TrainingList[i].Name)) {
                    continue;
                }
                ShowTraining(i);
                return;
            }
        }
        NoTrainingDetected();
    }

    /// <summary>
    /// Trainings show a sprite rather than a model, so the empty state swaps in the NoItems sprite.
    /// </summary>
    private void NoTrainingDetected() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.TrainZone) {
            return;
        }
        SetNoItems(true);
        EventManager.OnTrainAvailable(false);
        TrainingImage.sprite = NoItems;
        TrainingQuantityText.text = "X0";
        TrainingPercentageText.text = "0%";
        LeftButtonTraining.interactable = false;
        RightButtonTraining.interactable = false;
        _trainingAvailable = false;
    }

    /// <summary>
    /// Unlike the model selectors, nothing needs hiding; the sprite is replaced.
    /// </summary>
    private void ShowTraining(int i) {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.TrainZone) {
            return;
        }
        SetNoItems(false);
        EventManager.OnTrainAvailable(true);
        _trainingAvailable = true;
        LeftButtonTraining.interactable = true;
        RightButtonTraining.interactable = true;
        _trainingSelected = i;
        TrainingImage.sprite = TrainingList[i].Image;
        TrainingQuantityText.text = ("X" + User.Item.GetItem(TrainingList[i].Name));
        TrainingPercentageText.text = (TrainingList[i].Value + "%");
    }

    /// <summary>
    /// Does not spend the training itself; it records the selected index in TrainID and raises
    /// OnStartTrain. It returns early in the wrong zone, while a training or action is under way,
    /// or when none are owned.
    /// </summary>
    public void StartTrain() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.TrainZone) {
            return;
        }
        if (Character.Selected.DoingTrain) {
            return;
        }
        if (User.Item.GetItem(TrainingList[_trainingSelected].Name) < 1) {
            return;
        }
        if (User.OnAction) {
            return;
        }
        Character.Selected.TrainID = _trainingSelected;
        EventManager.OnStartTrain();
        // The tutorial screen advances only on the first training started while the tutorial is
        // unfinished.
        if (User.TutorialDone) {
            return;
        }
        if (_tutorialTrainPassed) {
            return;
        }
        _tutorialTrainPassed = true;
        EventManager.OnTutorialChangeScreen();
    }

    private void RefreshTraining() {
        if (Character.Selected.CurrentZoneEnum != Character.Zone.TrainZone) {
            return;
        }
        if (AnyOfThatItem(TrainingList[_trainingSelected].Name)) {
            SetNoItems(false);
            TrainingImage.sprite = TrainingList[_trainingSelected].Image;
            TrainingQuantityText.text = ("X" + User.Item.GetItem(TrainingList[_trainingSelected].Name));
            TrainingPercentageText.text = (TrainingList[_trainingSelected].Value + "%");
        } else {
            SelectTraining(1);
        }
    }

    /// <summary>
    /// Public and not called within this class; the counter works as in ItemConsumePerMoney.
    /// </summary>
    public void TrainConsumePerMoney() {
        Character.Selected.TrainingsConsumed++;
        if (Character.Selected.TrainingsConsumed >= TrainingsPerXMoney) {
            EventManager.OnWinCurrency(MoneyPerXTraining, Vector2.zero);
            Character.Selected.TrainingsConsumed = 0;
        }
    }

    /// <summary>
    /// Looks up the lowercased name and counts the item as owned when its quantity is above zero;
    /// the quantity texts and consume calls pass Name as it stands.
    /// </summary>
    private bool AnyOfThatItem(string name) {
        return User.Item.GetItem(name.ToLower()) > 0;
    }

    /// <summary>
    /// Runs after a purchase and reselects only categories that currently show nothing, so a
    /// visible selection is left in place.
    /// </summary>
    private void AvailableItem() {
        if (!_itemAvailable) {
            SelectItem(1);
        }
        if (!_trainingAvailable) {
            SelectTraining(1);
        }
        if (!_energitzerAvailable) {
            SelectEnergitzant(1);
        }
    }

    /// <summary>
    /// Passes each count's negation as the change, the same delta form that consume uses with -1,
    /// so every name in all three lists goes to zero.
    /// </summary>
    private void ResetAllItems() {
        for (var i = 0; i < ItemListScript.Items.Count; i++) {
            User.Item.SetItem(ItemListScript.Items[i].Name, -User.Item.GetItem(ItemListScript.Items[i].Name));
        }
        for (var i = 0; i < TrainingList.Count; i++) {
            User.Item.SetItem(TrainingList[i].Name, -User.Item.GetItem(TrainingList[i].Name));
        }
        for (var i = 0; i < EnergetitzerList.Count; i++) {
            User.Item.SetItem(EnergetitzerList[i].Name, -User.Item.GetItem(EnergetitzerList[i].Name));
        }
        Debug.Log("-ITEMS RESET-");
    }

    private void SelectFix() {
        SelectItem(1);
    }

    /// <summary>
    /// Restarts the coroutine by its string name, so only the latest request fires after its delay;
    /// Unity's StopCoroutine with a string stops only coroutines started with that string.
    /// </summary>
    private void OnActionDelay(bool v, float time) {
        _actionDelayValue = v;
        _actionDelayTime = time;
        StopCoroutine("OnActionDelayCoroutine");
        StartCoroutine("OnActionDelayCoroutine");
    }

    private IEnumerator OnActionDelayCoroutine() {
        yield return new WaitForSeconds(_actionDelayTime);
        EventManager.OnAction(_actionDelayValue);
    }

    /// <summary>
    /// Shows ItemMask for one second on character change; a second call within that second restarts
    /// the timer.
    /// </summary>
    private void SelectItemDelay() {
        StopCoroutine("DelayItem");
        StartCoroutine("DelayItem");
    }

    private IEnumerator DelayItem() {
        ItemMask.SetActive(true);
        yield return new WaitForSeconds(1f);
        ItemMask.SetActive(false);
    }

    /// <summary>
    /// Cancels a pending delayed Action event when the character or zone changes.
    /// </summary>
    private void StopOnActionDelayCoroutine() {
        StopCoroutine("OnActionDelayCoroutine");
    }

    /// <summary>
    /// Sleep and minigame zones have no selector, so the empty-state overlay is cleared there.
    /// </summary>
    private void OtherZones() {
        if (Character.Selected.CurrentZoneEnum == Character.Zone.SleepZone || Character.Selected.CurrentZoneEnum == Character.Zone.MinigameZone) {
            SetNoItems(false);
        }
    }

    /// <summary>
    /// Argument true means the empty state: the overlay is shown, and v is flipped so the arrows of
    /// all three selectors are disabled and all their texts hidden. From level 3 on, the overlay is
    /// only hidden and nothing else changes.
    /// </summary>
    private void SetNoItems(bool v) {
        if (Character.Selected.Level >= 3) {
            if (NoItemsGo != null) {
                NoItemsGo.SetActive(false);
            }
            return;
        }
        if (_delayFix) {
            return;
        }
        // StartCoroutine runs DelayWait up to its first yield at once, so _delayFix is already
        // true for any later call this frame.
        StartCoroutine(DelayWait());
        if (NoItemsGo != null) {
            NoItemsGo.SetActive(v);
        }
        v = !v;
        _hasItems = v;
        LeftButton.interactable = v;
        RightButton.interactable = v;
        LeftButtonTraining.interactable = v;
        RightButtonTraining.interactable = v;
        LeftButtonEnergitzant.interactable = v;
        RightButtonEnergitzant.interactable = v;
        EnergitzantPercentageText.gameObject.SetActive(v);
        ItemPercentageText.gameObject.SetActive(v);
        TrainingPercentageText.gameObject.SetActive(v);
        EnergitzantQuantityText.gameObject.SetActive(v);
        ItemQuantityText.gameObject.SetActive(v);
        TrainingQuantityText.gameObject.SetActive(v);
    }

    private IEnumerator DelayWait() {
        _delayFix = true;
        yield return new WaitForEndOfFrame();
        _delayFix = false;
    }

    /// <summary>
    /// ConsumeItem is bound to all three spend methods; each checks the zone, so only the current
    /// zone's method acts. Every subscription here has a matching removal in OnDisable.
    /// </summary>
    private void OnEnable() {
        EventManager.LevelUp += RefreshItems;
        EventManager.CharacterChanged += StopOnActionDelayCoroutine;
        EventManager.ZoneChanged += StopOnActionDelayCoroutine;
        EventManager.CharacterChanged += SelectItemDelay;
        EventManager.CharacterChanged += RefreshItems;
        EventManager.CharacterChanged += RefreshTraining;
        EventManager.CharacterChanged += RefreshEnergitzant;
        EventManager.ActionDelay += OnActionDelay;
        EventManager.BuyItem += AvailableItem;
        EventManager.BuyTraining += AvailableItem;
        EventManager.HotFix += SelectFix;
        EventManager.RefreshItems += RefreshItems;
        EventManager.RefreshItems += RefreshTraining;
        EventManager.RefreshItems += RefreshEnergitzant;
        EventManager.ZoneChangedReal += OtherZones;
        EventManager.ConsumeItem += ConsumeItem;
        EventManager.ConsumeItem += StartTrain;
        EventManager.ConsumeItem += ConsumeEnergitzant;
        EventManager.ThrowFood += ThrowItem;
        EventManager.Action += OnAction;
        EventManager.DebugResetAll += ResetAllItems;
        EventManager.ResetAllItems += ResetAllItems;
    }

    private void OnDisable() {
        EventManager.LevelUp -= RefreshItems;
        EventManager.CharacterChanged -= StopOnActionDelayCoroutine;
        EventManager.ZoneChanged -= StopOnActionDelayCoroutine;
        EventManager.CharacterChanged -= SelectItemDelay;
        EventManager.CharacterChanged -= RefreshItems;
        EventManager.CharacterChanged -= RefreshTraining;
        EventManager.CharacterChanged -= RefreshEnergitzant;
        EventManager.ActionDelay -= OnActionDelay;
        EventManager.BuyItem -= AvailableItem;
        EventManager.BuyTraining -= AvailableItem;
        EventManager.HotFix -= SelectFix;
        EventManager.RefreshItems -= RefreshItems;
        EventManager.RefreshItems -= RefreshTraining;
        EventManager.RefreshItems -= RefreshEnergitzant;
        EventManager.ZoneChangedReal -= OtherZones;
        EventManager.ConsumeItem -= ConsumeItem;
        EventManager.ConsumeItem -= StartTrain;
        EventManager.ConsumeItem -= ConsumeEnergitzant;
        EventManager.ThrowFood -= ThrowItem;
        EventManager.Action -= OnAction;
        EventManager.DebugResetAll -= ResetAllItems;
        EventManager.ResetAllItems -= ResetAllItems;
    }
}
