/*
 * Shows in the attached Text the modeNames entry for DataManager's current mode, using index 0
 * when no DataManager instance exists.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class ModeInfo : MonoBehaviour
{
    private Text label;

    public string[] modeNames;
    
    void Start ()
    {
        label = transform.GetComponent<Text>();
        
        var modeIndex = 0;
        
        if (DataManager.instance != null)
        {
            modeIndex = DataManager.instance.CurrentMode();
        }
        
        label.text = modeNames[modeIndex];
    }
}
