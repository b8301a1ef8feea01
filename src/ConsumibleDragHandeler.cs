/*
 * Lets a UI consumable be dragged up and down and "thrown" to the selected character when the
 * pointer rises far enough above where the drag began. A throw happens only if the character can
 * eat; otherwise a reject animation plays and the item tweens back to its start. The static
 * ItemBeginDragged and the User.OnAction and User.CanInteractuate flags are shared by all items,
 * so only one drag runs at a time. After a throw, an ItemMesh event hides a mesh for two seconds
 * and then re-enables the item; a zone or character change can end that wait early through
 * ResetNow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/*
 * Script that can be set on item so it has drag posibility.
 * This script is very imporate for GamePlay and if broken, no items drag available in the game.
 */
public class ConsumibleDragHandeler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Shared by every instance: set when a drag begins and cleared on end drag or zone change, and
    /// OnDrag stops acting while it is null.
    /// </summary>
    public static GameObject ItemBeginDragged;
    public bool Training;

    public float DistanceToThrowItem = 50;
    public float ScaleWhenDrag = 3;

    private RectTransform _rt;
    private Vector3 _startPosition;
    private CanvasGroup _canvasGroup;
    private UnityEngine.UI.Image _image;
    /// <summary>
    /// Stays true from a throw until ShowAfterTime or ResetNow clears it; while it is set,
    /// begin-drag and drag events are ignored.
    /// </summary>
    private bool _throwed = false;
    /// <summary>
    /// Cleared by EnvironmentChange so that a drag still held during a zone or character change
    /// stops acting; the next OnBeginDrag sets it again.
    /// </summary>
    private bool _interactable = true;
    private Vector2 _startPos;

    private Vector3 _initScale;
    /// <summary>
    /// Marks a mesh that is hidden and still waiting to be shown, so that ResetNow acts at most
    /// once per hide.
    /// </summary>
    private bool _resetCalled;
    private MeshRenderer _hiddenMesh;
    /// <summary>
    /// Records that this instance set User.OnAction, so that only this instance clears the flag
    /// when the drag ends.
    /// </summary>
    private bool _activatedNow;

    // Use this for initialization
    void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _image = GetComponent<UnityEngine.UI.Image>();
    }

    private void Start()
    {
        _rt = GetComponent<RectTransform>();
        _initScale = Vector3.one;
        // World position the item snaps or tweens back to after every drag.
        _startPosition = transform.position;
    }

    // drag operations
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (_throwed)
        {
            return;
        }
        // An action already running elsewhere, including another item's drag, blocks a new drag.
        if (User.OnAction)
        {
            return;
        }
        EventManager.OnCloseMenu();
        User.OnAction = true;
        _activatedNow = true;
        User.CanInteractuate = false;
        _interactable = true;
        ItemBeginDragged = gameObject;
        // With raycasts off, pointer events pass through the dragged item to whatever lies under
        // it.
        _canvasGroup.blocksRaycasts = false;
        DOTween.Kill("Scale");
        transform.DOScale(Vector3.one * ScaleWhenDrag, .25f).SetEase(Ease.InOutSine).SetId("Scale");
        // Throw threshold is measured from this y: with a start at y=200 and DistanceToThrowItem
        // 50, a throw triggers once the pointer passes y=250.
        _startPos = Input.mousePosition;
        // Stops any return tween with this id left over from a previous drop, so it cannot pull
        // the item while it is being dragged.
        DOTween.Kill("Moving");
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_throwed)
        {
            return;
        }
        if (!_interactable || ItemBeginDragged == null)
        {
            return;
        }
        if (User.ZoneChanging)
        {
            return;
        }
        if (ItemBeginDragged != null)
        {
            if (Input.mousePosition.y > _startPos.y + DistanceToThrowItem)
            {
                if (Character.Selected.CanEat())
                {
                    User.OnAction = true;
                    _throwed = true;
                    // _throwed is already true, so OnEndDrag skips restoring the scale and
                    // User.OnAction, leaving the user blocked until a reset.
                    OnEndDrag(eventData);
                    transform.position = _startPosition;
                    DOTween.Kill("Scale");
                    _rt.localScale = Vector3.one * ScaleWhenDrag;
                    EventManager.OnThrowFood();
                    EventManager.OnCloseMenu();
                }
                else
                {
                    EventManager.Anim.OnRejectFood();
                    OnEndDrag(eventData);
                }
            }
        }
        // Follows the pointer vertically only: x is pinned to the anchor and y is the pointer's
        // screen y.
        _rt.anchoredPosition = new Vector2(0, eventData.position.y);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // After EnvironmentChange this returns early, leaving the scale and User flags as they
        // were.
        if (!_interactable)
        {
            return;
        }
        if (!_throwed)
        {
            if (_activatedNow)
            {
                User.OnAction = false;
            }
            User.CanInteractuate = true;
            DOTween.Kill("Scale");
            transform.DOScale(_initScale, .5f).SetEase(Ease.InOutSine).SetId("Scale");
        }
        ItemBeginDragged = null;
        _canvasGroup.blocksRaycasts = true;
        transform.DOMove(_startPosition, .5f).SetEase(Ease.InOutSine).SetId("Moving");
        _activatedNow = false;
    }

    private void RestartItem()
    {
        DOTween.Kill("Moving");
        // && binds tighter than ||, so this is true only for training items in TrainZone or
        // non-training items in EatZone.
        if(Character.Selected.CurrentZoneEnum == Character.Zone.TrainZone && Training || Character.Selected.CurrentZoneEnum == Character.Zone.EatZone && !Training)
        {
            if(_rt == null)
            {
                // _rt is fetched here in case this event arrives before Start has run.
                _rt = GetComponent<RectTransform>();
            }
            transform.position = _startPosition;
            _rt.localScale = _initScale;
        }
    }

    private void HideItemMesh(MeshRenderer mr)
    {
        if (Character.Selected.CurrentZoneEnum == Character.Zone.TrainZone && Training || Character.Selected.CurrentZoneEnum == Character.Zone.EatZone && !Training)
        {
            _hiddenMesh = mr;
            _resetCalled = true;
            mr.enabled = false;
            // Hides the mesh for 2 seconds, then ShowAfterTime re-enables the item; ResetNow can
            // do this sooner.
            StartCoroutine(ShowAfterTime(2f, mr));
        }
    }

    IEnumerator ShowAfterTime(float delay, MeshRenderer mr)
    {
        yield return new WaitForSeconds(delay);
        _resetCalled = false;
        mr.enabled = true;
        _throwed = false;
        User.CanInteractuate = true;
    }

    private void ConsumibleAvailable(bool b)
    {
        // With raycastTarget false, the image gets no pointer events, so it cannot be dragged.
        _image.raycastTarget = b;
    }

    private void ConsumibleAvailable()
    {
        _image.raycastTarget = true;
    }

    private void EnvironmentChange()
    {
        _interactable = false;
        ItemBeginDragged = null;
        _canvasGroup.blocksRaycasts = true;
    }

    private void ResetNow(int n)
    {
        // Only acts while a mesh is hidden: it shows the mesh again, clears the throw state, then
        // raises the refresh events.
        if (_resetCalled)
        {
            _resetCalled = false;
            _hiddenMesh.enabled = true;
            _throwed = false;
            User.CanInteractuate = true;
            EventManager.OnRefreshItem();
            EventManager.OnAction(false);
            EventManager.OnHotFix();
        }
    }

    private void ResetNow()
    {
        if (_resetCalled)
        {
            _resetCalled = false;
            _hiddenMesh.enabled = true;
            _throwed = false;
            User.CanInteractuate = true;
            EventManager.OnRefreshItem();
            EventManager.OnAction(false);
            EventManager.OnHotFix();
        }
    }

    void OnEnable()
    {
        EventManager.ZoneChanged += EnvironmentChange;
        EventManager.ZoneChanged += ResetNow;
        EventManager.CharacterChanged += EnvironmentChange;
        EventManager.CharacterChange += ResetNow;
        EventManager.CharacterChanged += RestartItem;
        EventManager.ConsumeItem += RestartItem;
        EventManager.ItemMesh += HideItemMesh;
        // OnDisable removes handlers based on Training, so Training must not change while the
        // component is enabled or the wrong events are unsubscribed.
        if (!Training)
        {
            EventManager.ItemsAvailable += ConsumibleAvailable;
            EventManager.BuyItem += ConsumibleAvailable;
        }
        else
        {
            EventManager.TrainingAvailable += ConsumibleAvailable;
            EventManager.BuyTraining += ConsumibleAvailable;
        }
    }

    void OnDisable()
    {
        EventManager.ZoneChanged -= EnvironmentChange;
        EventManager.ZoneChanged -= ResetNow;
        EventManager.CharacterChanged -= EnvironmentChange;
        EventManager.CharacterChange -= ResetNow;
        EventManager.CharacterChanged -= RestartItem;
        EventManager.ConsumeItem -= RestartItem;
        EventManager.ItemMesh -= HideItemMesh;
        if (!Training)
        {
            EventManager.ItemsAvailable -= ConsumibleAvailable;
            EventManager.BuyItem -= ConsumibleAvailable;
        }
        else
        {
            EventManager.TrainingAvailable -= ConsumibleAvailable;
            EventManager.BuyTraining -= ConsumibleAvailable;
        }
    }
}
