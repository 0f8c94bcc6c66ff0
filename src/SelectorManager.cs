/*
 * Links selection UI to DataManager. Start marks the stored choice when its flags ask for it: ship
 * selection makes one of three objects active and hides the others, and track selection gives one
 * of them event-system focus. The New methods write a choice to DataManager and log the value read
 * back.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectorManager : MonoBehaviour {

	public bool shipSelection = false;
	public bool trackSelection = false;


	/* new selected SHIP */
	public GameObject selection0;
	public GameObject selection1;
	public GameObject selection2;

	// Use this for initialization
	void Start () {
		// Both flags may be set, and then both run over the same three objects.
		if (shipSelection) {
			ForceShipSelection();
		}

		if (trackSelection) {
			ForceTrackSelection();
		}
	}

	
	public void NewShip(int newShip) {
		DataManager.instance.NewShip(newShip);
		Debug.Log("SET SHIP :" + DataManager.instance.CurrentShip());
	}

	public void NewWave(int newWave) {
		DataManager.instance.NewWave(newWave);
		Debug.Log("New Wave :" + DataManager.instance.CurrentWave());
	}

	public void NewTrack(int newTrack) {
		DataManager.instance.NewTrack(newTrack);

		Debug.Log("New Track :" + DataManager.instance.CurrentTrack());
	}

	private void ForceShipSelection() {
		// A ship index outside 0 to 2 leaves all three objects as they were.
		switch (DataManager.instance.CurrentShip()) {
			case 0:
				selection0.SetActive(true);
				selection1.SetActive(false);
				selection2.SetActive(false);
				break;
			case 1:
				selection0.SetActive(false);
				selection1.SetActive(true);
				selection2.SetActive(false);
				break;
			case 2:
				selection0.SetActive(false);
				selection1.SetActive(false);
				selection2.SetActive(true);
				break;
		}
	}

	private void ForceTrackSelection() {
		// Needs a scene object named exactly "EventSystem" that carries an EventSystem component.
		EventSystem eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();

		switch (DataManager.instance.CurrentTrack()) {
		case 0:
			eventSystem.SetSelectedGameObject(selection0);
			break;
		case 1:			
			eventSystem.SetSelectedGameObject(selection1);
			break;
		case 2:			
			eventSystem.SetSelectedGameObject(selection2);
			break;
		}
	}
}
