using UnityEngine;

public class Arrow : MonoBehaviour {

	public GameObject pScore;

	private Rigidbody rigid;
	private ZoomiController zoomi;

	private bool touched;

	// Use this for initialization
	void Start () {
				
		rigid = GetComponent<Rigidbody>();
		zoomi = GameObject.FindGameObjectWithTag("Player").GetComponent<ZoomiController>();

		// The arrow removes itself two seconds after spawning, whether or not it hit anything.
		Invoke("AutoDestroy", 2);

	}
	
	// Update is called once per frame
	void Update () {

		// Points the arrow along its velocity each frame so it turns with its arc.
		transform.LookAt(transform.position + rigid.velocity);

	}

	void OnCollisionEnter(Collision col)
	{
		// touched keeps a second contact from scoring the same arrow twice.
		if(col.gameObject.tag == "Target" && !touched)
		{
			int score = 0;

			touched = true;

			// Paralisamos la flecha
			rigid.isKinematic = true;
			rigid.useGravity = false;
			// Pushes the arrow 0.25 units into the target, then parents it so it moves with the
			// target.
			transform.Translate(0.25f * Vector3.forward);
			transform.parent = col.transform; // Como parenting de la flecha the target

			// Calculamos la puLtiación obtenida
			if (col.gameObject.name == "red") {
				score += 1000;
			} else if (col.gameObject.name == "white") {
				score += 500;
			} else if (col.gameObject.name == "blue") {
				score += 250;
			}

			// Instanciamos un score con el texto final
			GameObject posText = Instantiate(pScore,transform.position,Quaternion.identity) as GameObject;
			posText.SendMessage("ChangeScore",score);

			// Le mandamos un mensaje a todos los objetos a partir del que tenemos en HIJO
			col.gameObject.SendMessageUpwards("Eliminate");

			// Le mandamos un mensaje al control del player
			zoomi.TargetTouched(col.gameObject.name);
	
		}
	}

	void AutoDestroy()
	{
		CancelInvoke("AutoDestroy");
		DestroyObject(gameObject);
	}

}
