/*
 * Rewards stroking: each drag movement over the object counts as a caress once the pointer has
 * moved beyond DistanceToReach. Every CaressTimesToWinCoin caresses spends one of User.CoinsCaress
 * and awards one currency. A refill coroutine adds one coin every TimeToRefreshCoin seconds until
 * MaxCoins is reached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler,
	IPointerExitHandler
{
	public int MaxCoins = 5;
	public float TimeToRefreshCoin = 15;
	public int CaressTimesToWinCoin = 5;
	public float TimeToMove;
	public float DistanceToReach;
	private Vector2 _actualPosition;
	private Vector2 _pointerPos;
	private int _caress = 0;
	private bool _inside = false;
	private bool _refreshActive = false;

	private void Awake()
	{
		if (User.FirstTime)
		{
			User.CoinsCaress = MaxCoins;
		}
	}

	private void Start()
	{
		if (User.CoinsCaress < MaxCoins)
		{
			_refreshActive = true;
			StartCoroutine(RefreshCoins());
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		_actualPosition = eventData.position;
		_pointerPos = eventData.position;
		// Started by name so OnEndDrag can stop it by name. Every TimeToMove seconds it resets the
		// reference point to the latest pointer position, so a stroke must cover DistanceToReach
		// within that window.
		StartCoroutine("ResetTimeRoutine", _pointerPos);
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Example: with CaressTimesToWinCoin 5, the fifth qualifying move spends a coin and awards
		// currency. Moves while outside the object or with no coins left are not counted.
		if (_inside && User.CoinsCaress > 0 && Vector2.Distance(_actualPosition, eventData.position) > DistanceToReach)
		{
			_caress++;
			if (_caress >= CaressTimesToWinCoin)
			{
				_caress = 0;
				User.CoinsCaress--;

				// The flag keeps a second refill chain from starting while one is already running.
				if (!_refreshActive)
				{
					_refreshActive = true;
					StartCoroutine(RefreshCoins());
				}

				EventManager.OnWinCurrency(1, Vector3.zero);
			}

			_actualPosition = eventData.position;
		}

		_pointerPos = eventData.position;
	}

	private IEnumerator RefreshCoins()
	{
		yield return new WaitForSeconds(TimeToRefreshCoin);

		User.CoinsCaress = User.CoinsCaress + 1;
		// The chain ends and clears the flag once the count reaches MaxCoins.
		if (User.CoinsCaress < MaxCoins)
		{
			StartCoroutine(RefreshCoins());
		}
		else
		{
			_refreshActive = false;
		}
	}

	private IEnumerator ResetTimeRoutine(Vector2 p)
	{
		_actualPosition = p;
		yield return new WaitForSeconds(TimeToMove);
		StartCoroutine("ResetTimeRoutine", _pointerPos);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		StopCoroutine("ResetTimeRoutine");
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		_inside = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		_inside = false;
	}
}
