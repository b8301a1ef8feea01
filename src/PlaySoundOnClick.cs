/*
 * Plays the chosen UI sound through EventManager.OnSound whenever the Button on the same object is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySoundOnClick : MonoBehaviour
{
    public SoundController.UI UISound;
    
    private Button _button;

    public void Start()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(() =>
        {
            EventManager.OnSound(UISound);
        });
    }
}
