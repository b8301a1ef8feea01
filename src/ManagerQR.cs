/*
 * Handles scanning of promotional QR codes. Start initializes the scanner, subscribes to its
 * callbacks and hooks EventManager.QRSCan to open it; OnDestroy removes the same handlers. A
 * decoded string arrives in onScannerMessage and goes to SendPincode, which checks its format and
 * whether it was already scanned, then sends a web request. WaitForRequest reads the reply,
 * records the code in User, raises User.NumCodeQR and picks a popup or a reward. Every outcome
 * shares one popup, and ClosePopup reads the same counter to decide whether to leave the scene.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManagerQR : MonoBehaviour
{
	/// <summary>
	/// Label that ShowPopup fills with the message of the current outcome.
	/// </summary>
	public TextMeshProUGUI frase;
	/// <summary>
	/// Popup object: ShowPopup activates it and ClosePopup deactivates it.
	/// </summary>
	public GameObject popup;

	/// <summary>
	/// Base request address; SendPincode appends the escaped code to it as the query value.
	/// </summary>
	private string url = "http://www.studio.example/app/?code=";

	// Use this for initialization
	void Start()
	{
		EasyCodeScanner.Initialize();

		// Subscribed after Initialize; OnDestroy removes these same four handlers, so the static
		// events keep no reference to a destroyed object.
		EasyCodeScanner.OnScannerMessage += onScannerMessage;
		EasyCodeScanner.OnScannerEvent += onScannerEvent;
		EasyCodeScanner.OnDecoderMessage += onDecoderMessage;
		EventManager.QRSCan += InitScanning;
	}

	void OnDestroy()
	{
		EasyCodeScanner.OnScannerMessage -= onScannerMessage;
		EasyCodeScanner.OnScannerEvent -= onScannerEvent;
		EasyCodeScanner.OnDecoderMessage -= onDecoderMessage;
		EventManager.QRSCan -= InitScanning;
	}

	// Update is called once per frame
	void Update()
	{

	}

	private void onScannerMessage(string data)
	{
		Debug.Log("EasyCodeScannerExample - onScannerMessage data=:" + data);
		// The decoded text of each scan goes straight into the validation path.
		SendPincode(data);
	}

	public void InitScanning()
	{
		EasyCodeScanner.launchScanner(true, "Escaneando", -1, true);
	}

	public void SendPincode(string data)
	{
		// "https" must be stripped before "http": the other order would leave an "s" in front of
		// "://". Both schemes end up starting with "://", which the marker check below expects.
		data = data.Replace("https", string.Empty);
		data = data.Replace("http", string.Empty);

		// if is a Telvovik qr code
		if (data.Contains("://m.brand.example/h/"))
		{
			// The code is whatever is left once the marker is removed; a link ending in ABC
			// becomes just "ABC".
			string code = data.Replace("://m.brand.example/h/", string.Empty);

			// if this qr code was not scanned yet
			if (!User.DoesThatQRCodeExist(code))
			{
				// EscapeURL keeps characters of the code from breaking the query string.
				WWW www = new WWW(url + WWW.EscapeURL(code));
				// The request is awaited in a coroutine so the frame loop keeps running while it
				// downloads.
				StartCoroutine(WaitForRequest(www, code));
			}
			else
			{
				ShowPopup("Ups!\n\nYa has escaneado este Código QR, escanea otro distinto.");
			}
		}
		else // if isn't a telvovik qr code
		{
			ShowPopup("Ups!\n\nEste código QR no existe, escanea uno de los código QR que encontrarás en los Pack de Prirera.");
		}
	}

	private IEnumerator WaitForRequest(WWW www, string code)
	{
		Debug.Log("Inside of WaitForRequest");
		// Yielding the WWW suspends the coroutine until the download finishes or fails.
		yield return www;

		// check for errors
		if (www.error == null)
		{
			Debug.Log("www.error == null");
			
			// Codigo verificado como valido
			if (www.data == "{\"result\":\"ok\"}")
			{
				// A code counts as verified only if the body matches this exact string. Any other
				// body, even with extra whitespace, records nothing and shows no popup; it only
				// reaches the log below.
				User.AddQRCode(code);
				User.NumCodeQR ++;
				Debug.Log("Codigo valido! NumCodeQR: " + User.NumCodeQR);

				// Progress popups for counts between milestones; counts 3, 6 and 9, and counts
				// above 9, fall through here and are handled by the chain below. For example, the
				// fourth code gives count 4 and a "two more" message.
				switch (User.NumCodeQR)
				{
					case 1:
						ShowPopup("¡Genial!\n\nEscanea dos códigos QR más para desbloquear el primer súper power-up");
						break;
	
					case 2:
						ShowPopup("¡Uou!\n\nEscanea un código QR más para desbloquear el primer súper power-up");
						break;

					case 4:
						ShowPopup("¡Genial!\n\nEscanea dos códigos QR más para desbloquear el segundo power-up");
						break;

					case 5:
						ShowPopup("¡Uou!\n\nEscanea un código QR más para desbloquear el segundo súper power-up");
						break;

					case 7:
						ShowPopup("¡Genial!\n\nEscanea dos códigos QR más para desbloquear el tercer power-up");
						break;

					case 8:
						ShowPopup("¡Uou!\n\nEscanea un código QR más para desbloquear el tercer súper power-upp");
						break;
				}

				// Every third verified code is a milestone: it grants 20 currency, unlocks a code,
				// adds one item and reports the unlock to analytics.
				if (User.NumCodeQR == 3)
				{
					User.Currency += 20;
					User.CodeUnlock("1111");
					User.Item.SetItem("Break Dance", 1);

					GoogleAnalytics.Client.SendEventHit("QR", "Unlocked", "Break Dance", 1, false);

					ShowPopup("¡Súper!\n\nHas desbloqueado el baile break dance.\n\nVe la pantalla de entrenamiento para empezar la sesión.");
				}
				else if (User.NumCodeQR == 6)
				{
					User.Currency += 20;
					User.CodeUnlock("2222");
					User.Item.SetItem("Súper Ultraelement", 1);

					GoogleAnalytics.Client.SendEventHit("QR", "Unlocked", "Super Ultraelement", 1, false);

					ShowPopup("¡Impresionante!\n\nHas desbloqueado un súper Ultraelement.\n\n¡Ve a la pantalla de Ultraelements y rellena las barras a tope!");
				}
				else if (User.NumCodeQR == 9)
				{
					User.Currency += 20;
					User.CodeUnlock("3333");
					User.Item.SetItem("Kumewa", 1);

					GoogleAnalytics.Client.SendEventHit("QR", "Unlocked", "Kumewa", 1, false);

					ShowPopup("¡Impresionante!\n\nHas desbloqueado a Kumewa.\n\n¡Alimenta a tu Animonz con esta súper fruta!");
				}
				else if (User.NumCodeQR > 9)
				{
					// Past the last milestone only a notice is shown, with no further reward.
					ShowPopup("¡Hey!\n\nYa has desbloqueado todos los power-ups.\n\nPuedes conseguir más comida, entrenamientos y Ultraelements en la tienda.\n\n¡Tus Animonzs te están esperando!");
				}
				// Sent for every verified code, milestones included.
				GoogleAnalytics.Client.SendEventHit("QR", "Scanned", "", 1, false);
			}

			Debug.Log("WWW Ok!: " + www.data);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			// A failed request shows the same message as an unrecognized code, so the player
			// cannot tell the two apart.
			ShowPopup("Ups!\n\nEste código QR no existe, escanea uno de los código QR que encontrarás en los Pack de Prirera.");
		}
	}

	private void onScannerEvent(string eventStr)
	{
		Debug.Log("EasyCodeScannerExample - onScannerEvent:" + eventStr);
	}

	private void onDecoderMessage(string data)
	{
		Debug.Log("EasyCodeScannerExample - onDecoderMessage data:" + data);
	}

	/// <summary>
	/// Each call overwrites the label text, so when several calls happen in one flow the last
	/// message is the one shown.
	/// </summary>
	private void ShowPopup(string _frase)
	{
		frase.text = _frase;
		popup.SetActive(true);
		Debug.LogError("Popup QR");
	}

	public void ClosePopup()
	{
		popup.SetActive(false);

		// After a milestone popup (counts 3, 6, 9), closing it loads the main screen; at any other
		// count, including 10 or more, the scene stays.
		switch (User.NumCodeQR)
		{
			case 3:
			case 6:
			case 9:
				LoadLevel.Load("Main Screen");
				break;
		}
	}
}
