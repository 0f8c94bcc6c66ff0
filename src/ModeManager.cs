/*
 * Stores a chosen mode in DataManager, then shows the selection object for the mode read back and
 * hides the other.
 */
using UnityEngine;

public class ModeManager : MonoBehaviour {
	
	public GameObject selection0;
	public GameObject selection1;

	public void NewMode(int newMode) {
		DataManager.instance.NewMode(newMode);

		ShowModeSelection();
	}

	private void ShowModeSelection() {
		// Any mode other than 0 or 1 leaves both objects as they were.
		switch (DataManager.instance.CurrentMode()) {
		case 0:
			selection0.SetActive(true);
			selection1.SetActive(false);
			break;
		case 1:
			selection0.SetActive(false);
			selection1.SetActive(true);
			break;
		}
	}
}
