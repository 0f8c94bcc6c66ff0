/*
 * Shows in the attached Text the trackNames entry for DataManager's current track, using index 0
 * when no DataManager instance exists.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class TrackInfo : MonoBehaviour
{
    private Text label;

    public string[] trackNames;
    
    void Start ()
    {
        label = transform.GetComponent<Text>();

	    var trackIndex = 0;

		if (DataManager.instance != null) {
			trackIndex = DataManager.instance.CurrentTrack();
		}

        label.text = trackNames[trackIndex];
    }
}
