/*
 * Mission with two outcomes, decided by whom the player kills. Killing the victim sets stage to
 * HELP_MAFIA. The body becomes collectable through its thumb, OnVictimCaptured loads it into an
 * open trunk, and the target becomes hucksterEndTrigger. Killing a bandit sets stage to
 * HELP_VICTIM. The surviving bandits turn to face the player, the victim walks to the car and sits
 * at its GirlSitPlace, and the target becomes airportEndTrigger. UpdateTriggers and UpdateHumans
 * recompute the live end trigger, hit flags and camera targets from stage, Started and Finished,
 * and are called after each change.
 */
using System.Collections;
using UnityEngine;

public class VictimMission : Mission {

    public enum MissionState {
        UNDEFINED,
        HELP_VICTIM,
        HELP_MAFIA
    }

    [Header("Victim")]
    public MissionHuman victim;

    [Space]
    public Transform deadVictim;

    [Space]
    public Transform hucksterEndTrigger;
    public Transform airportEndTrigger;

    [Header("Popup trunk")]
    public string titleTextId;

    public string messageTrunkClosedId;

    public string messageTrunkFullId;

    [Header("Target text")]
    public string objectTargetTextId;

    public string destinationTargetTextId;

    [HideInInspector]
    public MissionState stage;

    public MissionHuman[] bandits = new MissionHuman[0];

    [Header("Reward")]
    public int mafiaReward = 500;

    public int victimReward = 1000;

    Transform playerTransform;

    InteractiveThumb victimThumb;

    TrunkItem victimInTrunk;

    /// <summary>
    /// The reward follows the outcome reached: victimReward (1000) for helping the victim,
    /// mafiaReward (500) for helping the mafia, and 0 if neither was reached.
    /// </summary>
    public int Reward {
        get {
            switch (stage) {
                case MissionState.HELP_MAFIA:
                return mafiaReward;
                case MissionState.HELP_VICTIM:
                return victimReward;
            }
            return 0;
        }
    }

    protected override void Awake() {
        base.Awake();
        // Passing true finds the thumb even while it is inactive, which is how OnMissionReset
        // leaves it.
        victimThumb = victim.GetComponentInChildren<InteractiveThumb>(true);
    }

