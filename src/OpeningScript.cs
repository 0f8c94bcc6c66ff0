/*
 * Shows a splash logo after 2.5 seconds, grows it, waits 2 seconds, then loads the next scene in
 * build order. Escape or joystick button 10 skips straight to loading. The coroutine and Update
 * share state, and only the value 4 triggers the load.
 */
using UnityEngine;
using System.Collections;

public class OpeningScript : MonoBehaviour
{
    private int state;
    private bool escape;
    public GameObject mainCamera;

    void Start()
    {
        state = 0;
        escape = false;
        StartCoroutine(GoToMainMenu());
    }

    IEnumerator GoToMainMenu()
    {
        yield return new WaitForSeconds(2.5f);

        state = 1;
        GameObject logo = GameObject.Find("ValrivelGames");
        logo.transform.localScale = Vector3.zero;
        SpriteRenderer renderer = logo.GetComponent<SpriteRenderer>();
        renderer.enabled = true;
        // Starting from zero, adding 0.01 per step reaches 0.45 after about 45 steps, and each
        // step waits at least one frame.
        while (logo.transform.localScale.x < 0.45f)
        {
            logo.transform.localScale += new Vector3(0.01f, 0.01f, 0.0f);
            yield return new WaitForSeconds(0.01f);
        }

        state = 3;
        yield return new WaitForSeconds(2f);
        state = 4;
    }

    void Update()
    {
        if (!escape)
        {
            escape = Input.GetKeyDown(KeyCode.Escape);
            escape |= Input.GetKeyDown(KeyCode.Joystick1Button10);
        }

        if (escape)
            state = 4;

        if (state == 4)
            Application.LoadLevel(Application.loadedLevel + 1);
    }
}
