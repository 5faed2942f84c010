/*
 * Pause and Continue set the static paused flag that Zombie and GameScript check, show or hide the
 * panel and raise events.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public static PauseMenu current;
    public static bool paused;
    public GameObject panel;

    public event System.Action OnPause, OnContinue;

    void Awake()
    {
        current = this;
        // Statics outlive scene reloads, so each load starts unpaused.
        paused = false;
    }

    public void Pause()
    {
        paused = true;
        panel.SetActive(true);
        if (OnPause != null) OnPause();
    }

    public void Continue()
    {
        paused = false;
        panel.SetActive(false);
        if (OnContinue != null) OnContinue();
    }
}
