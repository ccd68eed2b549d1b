/*
 * Timed mission in which the player hooks up a trailer and hauls it to endTrigger for a fixed
 * reward. The mission target follows the trailer's connection state. While disconnected, it points
 * at the trailer's interactive thumb. While connected, it points at endTrigger, which is active
 * only then. Awake records the trailer's starting pose so that disabling the mission can put it
 * back. A reset holds the trailer kinematic, and the start lets physics move it again.
 */
using UnityEngine;

public class TrailerTransportation : TimedMission {

    [Header("Trailer transportation")]
    public Trailer trailer;

    [Header("Target")]
    public Transform endTrigger;

    [Space]
    public string trailerTargetTextId;

    public string destinationTargetTextId;

    [Header("Reward")]
    public int reward = 1000;

    Vector3 originTrailerPos;
    Quaternion originTrailerRot;

    TrailerInteractiveThumb thumb;

    Rigidbody trailerRigidbody;

    protected override void Awake() {
        base.Awake();
        // Captured once, before anything can move the trailer, so OnMissionDisable restores the
        // scene pose.
        originTrailerPos = trailer.transform.position;
        originTrailerRot = trailer.transform.rotation;
        thumb = trailer.GetComponentInChildren<TrailerInteractiveThumb>();
        trailerRigidbody = trailer.GetComponent<Rigidbody>();
    }

    private void Trailer_onConnectionStateChanged(Trailer trailer, bool connected) {
        endTrigger.gameObject.SetActive(connected);
        // Earlier targets are cleared first, so only one target is shown after each connect or
        // disconnect.
        ClearTargets();
        if (connected) {
            // Once connected, endTrigger becomes the destination.
            ApplyTarget(endTrigger, destinationTargetTextId, true, false);
        } else {
            ApplyTarget(thumb.transform, trailerTargetTextId, true, false);
        }
    }

    protected override void OnMissionDisable() {
        trailer.gameObject.SetActive(false);
        trailer.transform.position = originTrailerPos;
        trailer.transform.rotation = originTrailerRot;
    }

    protected override void OnMissionStart() {
        base.OnMissionStart();
        trailerRigidbody.isKinematic = false;
        // The end trigger stays hidden until the trailer is connected.
        endTrigger.gameObject.SetActive(false);
        thumb.gameObject.SetActive(true);
        ApplyTarget(thumb.transform, trailerTargetTextId, true, false);
    }

    protected override void OnMissionEnd(bool success) {
        base.OnMissionEnd(success);
        // A trailer still connected when the mission ends, whether won or failed, is disconnected.
        if (trailer.IsConnected) trailer.Connection.Disconnect(transform);
    }

    protected override void OnMissionReset() {
        thumb.gameObject.SetActive(false);
        trailer.gameObject.SetActive(true);
        // The trailer is held kinematic in place until OnMissionStart releases it.
        trailerRigidbody.isKinematic = true;
    }

    protected override void OnReward() {
        if (ui.finalReward) ui.finalReward.text = reward.ToString();
        if (money) money.AddMoney(reward);
    }

    public override void OnPlayerInMissionTrigger(MissionTrigger.Type type, bool inTrigger) {
        base.OnPlayerInMissionTrigger(type, inTrigger);
        if (inTrigger) {
            switch (type) {
                case MissionTrigger.Type.START:
                // The reward is shown when the player enters the start trigger, before the mission
                // begins.
                ui.reward.text = reward.ToString();
                break;
            }
        }
    }
    
    protected override void OnEnable() {
        base.OnEnable();
        // The connection handler is attached only while this component is enabled and removed in
        // OnDisable.
        trailer.onConnectionStateChanged += Trailer_onConnectionStateChanged;
    }

    protected override void OnDisable() {
        base.OnDisable();
        trailer.onConnectionStateChanged -= Trailer_onConnectionStateChanged;
    }

}
