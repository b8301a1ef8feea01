using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // In Unity the Android back key also reports Escape, so both return to the main screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    public void Back()
    {
        LoadLevel.Load("Main Screen");
    }
}
