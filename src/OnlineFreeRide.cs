/*
 * Runs an open online session. Awake gives each spawn point a 6 by 2 by 6 box trigger raised 1
 * unit, plus a NetworkTrigger using spawnTriggerMask. A new player spawns on the first point whose
 * trigger reports Free, or on point 0 if none does. Joining a room starts the race, which spawns
 * the networked car a few physics steps later. A disconnect fails the mission, and ending it
 * removes the car and restores fuel use.
 */
using UnityEngine;
using System.Collections;

public class OnlineFreeRide : OnlineMission
{
    [Header("Online free ride")]
    public LayerMask spawnTriggerMask = 0;

    protected NetworkTrigger[] triggers = new NetworkTrigger[0];

    protected override void Awake()
    {
        base.Awake();

        foreach(Transform spawnPoint in spawn.points)
        {
            BoxCollider boxTrigger = spawnPoint.gameObject.AddComponent<BoxCollider>();
            boxTrigger.size = new Vector3(6f, 2f, 6f);
            boxTrigger.center = new Vector3(0f, 1f, 0f);
            boxTrigger.isTrigger = true;

            NetworkTrigger trigger = spawnPoint.gameObject.AddComponent<NetworkTrigger>();
            trigger.mask = spawnTriggerMask;
        }

        // Collected after the loop, so the array holds the triggers just added.
        triggers = GetComponentsInChildren<NetworkTrigger>();
    }

    protected override void OnMissionDisable()
    {
    }

    protected override void OnReward()
    {
    }

    protected override void OnMissionReset()
    {
    }

    protected override void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg)
    {
        // The base handler is also skipped until the mission has started.
        if (!Started)
            return;

        base.OnMatchmakerEvent(e, arg);

        switch (e)
        {
            case MatchmakerEventType.ROOM_JOINED:
                {
                    OnRaceStart();
                    break;
                }
            case MatchmakerEventType.DISCONNECTED:
                {
                    if (Started && !Finished)
                        FinishMission(false);
                    break;
                }
        }
    }

    protected override void OnRaceStart()
    {
        base.OnRaceStart();
        StartCoroutine(SpawnPlayerCar());
        gameController.CurrentCar.controller.GetComponent<Gasoline>().enabled = false;
    }

    protected override void OnMissionEnd(bool success)
    {
        base.OnMissionEnd(success);
        DestroyNetworkPlayer();
        gameController.CurrentCar.controller.GetComponent<Gasoline>().enabled = true;
    }

    protected override Transform GetPlayerSpawnPosition()
    {
        foreach(NetworkTrigger nt in triggers)
        {
            if (nt.Free)
                return nt.transform;
        }

        return spawn.points[0];
    }

    IEnumerator SpawnPlayerCar()
    {
        // Waits five fixed timesteps before spawning, which is 0.1 seconds at the default 0.02.
        yield return new WaitForSeconds(Time.fixedDeltaTime * 5f);
        CreateNetworkPlayer();
    }
}
