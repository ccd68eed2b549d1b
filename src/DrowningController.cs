/*
 * Turns two flags, set by surface and underwater trigger zones, into a drowning state. Once
 * drowningTime seconds pass in that state without another flag update, it marks the player
 * drowned, shows the drowned UI, raises the global drowned event and fades audio out. Each update
 * is broadcast through a static event that the drowning UI listens to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrowningController : MonoBehaviour {

    public delegate void DrowningDelegate(bool isDrowning, DrowningController controller);
    /// <summary>
    /// Called when the drowning state has changed.
    /// </summary>
    public static event DrowningDelegate onPlayerDrowningStateChanged;

    public bool IsPlayerAboveWater { get; private set; }
    public bool IsPlayerUnderWater { get; private set; }
    public bool IsPlayerDrowned { get; private set; }

    public LayerMask playerLayer = 0;
    public LayerMask carLayer = 0;

    [Space]
    public GUIGroup drownedUI;

    [Space()]
    public float drowningTime = 5f;
    /// <summary>
    /// True only inside the underwater zone and outside the surface zone: entering underwater while
    /// still touching the surface zone gives false, and then leaving the surface zone gives true.
    /// </summary>
    public bool IsPlayerDrowning { get { return IsPlayerUnderWater && !IsPlayerAboveWater; } }
    public float DrowningTimer { get; private set; }
    public float DrowningProgress { get { return DrowningTimer / drowningTime; } }

    GameController gameController;

    // Current collider which set the state.
    Collider drowningCollider;

    void OnEnable() {
        gameController = FindObjectOfType<GameController>();

        drownedUI.gameObject.SetActive(false);
        IsPlayerDrowned = false;
        IsPlayerAboveWater = false;
        IsPlayerUnderWater = false;
        drowningCollider = null;
    }
    
    public void OnPlayerUnderWater(bool isUnderWater, Collider c) {
        // Car-layer contacts count only while the player is in a car.
        if (Utilities.IsMaskContainsLayer(carLayer, c.gameObject.layer) && !gameController.IsPlayerInCar)
            return;

        IsPlayerUnderWater = isUnderWater;
        UpdateDrowningState();
    }

    public void OnPlayerAboveWater(bool isAboveWater, Collider c) {
        if (Utilities.IsMaskContainsLayer(carLayer, c.gameObject.layer) && !gameController.IsPlayerInCar)
            return;

        IsPlayerAboveWater = isAboveWater;
        UpdateDrowningState();
    }

    void UpdateDrowningState() {
        // Any flag update, even one that leaves the state unchanged, zeroes the timer and cancels
        // a pending drowned coroutine, so the full countdown starts again.
        DrowningTimer = 0f;
        StopAllCoroutines();

        if (IsPlayerDrowning) {
            StartCoroutine(SetPlayerDrownedDelayed());
        }
        if (onPlayerDrowningStateChanged != null) {
            onPlayerDrowningStateChanged(IsPlayerDrowning, this);
        }
    }

    // Called when the drowning process is complete.
    void SetPlayerDrowned() {
        IsPlayerDrowned = true;
        drownedUI.Show();
        GlobalEvents.OnPlayerDrowned();
    }

    void Update() {
        if (!IsPlayerDrowned && IsPlayerDrowning)
            DrowningTimer += Time.deltaTime;

        if (IsPlayerDrowned) {
            // Once drowned, volume drops by one per second of scaled time; OnDisable sets it back
            // to 1.
            AudioListener.volume -= Time.deltaTime;
        }
    }

    void OnDisable() {
        AudioListener.volume = 1f;
    }

    IEnumerator SetPlayerDrownedDelayed() {
        yield return new WaitForSeconds(drowningTime);
        SetPlayerDrowned();
    }
}
