/*
 * Bridges gameplay events to Unity Analytics: while enabled it subscribes handlers to static
 * GlobalEvents and WeaponHolder events, and each handler sends one Analytics.CustomEvent named by
 * an AnalyticsEvent constant, with any parameters built through AnalyticsParameterBuilder. The
 * subscriptions in OnEnable must mirror the removals in OnDisable; a handler added only in
 * OnEnable keeps firing after the component is disabled and is added a second time when it is
 * re-enabled.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalyticsManager : MonoBehaviour
{
    private void OnEnable()
    {
        GlobalEvents.onCivilianDead += GlobalEvents_onCivilianDead;
        GlobalEvents.onMissionEnd += GlobalEvents_onMissionEnd;
        GlobalEvents.onMissionStart += GlobalEvents_onMissionStart;
        GlobalEvents.onTrafficCarDestroyed += GlobalEvents_onTrafficCarDestroyed;
        GlobalEvents.onRestartPressed += GlobalEvents_onRestartPressed;
        GlobalEvents.onWatchedRefuelReward += GlobalEvents_onWatchedRefuelReward;
        GlobalEvents.onRefuelCarInGasStation += GlobalEvents_onRefuelCarInGasStation;
        GlobalEvents.onPlayerDrowned += GlobalEvents_onPlayerDrowned;
        GlobalEvents.onPlayerArrested += GlobalEvents_onPlayerArrested;
        GlobalEvents.onCarBought += GlobalEvents_onCarBought;
        GlobalEvents.onWatchedSppedUpDeliveryReward += GlobalEvents_onWatchedSppedUpDeliveryReward;
        GlobalEvents.onWorldItemPickedUp += GlobalEvents_onWorldItemPickedUp;
        GlobalEvents.onDailyBonusEarned += GlobalEvents_onDailyBonusEarned;

        WeaponHolder.onWeaponChanged += WeaponHolder_onWeaponChanged;
        GlobalEvents.onChatMessageSent += GlobalEvents_onChatMessageSent;
    }

    private void OnDisable()
    {
        GlobalEvents.onCivilianDead -= GlobalEvents_onCivilianDead;
        GlobalEvents.onMissionEnd -= GlobalEvents_onMissionEnd;
        GlobalEvents.onMissionStart -= GlobalEvents_onMissionStart;
        GlobalEvents.onTrafficCarDestroyed -= GlobalEvents_onTrafficCarDestroyed;
        GlobalEvents.onRestartPressed -= GlobalEvents_onRestartPressed;
        GlobalEvents.onWatchedRefuelReward -= GlobalEvents_onWatchedRefuelReward;
        GlobalEvents.onRefuelCarInGasStation -= GlobalEvents_onRefuelCarInGasStation;
        GlobalEvents.onPlayerDrowned -= GlobalEvents_onPlayerDrowned;
        GlobalEvents.onPlayerArrested -= GlobalEvents_onPlayerArrested;
        GlobalEvents.onCarBought -= GlobalEvents_onCarBought;
        GlobalEvents.onWatchedSppedUpDeliveryReward -= GlobalEvents_onWatchedSppedUpDeliveryReward;
        GlobalEvents.onWorldItemPickedUp -= GlobalEvents_onWorldItemPickedUp;
        GlobalEvents.onDailyBonusEarned -= GlobalEvents_onDailyBonusEarned;

        WeaponHolder.onWeaponChanged -= WeaponHolder_onWeaponChanged;
        GlobalEvents.onChatMessageSent -= GlobalEvents_onChatMessageSent;
    }

    /// <summary>
    /// Only the day count is sent, under day; the TimedBonusStage argument is dropped.
    /// </summary>
    private void GlobalEvents_onDailyBonusEarned(TimedBonusStage arg1, int arg2)
    {
        Analytics.CustomEvent(AnalyticsEvent.DAILY_BONUS_EARNED, new AnalyticsParameterBuilder()
            .Add("day", arg2)
            .Build());
    }

    /// <summary>
    /// The message text itself is not sent, only the value GetLanguageOfString returns for it,
    /// which is UNDEFINED for all text. The master-client flag goes out as the string True or
    /// False, and arg2 and its Player must be non-null or this throws.
    /// </summary>
    private void GlobalEvents_onChatMessageSent(string arg1, PhotonPlayerHolder arg2)
    {
        Analytics.CustomEvent(AnalyticsEvent.CHAT_MESSAGE_SENT, new AnalyticsParameterBuilder()
            .Add("language", AnalyticsUtility.GetLanguageOfString(arg1))
            .Add("is owner", arg2.Player.isMasterClient.ToString())
            .Build());
    }

    /// <summary>
    /// Only MoneyPickup items are reported, all with item set to money; any other pickup type sends
    /// nothing.
    /// </summary>
    private void GlobalEvents_onWorldItemPickedUp(WorldPickupItem arg)
    {
        if (arg is MoneyPickup)
        {
            Analytics.CustomEvent(AnalyticsEvent.WORLD_ITEM_PICKED_UP, new AnalyticsParameterBuilder()
                .Add("item", "money")
                .Build());
        }
    }

    /// <summary>
    /// Sends the car's id under car, the same parameter shape as the purchase handler below; arg
    /// must be non-null.
    /// </summary>
    private void GlobalEvents_onWatchedSppedUpDeliveryReward(CarState arg)
    {
        Analytics.CustomEvent(AnalyticsEvent.SPEED_UP_DELIVERY_WATCHED, new AnalyticsParameterBuilder()
            .Add("car", arg.id)
            .Build());
    }

    private void GlobalEvents_onCarBought(CarState arg)
    {
        Analytics.CustomEvent(AnalyticsEvent.CAR_BOUGHT, new AnalyticsParameterBuilder()
            .Add("car", arg.id)
            .Build());
    }

    /// <summary>
    /// The arrest reason string is passed through unchanged.
    /// </summary>
    private void GlobalEvents_onPlayerArrested(string arg)
    {
        Analytics.CustomEvent(AnalyticsEvent.PLAYER_ARRESTED, new AnalyticsParameterBuilder()
            .Add("reason", arg)
            .Build());
    }

    /// <summary>
    /// This handler and the three after it send their event with no parameters.
    /// </summary>
    private void GlobalEvents_onPlayerDrowned()
    {
        Analytics.CustomEvent(AnalyticsEvent.PLAYER_DROWNED);
    }

    private void GlobalEvents_onRefuelCarInGasStation()
    {
        Analytics.CustomEvent(AnalyticsEvent.GAS_STATION_REFUEL);
    }

    private void GlobalEvents_onWatchedRefuelReward()
    {
        Analytics.CustomEvent(AnalyticsEvent.WATCH_REFUEL_REWARD);
    }

    private void GlobalEvents_onRestartPressed()
    {
        Analytics.CustomEvent(AnalyticsEvent.RESTART_PRESSED);
    }

    /// <summary>
    /// Both GameObject arguments are ignored; only the event itself is recorded.
    /// </summary>
    private void GlobalEvents_onTrafficCarDestroyed(GameObject arg1, GameObject arg2)
    {
        Analytics.CustomEvent(AnalyticsEvent.TRAFFIC_DESTROYED);
    }

    private void GlobalEvents_onMissionStart(Mission arg)
    {
        Analytics.CustomEvent(AnalyticsEvent.MISSION_START, new AnalyticsParameterBuilder()
            .Add("mission", arg.missionID)
            .Build());
    }

    /// <summary>
    /// success picks mission_complete or mission_fail, and both carry the mission id. A
    /// VictimMission also sends whether its stage equals HELP_VICTIM when the mission ends: one
    /// that fails while in HELP_VICTIM reports mission_fail with victim_helped true.
    /// </summary>
    private void GlobalEvents_onMissionEnd(Mission mission, bool success)
    {
        if (mission is VictimMission)
        {
            Analytics.CustomEvent(success ? AnalyticsEvent.MISSION_COMPLETE : AnalyticsEvent.MISSION_FAIL, new AnalyticsParameterBuilder()
            .Add("mission", mission.missionID)
            .Add("victim_helped", (mission as VictimMission).stage == VictimMission.MissionState.HELP_VICTIM)
            .Build());
        }
        else
        {
            Analytics.CustomEvent(success ? AnalyticsEvent.MISSION_COMPLETE : AnalyticsEvent.MISSION_FAIL, new AnalyticsParameterBuilder()
            .Add("mission", mission.missionID)
            .Build());
        }
    }

    /// <summary>
    /// As with traffic cars, both GameObject arguments are ignored.
    /// </summary>
    private void GlobalEvents_onCivilianDead(GameObject arg1, GameObject arg2)
    {
        Analytics.CustomEvent(AnalyticsEvent.CIVILIAN_DEAD);
    }

    /// <summary>
    /// A null gun is reported as none, so a change to no weapon still logs an event.
    /// </summary>
    private void WeaponHolder_onWeaponChanged(Weapon gun)
    {
        Analytics.CustomEvent(AnalyticsEvent.GUN_CHANGED, new AnalyticsParameterBuilder()
            .Add("gun", gun != null ? gun.id : "none")
            .Build());
    }
}
