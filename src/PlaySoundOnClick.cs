using UnityEngine;
using UnityEngine.UI;

public class PlaySoundOnClick : MonoBehaviour
{
    public SoundController.UI UISound;
    
    private Button _b;

    public void Start()
    {
        _b = GetComponent<Button>();
        // On every click of this object's Button, the chosen UI sound is sent through
        // EventManager.
        _b.onClick.AddListener(() =>
        {
            EventManager.OnSound(UISound);
        });
    }
}
