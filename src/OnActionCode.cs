/*
 * Colours this object's Image green or red to mirror one User state flag. The flag is picked by
 * the first public toggle that is set, checked in the order SecureDelay, OnAction,
 * CanInteractuate, ZoneChanging. With no toggle set, the colour is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnActionCode : MonoBehaviour
{
    public bool OnAction;
    public bool SecureDelay;
    public bool CanInteractuate;
    public bool ZoneChanging;

    private Image _img;

    // Use this for initialization
	void Start ()
    {
        _img = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (SecureDelay)
            _img.color = (User.SecureDelayInteractuate) ? Color.green : Color.red;
        else if(OnAction)
            _img.color = (User.OnAction) ? Color.green : Color.red;
        else if(CanInteractuate)
            _img.color = (User.CanInteractuate) ? Color.green : Color.red;
        else if(ZoneChanging)
            _img.color = (User.ZoneChanging) ? Color.green : Color.red;
    }
}
