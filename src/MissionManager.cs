/*
 * Coordinates missions in the scene. On enable it registers every Mission it finds and every
 * MissionObject whose any flag is set, and subscribes to each mission's start and finish events.
 * When a non-instant mission starts, other missions are hidden by type. A QUEST start also
 * disables mission objects. Finishing mirrors this, showing them again and re-enabling the
 * objects. activeMission holds the last started mission until that mission finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance { get; private set; }

    [HideInInspector]
    public Mission activeMission;

    private List<Mission> missions = new List<Mission>();
    private List<MissionObject> objects = new List<MissionObject>();
 
    private void OnEnable()
    {
        Instance = this;

        missions.Clear();

        missions = new List<Mission>(GameObject.FindObjectsOfType<Mission>());
        foreach (var mission in missions)
        {
            mission.onFinished += OnMissionFinished;
            mission.onStarted += OnMissionStarted;
        }

        var objs = FindObjectsOfType<MissionObject>();

        foreach (var obj in objs)
        {
            if(obj.any)
                objects.Add(obj);
        }
    }

    private void OnDisable()
    {
        foreach (var mission in missions)
        {
            mission.onStarted -= OnMissionStarted;
            mission.onFinished -= OnMissionFinished;
        }
        
        Instance = null;
    }

    #region Events

    /// <summary>
    /// INSTANT missions hide nothing. Otherwise, every other MAIN or SIDE mission is hidden, and
    /// INSTANT ones are hidden only when a QUEST starts. Other QUEST missions have no case and stay
    /// as they are.
    /// </summary>
    private void OnMissionStarted(Mission mission)
    {
        activeMission = mission;

        foreach (var item in missions)
        {
            if (item != mission && mission.type != Mission.Type.INSTANT)
            {
                switch (item.type)
                {
                    case Mission.Type.SIDE:
                    case Mission.Type.MAIN:
                        item.HideMission();
                        break;
                    case Mission.Type.INSTANT:
                        if(mission.type == Mission.Type.QUEST)
                            item.HideMission();
                        break;
                }
            }
        }

        switch (mission.type)
        {
            case Mission.Type.QUEST:
                SetObjectsEnabled(false, mission.isOnlineMission);
                break;
        }
    }

    private void OnMissionFinished(Mission mission)
    {
        // Cleared only when the finished mission is the active one. For example, an instant
        // mission finishing during a quest leaves the quest as activeMission.
        if (activeMission == mission)
            activeMission = null;

        foreach (var item in missions)
        {
            if (item != mission && mission.type != Mission.Type.INSTANT)
            {
                switch (item.type)
                {
                    case Mission.Type.MAIN:
                    case Mission.Type.SIDE:
                        item.ShowMission();
                        break;
                    case Mission.Type.INSTANT:
                        if (mission.type == Mission.Type.QUEST)
                            item.ShowMission();
                        break;
                }
            }
        }

        switch (mission.type)
        {
            case Mission.Type.QUEST:
                SetObjectsEnabled(true, mission.isOnlineMission);
                break;
        }
    }

    #endregion

    /// <summary>
    /// For online missions, disabling skips objects with supportOnline set, but enabling
    /// reactivates every object. For offline missions, every object follows enabled.
    /// </summary>
    private void SetObjectsEnabled(bool enabled, bool isOnline = false)
    {
        foreach (var missionObject in objects)
        {
            if (isOnline)
            {
                if (!enabled && !missionObject.supportOnline || enabled)
                    missionObject.gameObject.SetActive(enabled);
            }
            else
            {
                missionObject.gameObject.SetActive(enabled);
            }
        }
    }
}
