/*
 * Drives a full-screen flash overlay: Flash fades Img to opaque white while scaling T up to 13
 * times, and Unflash fades it to transparent and shrinks T to zero, both over FlashTime seconds
 * with DOTween cubic easing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Flash : MonoBehaviour {

    private readonly Color _unflashColor = new Color(1f, 1f, 1f, 0f);

    public Image Img;
    public Transform T;

    public static float FlashTime = 0.5f;

    void FlashEffect()
    {
        Img.DOColor(Color.white, FlashTime).SetEase(Ease.InOutCubic);
        T.DOScale(Vector3.one * 13f, FlashTime).SetEase(Ease.InOutCubic);
    }

    void UnFlashEffect()
    {
        Img.DOColor(_unflashColor, FlashTime).SetEase(Ease.InOutCubic);
        T.DOScale(Vector3.zero, FlashTime).SetEase(Ease.InOutCubic);
    }

    void OnEnable()
    {
        EventManager.Flash += FlashEffect;
        EventManager.Unflash += UnFlashEffect;
    }

    void OnDisable()
    {
        EventManager.Flash -= FlashEffect;
        EventManager.Unflash -= UnFlashEffect;
    }
}
