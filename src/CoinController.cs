/*
 * Creates a fixed pool of coins at Start, and on each WinCurrency event launches one coin per
 * unit, spaced DelayTime apart. Example: value 3 with DelayTime 0.5 launches coins at 0, 0.5 and 1
 * s.
 */
using UnityEngine;
using System.Collections;

public class CoinController : MonoBehaviour {

    public int ArrayLenght;
    public GameObject Prefab;
    public Transform ParentTransform;
    public RectTransform ObjectiveTransform;
    private Coin[] _coins;
    public float EffectTime = 2;
    public float DelayTime = 0.5f;

    void Start()
    {
		
        _coins = new Coin[ArrayLenght];
        for (int i = 0; i < ArrayLenght; i++)
        {
            GameObject go =Instantiate(Prefab);
            _coins[i] = go.GetComponent<Coin>();
            _coins[i].Prepare(ParentTransform);
        }
    }

    void ShowCoinsSetup(int value, Vector2 startPos)
    {
		for (int i = 0; i < value; i++)
        {
            StartCoroutine(ShowCoins(DelayTime * i,startPos));
        }
    }

    IEnumerator ShowCoins(float t,Vector2 startPos)
    {
        yield return new WaitForSeconds(t);
        int i = 0;
        // Takes the first inactive coin; when every coin is active, this unit plays no sound and
        // credits nothing.
        while (i < ArrayLenght)
        {
			if (!_coins[i].Active)
            {
				_coins[i].Show(EffectTime,startPos,ObjectiveTransform.anchoredPosition);
				EventManager.OnSound(SoundController.UI.Coin);
                yield break; 
            }
            i++;
        }

    }

    void OnEnable()
    {
        EventManager.WinCurrency += ShowCoinsSetup;
    }

    void OnDisable()
    {
        EventManager.WinCurrency -= ShowCoinsSetup;
    }
}
