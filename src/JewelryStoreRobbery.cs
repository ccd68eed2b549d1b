/*
 * Runs a jewelry store robbery built on ObjectTransportationMission. On start, every Brokable is
 * enabled and the main glass becomes the target, and a help popup is scheduled. Breaking the main
 * glass while the mission is started switches to PLAYING, sounds the alarm, starts the timer and
 * targets each glass case. A broken case exposes its items for pickup. Items put in the trunk are
 * hidden, and a bag appears at the first one. Reset and disable restore the glass, hide the bag
 * and turn the Brokables off again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Links a breakable case to the group of transportable items it holds.
/// </summary>
public class BrokableGlassGroup : Brokable
{
    public TransportableObjectsGroup group;
}

public class JewelryStoreRobbery : ObjectTransportationMission
{
    [Header("Jewelry store robbery")]
    public Transform jewelryStore;
    public Brokable mainGlass;

    [Header("Popup")]
    public string helpMessageTextId;

    [Header("Target")]
    public string smashTargetTextId;
    [Header("Bag")]
    public Transform bagTransform;

    /// <summary>
    /// The bag's starting parent, kept so OnMissionDisable can put the bag back.
    /// </summary>
    private Transform bagOriginRoot;

    private AlarmSystem alarm;

    private BrokableGlassGroup[] brokables = new BrokableGlassGroup[0];

    protected override void Awake()
    {
        base.Awake();

        alarm = jewelryStore.GetComponentInChildren<AlarmSystem>();
        brokables = GetComponentsInChildren<BrokableGlassGroup>();

        alarm.IsOn = false;
        bagOriginRoot = bagTransform.parent;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        mainGlass.onBrokenStateChanged += MainGlass_onBrokenStateChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        mainGlass.onBrokenStateChanged -= MainGlass_onBrokenStateChanged;
    }

    /// <summary>
    /// Breaking the main glass before the mission has started is ignored.
    /// </summary>
    private void MainGlass_onBrokenStateChanged(Brokable broken, bool isBroken)
    {
        if (Started && isBroken)
            OnMainGlassBroken();
    }

    protected override void OnMissionStart()
    {
        base.OnMissionStart();

        var objects = GetComponentsInChildren<Brokable>(true);
        foreach (var brokable in objects)
            brokable.enabled = true;

        StartCoroutine(ShowHelpDialog());
        ApplyTarget(mainGlass.transform, smashTargetTextId, true);

        // The items in each case start with their thumbs hidden, and the cases are watched for
        // breaking. OnMissionEnd removes these subscriptions.
        foreach (var brokable in brokables)
        {
            var transportables = brokable.group.objects;
            foreach (var glass in transportables)
            {
                SetThumbEnabledOf(glass, false);
            }

            brokable.onBrokenStateChanged += OnBrokableGroupBroken;
        }
    }

    protected override void OnMissionEnd(bool success)
    {
        base.OnMissionEnd(success);

        foreach (var brokable in brokables)
        {
            var transportables = brokable.group.objects;
            foreach (var glass in transportables)
            {
                SetThumbEnabledOf(glass, false);
            }

            brokable.onBrokenStateChanged -= OnBrokableGroupBroken;
        }
    }

    /// <summary>
    /// Only the cases in brokables are subscribed, so the cast to BrokableGlassGroup matches. The
    /// items become targets and their thumbs are shown.
    /// </summary>
    private void OnBrokableGroupBroken(Brokable broken, bool isBroken)
    {
        if (isBroken)
        {
            var group = broken as BrokableGlassGroup;

            var transportables = group.group.objects;
            foreach (var glass in transportables)
            {
                ApplyTarget(glass.transform, objectTargetTextId, true, true);
                SetThumbEnabledOf(glass, true);
            }
        }
    }

    protected override void OnMissionReset()
    {
        base.OnMissionReset();

        mainGlass.Reset();
        foreach (var brokable in brokables)
        {
            brokable.Reset();

            var transportables = brokable.group.objects;
            foreach (var glass in transportables)
            {
                glass.model.gameObject.SetActive(true);
            }
        }

        bagTransform.gameObject.SetActive(false);

        var objects = GetComponentsInChildren<Brokable>(true);
        // Brokables stay disabled between missions and are enabled again only in OnMissionStart.
        foreach (var brokable in objects)
            brokable.enabled = false;
    }

    protected override void OnMissionDisable()
    {
        base.OnMissionDisable();
        alarm.IsOn = false;

        bagTransform.gameObject.SetActive(false);
        MoveBagToParentOf(bagOriginRoot);
        var objects = GetComponentsInChildren<Brokable>(true);
        foreach (var brokable in objects)
            brokable.enabled = false;
    }

    /// <summary>
    /// StopAllCoroutines cancels the help popup if the glass breaks within its 30-second wait.
    /// </summary>
    private void OnMainGlassBroken()
    {
        StopAllCoroutines();
        OnMissionStageChanged(Stage.PLAYING);

        alarm.IsOn = true;

        StartMissionTimer();

        foreach (var brokable in brokables)
            ApplyTarget(brokable.transform, smashTargetTextId, true, true);
    }

    protected override void OnObjectPlacedInTrunk(TransportableObject transportableObject)
    {
        base.OnObjectPlacedInTrunk(transportableObject);

        SetThumbEnabledOf(transportableObject, false);
        transportableObject.model.gameObject.SetActive(false);

        // The bag is placed only when it is still hidden. For example, the first item moves it
        // under that item's model parent, and later items leave it there.
        if (!bagTransform.gameObject.activeSelf)
        {
            bagTransform.gameObject.SetActive(true);
            MoveBagToParentOf(transportableObject.model.parent);
        }
    }

    private void SetThumbEnabledOf(TransportableObject transportableObject, bool enabled)
    {
        var thumb = transportableObject.GetComponentInChildren<InteractiveThumb>(true);
        if (thumb)
            thumb.gameObject.SetActive(enabled);
    }

    /// <summary>
    /// SetParent keeps the world pose, but the zeroed local pose puts the bag at the new parent's
    /// origin.
    /// </summary>
    private void MoveBagToParentOf(Transform t)
    {
        bagTransform.SetParent(t);

        bagTransform.localPosition = Vector3.zero;
        bagTransform.localRotation = Quaternion.identity;
    }

    private IEnumerator ShowHelpDialog()
    {
        yield return new WaitForSeconds(30);

        UIPopup.ShowPopup(missionID, helpMessageTextId, true, 8f, 0.2f);
    }
}
