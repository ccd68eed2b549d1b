/*
 * Runs a pickup-and-deliver mission around a randomly chosen girl character. A reset picks a girl
 * from one pool per prefab, may move the start and end points to two different GirlPosition
 * markers, and prices the trip by the distance between the triggers. While the player is in the
 * activator trigger, a car horn starts the mission. The girl then walks to the car. On arrival she
 * is parented to the car's GirlSitPlace and the end trigger becomes the target. When the mission
 * ends she is placed at girlEnd, and OnReward pays the computed Reward.
 */
using UnityEngine;

public class GirlMission : Mission
{
    [Header("Girl mission")]
    public int costPerKM = 100;
    [Space]
    public GameObject[] girlPrefabs = new GameObject[0];
    [Space]
    public Transform girlStart;
    public Transform girlEnd;

    public Transform startTrigger;
    public Transform endTrigger;
    [Space]
    public string destinationTargetTextId;
    [Space]
    public LayerMask carLayer = 0;

    /// <summary>
    /// Set only in InitializeGirl, so it is the price of the current route. It is also shown by the
    /// UI in the trigger and reward panels.
    /// </summary>
    public int Reward { get; private set; }

    private MissionHuman girl;

    private PrefabPool[] prefabPools = new PrefabPool[0];
    private GirlPosition[] positions = new GirlPosition[0];

    /// <summary>
    /// One PrefabPool per entry of girlPrefabs, plus every GirlPosition below this object, gathered
    /// once for later resets.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        positions = GetComponentsInChildren<GirlPosition>();

        prefabPools = PrefabPool.CreatePoolArray(girlPrefabs);
    }
    
    /// <summary>
    /// The girl walks to a point 0.5 units to the right of the front-right door, or to the car's
    /// origin if it has no such door. Her colliders stay off until the mission ends or resets.
    /// </summary>
    protected override void OnMissionStart()
    {
        var doorFR = gameController.CurrentCar.behaviour.Get(CarPartType.DOOR_FR);
        if (doorFR)
        {
            girl.MoveTo(doorFR.transform.position + doorFR.transform.right*0.5f);
        }
        else
        {
            girl.MoveTo(gameController.CurrentCar.controller.transform.position);
        }
        
        EnableGirlColliders(false);
        startTrigger.gameObject.SetActive(false);
    }

    /// <summary>
    /// GirlSitPlace is searched among inactive children too. MoveTo parents her to it, so she rides
    /// along with the car.
    /// </summary>
    private void Girl_onReachDestination(MissionHuman human)
    {
        var sit = gameController.CurrentCar.controller.GetComponentInChildren<GirlSitPlace>(true);
        MoveTo(sit.transform);

        girl.SetStage(AnimationUtil.STAGE_SIT);
        ApplyTarget(endTrigger, destinationTargetTextId, true);
    }

    /// <summary>
    /// Subscribes to the horn while the player is inside the activator and unsubscribes on leaving,
    /// so honking elsewhere does nothing.
    /// </summary>
    public override void OnPlayerInMissionTrigger(MissionTrigger.Type type, bool inTrigger)
    {
        base.OnPlayerInMissionTrigger(type, inTrigger);

        ui.reward.text = Reward.ToString();

        if (type == MissionTrigger.Type.ACTIVATOR)
        {
            if (inTrigger)
                GlobalEvents.onCarHorn += GlobalEvents_onCarHorn;
            else
                GlobalEvents.onCarHorn -= GlobalEvents_onCarHorn;
        }
    }

    private void GlobalEvents_onCarHorn(RCC_CarControllerV3 arg)
    {
        OnHorn();
    }

    /// <summary>
    /// Unsubscribes before starting, so one honk leads to only one StartMission call.
    /// </summary>
    public void OnHorn()
    {
        GlobalEvents.onCarHorn -= GlobalEvents_onCarHorn;

        StartMission();
    }

    /// <summary>
    /// The previous girl is unhooked and deactivated before a new one is drawn. Otherwise her
    /// arrival handler would still fire for this mission.
    /// </summary>
    protected override void OnMissionReset()
    {
        if(girl)
        {
            girl.onReachDestination -= Girl_onReachDestination;
            girl.gameObject.SetActive(false);
            girl = null;
        }

        startTrigger.gameObject.SetActive(true);

        // LastFinishedDate of 0 keeps the scene-authored start and end points instead of picking
        // random ones.
        InitializeGirl(LastFinishedDate == 0);

        EnableGirlColliders(true);
    }

    protected override void OnMissionEnd(bool success)
    {
        girl.Reset();
        MoveTo(girlEnd);

        girl.SetStage(AnimationUtil.STAGE_IDLE);

        ApplyTarget(null, string.Empty, false);

        EnableGirlColliders(true);
    }

    protected override void OnMissionDisable()
    {
        startTrigger.gameObject.SetActive(false);
    }

    protected override void OnReward()
    {
        money.AddMoney(Reward);

        if (ui.finalReward)
            ui.finalReward.text = Reward.ToString();
    }

    #region Girl

    /// <summary>
    /// Needs at least one entry in girlPrefabs; the random index is drawn from 0 up to, but not
    /// including, the pool count.
    /// </summary>
    private void InitializeGirl(bool isFirst = false)
    {
        var prefabPool = prefabPools[Random.Range(0, prefabPools.Length)];
        girl = prefabPool.GetObject().GetComponent<MissionHuman>();

        girl.gameObject.SetActive(true);
        girl.Reset();

        // Positioning girl between random two girl positions
        if (positions.Length > 1 && !isFirst)
        {
            var start = Random.Range(0, positions.Length);
            var end = start;

            while (start == end)
            {
                end = Random.Range(0, positions.Length);
            }
            
            var startPos = positions[start];
            var endPos = positions[end];
            girlStart.position = startPos.girl.position;
            girlStart.rotation = startPos.girl.rotation;

            girlEnd.position = endPos.girl.position;
            girlEnd.rotation = endPos.girl.rotation;

            startTrigger.transform.position = startPos.trigger.position;
            startTrigger.transform.rotation = startPos.trigger.rotation;

            endTrigger.transform.position = endPos.trigger.position;
            endTrigger.transform.rotation = endPos.trigger.rotation;
        }
        

        RefreshRenderers();

        // Reward is the straight-line distance between the triggers, divided by 1000, times
        // costPerKM, with the fraction dropped. Triggers 2599 units apart with costPerKM 100 give
        // 259.9, which becomes 259.
        Reward = (int)((endTrigger.position - startTrigger.position).magnitude / 1000 * costPerKM);

        MoveTo(girlStart);

        girl.onReachDestination += Girl_onReachDestination;
    }

    private void EnableGirlColliders(bool enable)
    {
        foreach (var collider in girl.GetComponentsInChildren<Collider>(true))
        {
            collider.enabled = enable;
        }
    }

    private void RefreshRenderers()
    {
        startTrigger.GetComponent<Renderer>().enabled = false;
        startTrigger.GetComponent<Renderer>().enabled = true;

        endTrigger.GetComponent<Renderer>().enabled = false;
        endTrigger.GetComponent<Renderer>().enabled = true;
    }

    /// <summary>
    /// SetParent without keeping the world pose, then a zeroed local pose, so the girl lands
    /// exactly on the target transform and moves with it afterwards.
    /// </summary>
    public void MoveTo(Transform to)
    {
        girl.transform.SetParent(to, false);

        girl.transform.localPosition = Vector3.zero;
        girl.transform.localRotation = Quaternion.identity;
    }

    #endregion
}