    protected override void OnEnable() {
        base.OnEnable();
        victim.onDead += Victim_onDead;
        foreach (MissionHuman bandit in bandits) {
            bandit.onDead += Bandit_onDead;
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        victim.onDead -= Victim_onDead;
        foreach (MissionHuman bandit in bandits) {
            bandit.onDead -= Bandit_onDead;
        }
    }

    protected override void OnMissionStart() {
        stage = MissionState.UNDEFINED;
        UpdateTriggers();
        UpdateHumans();
        // Subscribed at start and removed in OnMissionEnd, so the victim's arrival counts only
        // while the mission runs.
        victim.onReachDestination += Victim_onReachDestination;
        // playerTransform is the car's enter-exit transform while the player drives, otherwise the
        // player's body. The in-car handler keeps it current, and the bandits aim at it.
        playerTransform = gameController.CurrentCar.enterExit.isPlayerIn ? gameController.CurrentCar.enterExit.transform : gameController.player.transform;
        GlobalEvents.onPlayerInCarStateChanged += GlobalEvents_onPlayerInCarStateChanged;
    }

    protected override void OnReward() {
        if (ui.finalReward) ui.finalReward.text = Reward.ToString();
        if (money) money.AddMoney(Reward);
    }

    protected override void OnMissionReset() {
        // Victim_onReachDestination parents the victim to the car seat, so a reset moves it back
        // under the mission first.
        victim.transform.SetParent(transform);
        victim.gameObject.SetActive(true);
        victim.Reset();
        foreach (MissionHuman bandit in bandits) {
            bandit.Reset();
        }
        deadVictim.gameObject.SetActive(false);
        victimThumb.gameObject.SetActive(false);
        UpdateHumans();
    }

    protected override void OnMissionDisable() {
        foreach (MissionHuman bandit in bandits) {
            bandit.SetStage(AnimationUtil.STAGE_IDLE);
        }
        deadVictim.gameObject.SetActive(false);
        victim.gameObject.SetActive(false);
        UpdateHumans();
    }

    protected override void OnMissionEnd(bool success) {
        victim.onReachDestination -= Victim_onReachDestination;
        GlobalEvents.onPlayerInCarStateChanged -= GlobalEvents_onPlayerInCarStateChanged;
        deadVictim.gameObject.SetActive(false);
        // If the body was loaded into a trunk, Get is called with the mission's transform and the
        // reference is cleared.
        if (victimInTrunk) {
            victimInTrunk.Get(transform);
            victimInTrunk = null;
        }
    }

    public void OnVictimCaptured() {
        // The body can be loaded only while the current car's trunk is open. Otherwise a popup
        // explains why.
        if (gameController.CurrentCar.behaviour.IsCarPartOpened(CarPartType.TRUNK)) {
            ApplyTarget(hucksterEndTrigger, destinationTargetTextId, true, false);
            victim.gameObject.SetActive(false);
            deadVictim.gameObject.SetActive(true);
            // The live victim is hidden and the separate deadVictim object is the one put in the
            // trunk.
            victimInTrunk = CarTrunk.PutNext(deadVictim.gameObject);
        } else {
            UIPopup.ShowPopup(titleTextId, messageTrunkClosedId, true, 8, 0.2f);
        }
    }

    void Victim_onDead(MissionHuman human) {
        stage = MissionState.HELP_MAFIA;
        UpdateTriggers();
        UpdateHumans();
        foreach (MissionHuman bandit in bandits) {
            bandit.SetStage(AnimationUtil.STAGE_IDLE);
        }
        // The bandits calm down, and the target moves to the victim's body for pickup.
        ApplyTarget(victim.transform, objectTargetTextId, true, false);
    }

    void Bandit_onDead(MissionHuman human) {
        // Only the first bandit death picks the branch and starts the coroutine. Later deaths only
        // refresh the triggers and humans.
        if (stage != MissionState.HELP_VICTIM) {
            stage = MissionState.HELP_VICTIM;
            StartCoroutine(MakeBanditsEngry());
            CarPart doorFR = gameController.CurrentCar.behaviour.Get(CarPartType.DOOR_FR);
            if (doorFR) {
                // The victim walks to a point half a unit to the right of the front-right door, or
                // to the car's position if the car has no such door.
                victim.MoveTo(doorFR.transform.position + (doorFR.transform.right * 0.5f));
            } else {
                victim.MoveTo(gameController.CurrentCar.controller.transform.position);
            }
        }
        UpdateTriggers();
        UpdateHumans();
    }

    void Victim_onReachDestination(MissionHuman human) {
        GirlSitPlace girlSitPlace = gameController.CurrentCar.controller.GetComponentInChildren<GirlSitPlace>();
        // Seats the victim by parenting it to the car's GirlSitPlace with zero local position and
        // rotation.
        victim.SetStage(AnimationUtil.STAGE_SIT);
        victim.transform.SetParent(girlSitPlace.transform);
        victim.transform.localPosition = Vector3.zero;
        victim.transform.localRotation = Quaternion.identity;
        ApplyTarget(airportEndTrigger, destinationTargetTextId, true, false);
    }

    void UpdateTriggers() {
        airportEndTrigger.gameObject.SetActive(stage == MissionState.HELP_VICTIM);
        hucksterEndTrigger.gameObject.SetActive(stage == MissionState.HELP_MAFIA);
    }

    void UpdateHumans() {
        // The victim can be hit only before an outcome is chosen. Bandits stay hittable on the
        // victim outcome too.
        victim.hittable = Started && !Finished && stage == MissionState.UNDEFINED;
        // The thumb for collecting the body shows only while the mission runs and the victim is
        // dead.
        victimThumb.gameObject.SetActive(Started && !Finished && victim.IsDead);
        SetTargetEnabled(victim.transform, Started && !Finished && stage == MissionState.UNDEFINED);
        foreach (MissionHuman bandit in bandits) {
            bandit.hittable = Started && !Finished && stage != MissionState.HELP_MAFIA;
            SetTargetEnabled(bandit.transform, Started && !Finished && stage == MissionState.UNDEFINED);
        }
    }

    void SetTargetEnabled(Transform root, bool enabled) {
        CameraTarget target = root.GetComponentInChildren<CameraTarget>(true);
        if (target) target.gameObject.SetActive(enabled);
    }

    /// <summary>
    /// Sets every living bandit to the angry stage. Then, every 0.1 s while the mission runs, it
    /// turns each living bandit to face playerTransform. When the mission stops, the survivors go
    /// back to idle.
    /// </summary>
    IEnumerator MakeBanditsEngry() {
        foreach (MissionHuman bandit in bandits) {
            if (!bandit.IsDead) bandit.SetStage(AnimationUtil.STAGE_ENGRY);
        }
        while (Started && !Finished) {
            foreach (MissionHuman bandit in bandits) {
                if (!bandit.IsDead) {
                    Vector3 rot = Quaternion.LookRotation(playerTransform.position - bandit.transform.position).eulerAngles;
                    // Pitch and roll are zeroed so bandits only turn about the vertical axis and
                    // stay upright even if the player is above them.
                    rot.x = rot.z = 0;
                    bandit.transform.rotation = Quaternion.Euler(rot);
                }
            }
           yield return new WaitForSeconds(0.1f);
        }
        foreach (MissionHuman bandit in bandits) {
            if (!bandit.IsDead) bandit.SetStage(AnimationUtil.STAGE_IDLE);
        }
    }

    private void GlobalEvents_onPlayerInCarStateChanged(bool arg1, RCC_EnterExitCar arg2) {
        // arg1 true means the player got into a car, so that car's enter-exit transform becomes
        // the aim point.
        playerTransform = arg1 ? arg2.transform : gameController.player.transform;
    }

}
