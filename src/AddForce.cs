/*
 * Throws a food item with a physics impulse tuned to the selected character and level, grows it
 * with a tween, and after TimeToEat seconds restores its saved pose and raises the consume events.
 * SetResetSetup must run before Shot or Reset, because it caches the components and the starting
 * pose that Reset writes back. Shot runs from the ThrowFood event while the component is enabled.
 * _throwed blocks re-throws until OnEat calls Reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class AddForce : MonoBehaviour
{
    Rigidbody _rb;
    RectTransform _rt;
    Vector3 _pos;
    Vector3 _scale;
    Vector3 _rot;
    bool _throwed;
    MeshRenderer _mr;

    public float TimeToEat = 1.2f;
    /// <summary>
    /// Inspector value of TimeToEat captured in Start. Shot and Reset restore TimeToEat from it, so
    /// per-character reductions never pile up across throws.
    /// </summary>
    float _initTimeToEat;

    public float ScaleTime = 2;

    void Start()
    {
        _initTimeToEat = TimeToEat;
        _mr = GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Caches the Rigidbody and RectTransform and records the anchored position, scale and rotation
    /// that Reset puts back. It must have run before Reset or Shot touch _rb or _rt.
    /// </summary>
    public void SetResetSetup()
    {
        _rb = GetComponent<Rigidbody>();
        _rt = GetComponent<RectTransform>();
        _pos = _rt.anchoredPosition;
        _scale = transform.localScale;
        _rot = transform.eulerAngles;
    }

    public void Reset()
    {
        TimeToEat = _initTimeToEat;
        // Kills every tween with the id "scale" without completing it, so the growth started by
        // Shot stops where it is before the saved scale is written back.
        DOTween.Kill("scale", false);

        _rt.anchoredPosition = _pos;        
        transform.localScale = _scale;
        transform.eulerAngles = _rot;
        // Gravity off and zero velocity keep the item parked at its restored position until the
        // next throw.
        _rb.useGravity = false;
        _rb.velocity = Vector3.zero;

        _throwed = false;
    }

    public void Shot()
    {
        // Ignored until Reset clears _throwed at the end of OnEat.
        if(_throwed)
            return;

        _throwed = true;

        EventManager.OnAction(true);

        _rb.useGravity = true;

        float x = 0, y = 0;
        TimeToEat = _initTimeToEat;

        // Per-character impulse. An Id outside 1–4 leaves x and y at 0, so only gravity moves the
        // item. Example: Id 3 at level 1 gives x -20 and y 900, and with the default 1.2,
        // TimeToEat becomes 1.1.
        switch(Character.Selected.Id)
        {
            case 1:
                x = -25;
                y = 950;
                if(Character.Selected.Level == 1)
                    y -= 30;

                break;
            case 2:
                x = -15;
                y = 1000;
                if(Character.Selected.Level == 1)
                    y -= 30;

                break;
            case 3:
                x = -20;
                y = 950;
                if(Character.Selected.Level == 1)
                {
                    TimeToEat -= 0.1f;
                    y -= 50;
                }
                else
                {
                    TimeToEat -= .2f;
                }

                break;
            case 4:
                x = -20;
                y = 950;
                if(Character.Selected.Level == 1)
                {
                    y -= 5;
                }
                else
                {
                    TimeToEat -= .08f;
                }

                break;
        }

        // One AddForce call in the default force mode, so the vector acts for a single physics
        // step.
        _rb.AddForce(new Vector3(x, y, 0));

        transform.DOScale(Vector3.one * 3000, ScaleTime).SetId("scale");


        StartCoroutine(OnEat());
        EventManager.OnActionDelay(false, 2);
    }

    IEnumerator OnEat()
    {
        // TimeToEat is read when the wait starts, so the value Shot set for this character decides
        // when the item counts as eaten.
        yield return new WaitForSeconds(TimeToEat);
        Reset();
        EventManager.OnConsumeItem();
        EventManager.OnItemMesh(_mr);
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled item ignores ThrowFood.
        EventManager.ThrowFood += Shot;
    }

    void OnDisable()
    {
        EventManager.ThrowFood -= Shot;
    }
}
