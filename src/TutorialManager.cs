/*
 * Runs a step-by-step tutorial driven by calls from the ship scripts as the player shoots, swipes,
 * turns and uses a bomb. state advances only from the step just before it, so steps must be done
 * in order. Each step fades the old message out, swaps in messages[state] and fades it back in.
 * Progress is stored in DataManager: 0 starts the basic steps, 1 jumps to the bomb step, and any
 * other value shows nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

    
   

    /// <summary>
    /// Indexed by state from 0 to 4, so it needs at least five entries.
    /// </summary>
    public string[] messages;
    public Text textZone;
    public bool active = false;
    int state = 0;

    /// <summary>
    /// LeanTween's estimated time runs the fades on unscaled time, so they still play while the
    /// game is paused.
    /// </summary>
    bool useEstimatedTime = true;

    // Use this for initialization
    void Start () {
	    if(DataManager.instance != null)
        {
            if(DataManager.instance.TutorialStep() == 0)
            {
                Invoke("ActivateBasic", 2);
            }
            else if(DataManager.instance.TutorialStep() == 1)
            {
                Invoke("ActivateAdvance", 2);
            }
        }
	}
	

    public void ActivateBasic()
    {
        active = true;
        state = 0;
        // The text swaps at once; only the alpha fades, with the fade-in starting half a second
        // later.
        LeanTween.alpha(textZone.rectTransform, 0.0f, 1f).setUseEstimatedTime(useEstimatedTime);
        textZone.text = messages[state];
        LeanTween.alpha(textZone.rectTransform, 1f, 1f).setDelay(0.5f).setUseEstimatedTime(useEstimatedTime);

    }

    public void ShootStepDone()
    {
        if (active && state == 0)
        {
            state = 1;
            LeanTween.alpha(textZone.rectTransform, 0.0f, 1f).setUseEstimatedTime(useEstimatedTime);
            textZone.text = messages[state];
            LeanTween.alpha(textZone.rectTransform, 1f, 1f).setDelay(0.5f).setUseEstimatedTime(useEstimatedTime);

        }
    }

    public void SwipeUpStepDone()
    {
        if (active && state == 1)
        {
            state = 2;
            LeanTween.alpha(textZone.rectTransform, 0.0f, 1f).setUseEstimatedTime(useEstimatedTime);
            textZone.text = messages[state];
            LeanTween.alpha(textZone.rectTransform, 1f, 1f).setDelay(0.5f).setUseEstimatedTime(useEstimatedTime);
        }
    }

    public void SwipeDownStepDone()
    {
        if (active && state == 2)
        {
            state = 3;
            LeanTween.alpha(textZone.rectTransform, 0.0f, 1f).setUseEstimatedTime(useEstimatedTime);
            textZone.text = messages[state];
            LeanTween.alpha(textZone.rectTransform, 1f, 1f).setDelay(0.5f).setUseEstimatedTime(useEstimatedTime);
        }
    }

    public void ChangeDirectionStepDone()
    {
        if (active && state == 3)
        {
            state = 4;
            LeanTween.alpha(textZone.rectTransform, 0.0f, 1f).setUseEstimatedTime(useEstimatedTime);
            textZone.text = messages[state];
            LeanTween.alpha(textZone.rectTransform, 1f, 1f).setDelay(0.5f).setUseEstimatedTime(useEstimatedTime);

            // Stored in memory before the advanced part starts, which clears the text until a bomb
            // is picked up.
            DataManager.instance.SetTutorialStep(1);
            
            ActivateAdvance();
        }
    }

    public void ActivateAdvance()
    {
        active = true;
        state = 4;
        textZone.text = string.Empty;
    }

    public void DetonateBombStepInit()
    {
        if (active && state == 4)
        {
            // Shows messages[4] when a bomb is picked up. state stays at 4, so detonating a bomb
            // finishes the tutorial.
            textZone.text = messages[state];
            LeanTween.alpha(textZone.rectTransform, 1f, 1f).setDelay(0.5f).setUseEstimatedTime(useEstimatedTime);
        }
    }

    public void DetonateBombStepDone()
    {
        if (active && state == 4)
        {
            LeanTween.alpha(textZone.rectTransform, 0.0f, 1f).setUseEstimatedTime(useEstimatedTime);
            textZone.text = string.Empty;
            // Once inactive, every later step call is ignored, and the stored step 2 makes later
            // runs skip the tutorial.
            active = false;
            state = 5;

            DataManager.instance.SetTutorialStep(2);
        }
    }
}
