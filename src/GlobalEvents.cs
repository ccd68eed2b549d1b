/*
 * Static event hub: systems subscribe to the named events and raise them through the matching
 * static methods. Each raiser checks for subscribers first, so raising an event with none attached
 * does nothing. Handlers run synchronously in subscription order on the caller's thread, and an
 * exception in one handler skips the handlers after it.
 */
using UnityEngine;

public abstract class GlobalEvents {
    /// <summary>
    /// Abstract with a protected constructor, so the class serves only as a container for its
    /// static members.
    /// </summary>
    protected GlobalEvents() { }

    /// <summary>
    /// The three delegate shapes cover events with zero, one or two arguments.
    /// </summary>
    public delegate void GlobalDelegate();
    public delegate void GlobalDelegate<T>(T arg);
    public delegate void GlobalDelegate<T, K>(T arg1, K arg2);

    /// <summary>
    /// Static events keep their subscribers referenced until they unsubscribe, so components should
    /// remove their handlers in OnDisable, as GameController does.
    /// </summary>
    public static event GlobalDelegate<bool, RCC_EnterExitCar> onPlayerInCarStateChanged;
    public static event GlobalDelegate<RCC_CarControllerV3> onCarHorn;
    public static event GlobalDelegate<int> onQualityLevelChanged;
    public static event GlobalDelegate<bool> onInteractiveUIVisible;
    public static event GlobalDelegate onRestartPressed;
    public static event GlobalDelegate<int> onIntentToSwitchScene;
    public static event GlobalDelegate<Mission> onMissionStart;
    /// <summary>
    /// Mission events come as a pair: start carries the mission, and end adds a success flag.
    /// </summary>
    public static event GlobalDelegate<Mission, bool> onMissionEnd;
    public static event GlobalDelegate<GameObject, GameObject> onCivilianDead;
    public static event GlobalDelegate<GameObject, GameObject> onTrafficCarDestroyed;
    public static event GlobalDelegate onWatchedRefuelReward;
    public static event GlobalDelegate onRefuelCarInGasStation;
    public static event GlobalDelegate<string> onPlayerArrested;
    public static event GlobalDelegate onPlayerDrowned;
    public static event GlobalDelegate<CarState> onCarBought;
    public static event GlobalDelegate<CarState> onWatchedSppedUpDeliveryReward;
    public static event GlobalDelegate<WorldPickupItem> onWorldItemPickedUp;
    public static event GlobalDelegate<string, PhotonPlayerHolder> onChatMessageSent;
    public static event GlobalDelegate<TimedBonusStage, int> onDailyBonusEarned;

    /// <summary>
    /// Raised with true to enter the given car and false to leave it; GameController performs the
    /// transfer.
    /// </summary>
    public static void OnPlayerInCarStateChanged(bool playerInCar, RCC_EnterExitCar car)
    {
        if (onPlayerInCarStateChanged != null)
            onPlayerInCarStateChanged(playerInCar, car);
    }

    /// <summary>
    /// Raised by GameController when the horn button is pressed, before the horn sound plays.
    /// </summary>
    public static void OnCarHorn(RCC_CarControllerV3 car)
    {
        if (onCarHorn != null)
            onCarHorn(car);
    }

    /// <summary>
    /// Its name does not begin with On like the other raisers, but it works the same way.
    /// </summary>
    public static void SetInteractiveUIVisible(bool value)
    {
        if (onInteractiveUIVisible != null)
            onInteractiveUIVisible(value);
    }

    /// <summary>
    /// GameController responds by reloading the active scene.
    /// </summary>
    public static void OnRestartPressed()
    {
        if (onRestartPressed != null)
            onRestartPressed();
    }

    /// <summary>
    /// The argument is a build index, which GameController passes to SceneLoader.
    /// </summary>
    public static void OnIntentToSwitchScene(int scene)
    {
        if (onIntentToSwitchScene != null)
            onIntentToSwitchScene(scene);
    }

    public static void OnMissionStart(Mission mission)
    {
        if (onMissionStart != null)
            onMissionStart(mission);
    }

    public static void OnMissionEnd(Mission mission, bool success)
    {
        if (onMissionEnd != null)
            onMissionEnd(mission, success);
    }

    public static void OnQualitylevelChanged(int level)
    {
        if (onQualityLevelChanged != null)
            onQualityLevelChanged(level);
    }

    /// <summary>
    /// The death and destruction events both name the victim first and the attacker second.
    /// </summary>
    public static void OnCivilianDead(GameObject civilian, GameObject attacker)
    {
        if (onCivilianDead != null)
            onCivilianDead(civilian, attacker);
    }

    public static void OnTrafficCarDestroyed(GameObject car, GameObject attacker)
    {
        if (onTrafficCarDestroyed != null)
            onTrafficCarDestroyed(car, attacker);
    }

    public static void OnWatchedRefuelReward()
    {
        if (onWatchedRefuelReward != null)
            onWatchedRefuelReward();
    }

    public static void OnRefuelCarInGasStation()
    {
        if (onRefuelCarInGasStation != null)
            onRefuelCarInGasStation();
    }

    public static void OnPlayerArrested(string reason)
    {
        if (onPlayerArrested != null)
            onPlayerArrested(reason);
    }

    /// <summary>
    /// Raised by DrowningController when its drowning countdown completes.
    /// </summary>
    public static void OnPlayerDrowned()
    {
        if (onPlayerDrowned != null)
            onPlayerDrowned();
    }

    public static void OnCarBought(CarState car)
    {
        if (onCarBought != null)
            onCarBought(car);
    }

    /// <summary>
    /// Raises the event whose field is spelled onWatchedSppedUpDeliveryReward, so subscribers must
    /// use that spelling.
    /// </summary>
    public static void OnWatchedSpeedUpDeliveryReward(CarState car)
    {
        if (onWatchedSppedUpDeliveryReward != null)
            onWatchedSppedUpDeliveryReward(car);
    }

    public static void OnWorldItemPickedUp(WorldPickupItem item)
    {
        if (onWorldItemPickedUp != null)
            onWorldItemPickedUp(item);
    }

    public static void OnChatMessageSent(string message, PhotonPlayerHolder player)
    {
        if (onChatMessageSent != null)
            onChatMessageSent(message, player);
    }

    /// <summary>
    /// Passes the bonus stage and the day number straight to subscribers.
    /// </summary>
    public static void OnDailyBonusEarned(TimedBonusStage stage, int day)
    {
        if (onDailyBonusEarned != null)
            onDailyBonusEarned(stage, day);
    }
}
