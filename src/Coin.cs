/*
 * A pooled UI coin that flies from a start position to a target, then credits one unit of currency
 * and marks itself free for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using System;
using DG.Tweening.Plugins.Options;

public class Coin : MonoBehaviour
{

    public Image Image;
    public RectTransform RT;

	[HideInInspector]
	public bool Active;

    public void Prepare(Transform parent)
    {
        transform.SetParent(parent);
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        RT.anchoredPosition3D = Vector3.zero;
        Image.enabled = false;
    }

    public void Show(float time, Vector2 startPos, Vector2 finalPos)
    {
		Active = true;
        // Sets the world position with the same random offset on both axes, while the tween below
        // moves anchoredPosition.
        RT.position = startPos + Vector2.one * UnityEngine.Random.Range(-1f, 1f);
        Image.enabled = true;
		DOTween.To(()=> RT.anchoredPosition, value => RT.anchoredPosition = value, finalPos, time).SetEase(Ease.InOutCubic).OnComplete(Finish);
    }

    private void Finish()
    {
        EventManager.OnCurrency(1);
		Active = false;
        Image.enabled = false;
    }
}
