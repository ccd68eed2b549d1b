/*
 * Pauses and resumes the game by setting the time scale, the pause UI and the global audio volume,
 * and publishes each change through a static flag and event. The game starts unpaused and pauses
 * itself when the application loses focus.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the logic associated with the game "Pause" mode.
/// </summary>
public class GamePause : MobileBehaviour {
    public delegate void PauseDelegate(bool isGamePaused);
    public static event PauseDelegate onGamePaused;

    public static bool Paused { get; private set; }

    public RectTransform pauseUI;

    [Space]
    [Range(0, 1)]
    public float audioVolumeAtPause;

    [Space]
    public bool pauseInMultiplayer;

    [Space]
    public bool OnLostFocusInEditor = true;

    void Awake() {
        SetPause(false);
    }

    /// <summary>
    /// Sets game environment mode.
    /// </summary>
    /// <param name="value">
    /// New environment value.
    /// </param>
    public void SetPause(bool value) {
        Paused = value;
        // While connected to Photon, time freezes only if pauseInMultiplayer is set; otherwise the
        // pause UI shows but the game keeps running.
        if (PhotonNetwork.connected) {
            Time.timeScale = value && pauseInMultiplayer ? 0f : 1f;
        } else {
            Time.timeScale = value ? 0f : 1f;
        }
        pauseUI.gameObject.SetActive(value);
        AudioListener.volume = value ? audioVolumeAtPause : 1f;

        if (onGamePaused != null) {
            onGamePaused(value);
        }
    }

    protected override void OnApplicationFocus(bool focused) {
        base.OnApplicationFocus(focused);

        // An existing pause or a visible on-screen keyboard leaves the state unchanged.
        if (!focused && !Paused && !TouchScreenKeyboard.visible) {
            SetPause(true);
        }
    }
}
