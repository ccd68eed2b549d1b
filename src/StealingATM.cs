/*
 * Timed mission where the player hitches a trailer, loads an ATM into it and drives to an end
 * trigger. The trailer's connection event moves the camera target between trailer, ATM and
 * destination. Loading the ATM reparents it into the trailer's container and starts the mission
 * timer. UpdateObjects derives the thumbs and end-trigger visibility from Started, Finished, the
 * connection and IsAtmInTrailer. Ending the mission detaches the trailer and puts both objects
 * back at the poses cached in Awake.
 */
using UnityEngine;

public class StealingATM : TimedMission
{
    [Space]
    public Trailer trailer;
    public InteractiveObject atm;

    [Space]
    public Transform stealedAtmContainer;
    public Transform endTrigger;

    [Header("Target")]
    public string atmTargetTextId;
    public string trailerTargetTextId;
    public string destinationTargetTextId;

    private InteractiveThumb trailerThumb;
    private InteractiveThumb atmThumb;

    private Vector3 trailerPos;
    private Vector3 atmPos;

    private Quaternion trailerRot;
    private Quaternion atmRot;

    protected bool IsAtmInTrailer { get; private set; }

    [Header("Stealing ATM")]
    public int reward = 4000;

    protected override void Awake()
    {
        base.Awake();

        trailerThumb = trailer.GetComponentInChildren<InteractiveThumb>();
        atmThumb = atm.GetComponentInChildren<InteractiveThumb>();
        trailerPos = trailer.transform.position;
        trailerRot = trailer.transform.rotation;

        atmPos = atm.transform.position;
        atmRot = atm.transform.rotation;

        atm.onInteract.AddListener(OnAtmInteract);
    }

    /// <summary>
    /// Reconnecting after the ATM is loaded points straight to the destination. Any disconnect
    /// points back to the trailer.
    /// </summary>
    private void Trailer_onConnectionStateChanged(Trailer trailer, bool connected)
    {
        if (connected)
        {
            if (IsAtmInTrailer)
            {
                ApplyTarget(endTrigger.transform, destinationTargetTextId, true, false);
            }
            else
            {
                ApplyTarget(atm.transform, atmTargetTextId, true, false);
            }
        }
        else
        {
            ApplyTarget(trailer.transform, trailerTargetTextId, true, false);
        }

        UpdateObjects();
    }

    private void OnAtmInteract()
    {
        // The ATM can be loaded only while the trailer is connected, and only once per mission.
        if (trailer.IsConnected & !IsAtmInTrailer)
        {
            IsAtmInTrailer = true;

            MoveAtm(stealedAtmContainer, stealedAtmContainer.position, stealedAtmContainer.rotation);

            UpdateObjects();

            // The mission timer starts only when the ATM is loaded, not at mission start.
            StartMissionTimer();

            ApplyTarget(endTrigger.transform, destinationTargetTextId, true, false);
        }
    }

    protected override void OnMissionStart()
    {
        base.OnMissionStart();

        // IsAtmInTrailer is cleared here rather than at mission end, so it still holds its last
        // value between runs.
        IsAtmInTrailer = false;

        UpdateObjects();

        // Subscribed on each start and removed in OnMissionEnd, so start and end calls need to
        // alternate.
        trailer.onConnectionStateChanged += Trailer_onConnectionStateChanged;

        ApplyTarget(trailer.transform, trailerTargetTextId, true, false);
    }

    protected override void OnMissionEnd(bool success)
    {
        base.OnMissionEnd(success);
        if (trailer.IsConnected) trailer.Connection.Disconnect(transform);

        trailer.transform.position = trailerPos;
        trailer.transform.rotation = trailerRot;

        UpdateObjects();

        // The ATM goes back under this mission object at its original pose, undoing its parenting
        // to the trailer container.
        MoveAtm(transform, atmPos, atmRot);

        trailer.onConnectionStateChanged -= Trailer_onConnectionStateChanged;
    }

    protected override void OnMissionReset()
    {
        atm.gameObject.SetActive(true);

        UpdateObjects();
    }

    protected override void OnMissionDisable()
    {
        atm.gameObject.SetActive(false);
    }

    private void UpdateObjects()
    {
        // The ATM thumb appears only during a running mission, with the trailer connected and the
        // ATM not yet loaded.
        atmThumb.gameObject.SetActive(Started && !Finished && !IsAtmInTrailer && trailer.IsConnected);
        trailerThumb.gameObject.SetActive(Started && !Finished);

        // The end trigger is active only with the ATM loaded and the trailer still attached, so
        // unhitching hides the goal.
        endTrigger.gameObject.SetActive(trailer.IsConnected && IsAtmInTrailer);
    }

    protected override void OnReward()
    {
        if (ui.finalReward)
        {
            ui.finalReward.text = reward.ToString();
        }

        if (money)
        {
            money.AddMoney(reward);
        }
    }

    public override void OnPlayerInMissionTrigger(MissionTrigger.Type type, bool inTrigger)
    {
        base.OnPlayerInMissionTrigger(type, inTrigger);

        if (inTrigger && type == MissionTrigger.Type.TARGET)
        {
            if (ui.reward)
            {
                ui.reward.text = reward.ToString();
            }
        }
    }

    /// <summary>
    /// The position and rotation are set after reparenting, so they are world values.
    /// </summary>
    private void MoveAtm(Transform parent, Vector3 pos, Quaternion rot)
    {
        atm.transform.SetParent(parent);

        atm.transform.position = pos;
        atm.transform.rotation = rot;
    }
}
