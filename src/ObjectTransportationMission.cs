/*
 * Runs a timed mission in which the player loads TransportableObjects into the car trunk and earns
 * rewardPerObject for each one loaded. Interacting with an object calls OnObjectCaptured, which
 * needs an open trunk and a free slot. It records the slot against the object and hides the
 * object, and the first load moves the target to endTrigger. Ending the mission takes the models
 * back out of the trunk and shows every object again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectTransportationMission : TimedMission
{
    [Space]
    public Transform endTrigger;

    [Header("Popup trunk")]
    public string titleTextId;
    public string messageTrunkClosedId;
    public string messageTrunkFullId;

    [Header("Target text")]
    public string objectTargetTextId;
    public string destinationTargetTextId;

    [Header("Object transportation mission")]
    public int rewardPerObject = 500;
    [Space]
    public bool applyTargetsAtStart = true;

    TransportableObject[] objects = new TransportableObject[0];
    Dictionary<TrunkItem, TransportableObject> objectsInTrunk = new Dictionary<TrunkItem, TransportableObject>();
    public int CapturedObjects
    {
        get
        {
            return objectsInTrunk.Count;
        }
    }

    protected override void OnEnable()
    {
        objects = GetComponentsInChildren<TransportableObject>(true);
        base.OnEnable();
    }

    public override void OnPlayerInMissionTrigger(MissionTrigger.Type type, bool inTrigger)
    {
        // Shows the per-object rate whenever the player enters or leaves a mission trigger.
        ui.reward.text = rewardPerObject.ToString();
        base.OnPlayerInMissionTrigger(type, inTrigger);
    }

    protected override void OnMissionReset()
    {

    }

    protected override void OnMissionEnd(bool success)
    {
        base.OnMissionEnd(success);
        foreach (TrunkItem trunkItem in objectsInTrunk.Keys)
            trunkItem.Get(objectsInTrunk[trunkItem].transform);
        foreach (TransportableObject to in objects)
            to.gameObject.SetActive(true);
        objectsInTrunk.Clear();
    }

    protected override void OnMissionDisable()
    {
    }

    protected override void OnMissionStart()
    {
        base.OnMissionStart();
        if(applyTargetsAtStart)
        {
            foreach (TransportableObject to in objects)
                ApplyTarget(to.transform, objectTargetTextId, true, true);
        }
    }

    public virtual void OnObjectCaptured(TransportableObject transportableObject)
    {
        if (!Started || Finished)
            return;

        if(!gameController.CurrentCar.behaviour.IsCarPartOpened(CarPartType.TRUNK))
        {
            UIPopup.ShowPopup(titleTextId, messageTrunkClosedId);
            return;
        }

        if(CarTrunk)
        {
            TrunkItem trunkItem = CarTrunk.PutNext(transportableObject.model.gameObject);
            if(trunkItem)
            {
                // Checked before Add, so the destination target is applied only on the first load.
                if(CapturedObjects == 0)
                    ApplyTarget(endTrigger, destinationTargetTextId, true, true);

                objectsInTrunk.Add(trunkItem, transportableObject);
                OnObjectPlacedInTrunk(transportableObject);
            }
            else
            {
                // PutNext returned no slot, which is treated here as a full trunk.
                UIPopup.ShowPopup(titleTextId, messageTrunkFullId);
            }
        }
    }

    protected virtual void OnObjectPlacedInTrunk(TransportableObject transportableObject)
    {
        transportableObject.gameObject.SetActive(false);
    }

    protected override void OnReward()
    {
        if (ui.finalReward)
            ui.finalReward.text = (CapturedObjects * rewardPerObject).ToString();
        if (money)
            money.AddMoney(CapturedObjects * rewardPerObject);
    }
}
