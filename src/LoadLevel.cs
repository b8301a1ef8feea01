/*
 * Remembers the target scene in SceneName, then opens the Loading scene, which can read it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

static class LoadLevel
{
    public static string SceneName;

    public static void Load(string SceneName)
    {
        LoadLevel.SceneName = SceneName;
        Application.LoadLevel("Loading");
    }
}
