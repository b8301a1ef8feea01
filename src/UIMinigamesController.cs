/*
 * Shows a localized description of the selected character's minigame and, on request, sends an
 * analytics screen hit and loads that minigame's scene. The description is set on Start and again
 * on every character change, through an event that is subscribed only while the component is
 * enabled.
 */
using System;
using UnityEngine;
using TMPro;

public class UIMinigamesController : MonoBehaviour
{
    [Serializable]
    public class TextMinigamesClass
    {
        /// <summary>
        /// Each field holds a key passed to LanguageManager.GetText, not the text shown.
        /// </summary>
        public string Hedgehog;
        public string Kangaroo;
        public string Koala;
        public string Turtle;
    }

    public TextMinigamesClass TextMinigames;
    public TextMeshProUGUI MinigameText;

    public UnityEngine.Object HedgehogMinigame;
    public UnityEngine.Object KangarooMinigame;
    public UnityEngine.Object KoalaMinigame;
    public UnityEngine.Object TurtleMinigame;

	void Start()
	{
        SetDescriptionText();
	}

    void SetDescriptionText()
    {
        // An Id that matches none of the four cases leaves the previous text in place.
        switch (Character.Selected.Id)
        {
            case (int)Character.BuilderId.ER1:
                MinigameText.text = LanguageManager.GetText(TextMinigames.Hedgehog);
                break;
            case (int)Character.BuilderId.ER2:
                MinigameText.text = LanguageManager.GetText(TextMinigames.Kangaroo);
                break;
            case (int)Character.BuilderId.ER3:
                MinigameText.text = LanguageManager.GetText(TextMinigames.Koala);
                break;
            case (int)Character.BuilderId.ER4:
                MinigameText.text = LanguageManager.GetText(TextMinigames.Turtle);
                break;
        }
    }

    public void PlayMinigame()
    {
        // An unmatched Id leaves the key empty, and the empty key is still passed to
        // EventManager.LoadLevel.
        var sceneKey = string.Empty;
        switch (Character.Selected.Id)
        {
            case (int)Character.BuilderId.ER1:
                sceneKey = "MinigameZoomi";
                break;

            case (int)Character.BuilderId.ER2:
                sceneKey = "MinigameKika";
                break;
                
            case (int)Character.BuilderId.ER3:
                sceneKey = "MinigameOalatu";
                break;
                
            case (int)Character.BuilderId.ER4:
                sceneKey = "MinigameFiuuu";
                break;
        }

        GoogleAnalytics.Client.SendScreenHit("Minigame " + Character.Selected.TraducedName);
        EventManager.LoadLevel(sceneKey);
    }

    void OnEnable()
    {
        EventManager.CharacterChanged += SetDescriptionText;
    }

    /// <summary>
    /// Pairs with OnEnable, so a disabled or destroyed controller drops out of the static event.
    /// </summary>
    void OnDisable()
    {
        EventManager.CharacterChanged -= SetDescriptionText;
    }
}
