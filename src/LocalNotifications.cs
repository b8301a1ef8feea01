/*
 * Keeps one persistent object that schedules a reminder notification when the app is paused and
 * clears all notifications when it resumes. Awake keeps the first instance across scene loads and
 * destroys later copies. On pause, it schedules only if notifications are on and the language is
 * Spanish. MakeNotification then picks one of three Spanish messages for the next day at a random
 * hour from 18 to 20.
 */
using UnityEngine;
using Area730.Notifications;

public class LocalNotifications : MonoBehaviour
{
    private int ID_HUNGRY_NOTIFY = 10001;
    private int ID_ENERGY_NOTIFY = 10002;
    private int ID_TRAIN_NOTIFY = 10003;
    private int ID_MINIGAME_NOTIFY = 10004;
    private int ID_GLOBAL_NOTIFY = 10005;

    private float TimePerRefresh = 3f;
    private float Quantity = 0.05f;

    /// <summary>
    /// The first OnApplicationPause call always takes the clearing branch, whatever pause is, and
    /// this flag is turned off after it.
    /// </summary>
    private bool firstTime = true;

    private static LocalNotifications Instance = null;

    private void Awake()
    {
        if (Instance != null)
        {
            // Removes the copy created when a scene holding this object loads again.
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.name = "Local Notifications";
        }
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnApplicationPause(bool pause)
    {
        if(pause && !firstTime)
        {
            System.DateTime tomorrow = System.DateTime.Now.AddDays(1);
            // Random.Range with int bounds excludes the top, so the hour is 18, 19 or 20.
            int TomorrowHour = UnityEngine.Random.Range(18, 21);

            System.TimeSpan diff = System.DateTime.FromBinary(System.DateTime.Parse(tomorrow.Year + "-" + tomorrow.Month + "-" + tomorrow.Day + " " + TomorrowHour + ":00:00").ToBinary()) - System.DateTime.Now;
            
            if (User.Notifications && User.Language == "Spanish")
                MakeNotification();
        }
        else
        {
            AndroidNotifications.clearAll();
        }
        firstTime = false;
	}

    void OnApplicationQuit()
    { }

    void MakeNotification()
    {
        string Title = "Animonz";
        string Message = string.Empty;

        string[] ListOfMensajes = {
                                        "Pst! Tus Animonz necesitan estar bien entrenados para completar su transformación, ¿a qué esperas?",
                                        "Hey! Tus Animonzs te están esperando para seguir con el entrenamiento, ¿estás listo?",
                                        "Ey! ¿Ya has transformado a todos tus Animonzs? ¡Te están esperando!"
                                  };

        // The int overload excludes the upper bound, so each of the three messages can be chosen.
        Message = ListOfMensajes[Random.Range(0, ListOfMensajes.Length)];
        
        System.DateTime tomorrow = System.DateTime.Now.AddDays(1);
        int TomorrowHour = UnityEngine.Random.Range(18, 21);

        // Builds tomorrow's date at the chosen hour on the hour and subtracts the current time.
        // For example, at 15:30 with hour 19 this is 27.5 hours, or 99000 seconds.
        System.TimeSpan diff = System.DateTime.FromBinary(System.DateTime.Parse(tomorrow.Year + "-" + tomorrow.Month + "-" + tomorrow.Day + " " + TomorrowHour + ":00:00").ToBinary()) - System.DateTime.Now;

        int delaySeconds = (int) diff.TotalSeconds;

        NotificationBuilder nb = new NotificationBuilder(ID_GLOBAL_NOTIFY, Title, Message);
        // The delay is passed as seconds times 1000, so 99000 seconds becomes 99,000,000.
        nb.setTicker("")
            .setDefaults(-1)
            .setAlertOnlyOnce(true)
            .setDelay(delaySeconds * 1000)
            .setRepeating(false)
            .setAutoCancel(false)
            .setColor("")
            .setInterval(0);
        AndroidNotifications.scheduleNotification(nb.build());
    }
}
