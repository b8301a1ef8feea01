/*
 * Loads LevelDestination asynchronously when the attached Button is clicked, or on Escape when
 * BackButton is set. GameBackButton resets Time.timeScale to 1 first, and a destination of "Video"
 * also sends an analytics screen hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]
public class LoadSceneOnClick : MonoBehaviour
{
    // Class attributes
    public string LevelDestination;
    public bool GameBackButton;
    public bool BackButton;
    Button _button;
    bool _miniLoading;
    private AsyncOperation _async;

    void Start()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(Load);
    }

    void Update()
    {
        if (BackButton)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Load();
            }
        }
    }

    void Load()
    {
        StartCoroutine(LoadCoRoutine());
    }

    IEnumerator LoadCoRoutine()
    {
        // Sets time back to normal speed before the next scene loads.
        if (GameBackButton) { Time.timeScale = 1; }
        yield return new WaitForSeconds(0.0f);
        CheckGoogleEvents();
        Application.LoadLevelAsync(LevelDestination);
        yield return _async;
    }

    void CheckGoogleEvents()
    {
        if (LevelDestination == "Video")
        {
            GoogleAnalytics.Client.SendScreenHit("Video");
        }
    }
}
