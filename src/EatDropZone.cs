using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/*
 * Drop zone for the items dragged by the player.
 */
public class EatDropZone : MonoBehaviour, IDropHandler {

    public void OnDrop(PointerEventData eventData)
    {

    }
}
