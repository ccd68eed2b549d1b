/*
 * Drives the police HUD for the post the player is at. AttachPost shows the speed panel and fills
 * in the limit and fine. OnCarStopped and OnPolicemanHit swap to the stop panel with a localized
 * reason and the matching fine. DetachPost hides both panels. Each frame, Update tints an image by
 * the car's speed relative to the limit. The pay and surrender buttons forward to the attached
 * post.
 */
using UnityEngine;
using UnityEngine.UI;
using LocalizationWizard;

public class PoliceUI : MonoBehaviour {

    public bool log;

    [Space]
    public GUIGroup ui;

    [Space]
    public Image image;

    public Text speedText;

    public Text speedLimitText;

    [Space]
    public GUIGroup stopUI;

    public Text reasonText;

    public Text priceText;

    [Space]
    public string speedLimitReasonTextId;

    public string hitPolicemanReasonTextId;

    public Gradient speedColorGradient = new Gradient();

    PolicePost post;

    GameController gameController;

    TextLocalizationManager localization;

    void Awake() {
        // Both panels start inactive until a post is attached.
        ui.gameObject.SetActive(false);
        stopUI.gameObject.SetActive(false);
        localization = FindObjectOfType<TextLocalizationManager>();
        gameController = FindObjectOfType<GameController>();
    }

    void OnEnable() {
        GlobalEvents.onPlayerInCarStateChanged += GlobalEvents_onPlayerInCarStateChanged;
    }

    void OnDisable() {
        GlobalEvents.onPlayerInCarStateChanged -= GlobalEvents_onPlayerInCarStateChanged;
    }

    private void GlobalEvents_onPlayerInCarStateChanged(bool arg1, RCC_EnterExitCar arg2) {
        // Only while a post is attached, the speed panel follows the player's in-car state: shown
        // on entering the car, hidden on leaving it.
        if (post && arg1 != ui.IsShown) ui.SetVisible(arg1);
    }

    public void AttachPost(PolicePost post) {
        if (log) Debug.LogFormat("Attach post : {0}", post.gameObject.name);
        this.post = post;
        ui.Show();
        if (post) {
            // The fine defaults to the speeding ticket. OnPolicemanHit overwrites it with the
            // larger one.
            priceText.text = post.speedLimitTicket.ToString();
            speedText.text = post.limitSpeed.ToString();
        }
    }

    public void DetachPost() {
        if (log) Debug.LogFormat("Detach post : {0}", post.gameObject.name);
        post = null;
        ui.Hide();
        stopUI.Hide();
    }

    public void OnPolicemanHit() {
        priceText.text = post.hitPolicemanTicket.ToString();
        ui.Hide();
        stopUI.Show();
        reasonText.text = localization.GetValue(hitPolicemanReasonTextId);
    }

    public void OnCarStopped() {
        priceText.text = post.speedLimitTicket.ToString();
        ui.Hide();
        stopUI.Show();
        reasonText.text = localization.GetValue(speedLimitReasonTextId);
    }

    void Update() {
        // Skipped once the car is stopped, so the colour and the warning freeze during an arrest.
        if (post != null && post.Car && !post.IsCarStopped && gameController.IsPlayerInCar) {
            // The ratio is 0 at rest and 1 at the limit. For example, 45 against a limit of 90
            // samples the gradient at 0.5.
            image.color = speedColorGradient.Evaluate(post.Car.speed / post.limitSpeed);
            // The over-limit text shows only while the speed is strictly above the limit.
            speedLimitText.enabled = post.Car.speed > post.limitSpeed;
        }
    }

    public void OnPayButtonPressed() {
        if (post) post.PayAndGo();
    }

    public void OnSurrenderButtonPressed() {
        if (post) post.MoveCarToThePoliceStation();
    }

}
