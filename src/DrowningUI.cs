/*
 * Shows the drowning panel while a DrowningController reports drowning, and on each GUI pass fills
 * an image with the elapsed fraction and prints the remaining seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrowningUI : MonoBehaviour {

    public GUIGroup ui;

    [Space()]
    public Image drowningImage;
    public Text timerText;

    DrowningController controller;

    void Awake() {

    }

    void OnEnable() {
        ui.gameObject.SetActive(false);
        DrowningController.onPlayerDrowningStateChanged += DrowningController_onPlayerDrowningStateChanged;
    }

    void OnDisable() {
        DrowningController.onPlayerDrowningStateChanged -= DrowningController_onPlayerDrowningStateChanged;
    }

    void DrowningController_onPlayerDrowningStateChanged(bool isDrowning, DrowningController controller) {
        ui.SetVisible(isDrowning);
        // Keeping the controller only while drowning stops the OnGUI updates once the state
        // clears.
        this.controller = isDrowning ? controller : null;
    }

    void OnGUI() {
        if (controller != null && !controller.IsPlayerDrowned) {
            drowningImage.fillAmount = controller.DrowningProgress;
            // Remaining time to one decimal, e.g. 5 - 1.26 = 3.74 shows "3.7".
            timerText.text = string.Format("{0:0.0}", controller.drowningTime - controller.DrowningTimer);
        }
    }
}
