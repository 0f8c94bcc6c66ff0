using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class RisingText : MonoBehaviour {
	// Defaults until Setup, which runs before Start
	private Vector3 crds_delta = new Vector3(0, 1.0f, 0);
	private float alpha;

	private float life_loss = 0.5f;

	private Camera cam;
	
	#region Colours

	private Color[] colors = new Color[] {

		new Color(0.9f, 1.0f, 1.0f),
		new Color(0.9f, 0.37f, 0.5f),
		new Color(1.0f, 0.65f, 0.85f),
		new Color(1.0f, 1.0f, 0.9f)
	};

	#endregion
	
	public Color color = Color.white;
	
	// Use this for initialization
	void Start () {
		alpha = 1.0f;

		cam = Camera.main;
	}
	
	public void Setup(string message, float duration, float rise_speed, int color_def) {
		GetComponent<TextMesh>().text = message;

		// Fade per second. A duration of 2 gives 0.5, so alpha drops from 1 to 0 over 2 seconds.
		life_loss = 1.0f / duration;
		
		crds_delta = new Vector3(0, rise_speed, 0);	

		// color_def must be 0 to 3 to index the colours table.
		color = colors[color_def];

	}

	// Update is called once per frame
	void Update () {
		transform.Translate(crds_delta * Time.deltaTime);

		alpha -= Time.deltaTime * life_loss;
		GetComponent<Renderer>().material.color = new Color(color.r, color.g, color.b, alpha);
		if (alpha <= 0) { 
			Destroy(gameObject);
		}

		//two lines allow for smooth text direction regardless move position
		transform.LookAt(cam.transform.position);
		// Copying the camera's rotation keeps the text facing the same way as the view.
		transform.rotation = cam.transform.rotation;
	}
}
