using UnityEngine;

/// <summary>
/// The scene's panels. CloseCurrent hides the one that is open.
/// </summary>
public class PanelManager : MonoBehaviour
{
    public GameObject[] panels;

    public void CloseCurrent()
    {
        foreach (GameObject panel in panels)
        {
            if (panel.activeSelf)
            {
                panel.SetActive(false);
                return;
            }
        }
    }
}
