/// <summary>
/// Holds the event names that are passed to Analytics.CustomEvent, as UnityAnalyticsManager does.
/// The string value is what gets recorded, not the constant's name, so changing a value changes the
/// name under which that event is logged from then on.
/// </summary>
public abstract class AnalyticsEvent
{
    public const string TRANSACTION_COMPLETED = "transaction_completed";
    public const string WATCH_REWARD_AD = "watch_rewarded_ad";
    public const string RESTART_PRESSED = "restart_pressed";
    public const string MISSION_START = "mission_start";
    public const string MISSION_COMPLETE = "mission_complete";
    public const string MISSION_FAIL = "mission_fail";
    public const string CIVILIAN_DEAD = "civilian_dead";
    public const string TRAFFIC_DESTROYED = "traffic_destroyed";
    public const string GUN_CHANGED = "gun_changed";
    /// <summary>
    /// Names and values differ here: WATCH_REFUEL_REWARD sends refuel_video and GAS_STATION_REFUEL
    /// sends refuel_gas_station.
    /// </summary>
    public const string WATCH_REFUEL_REWARD = "refuel_video";
    public const string GAS_STATION_REFUEL = "refuel_gas_station";
    public const string PLAYER_ARRESTED = "player_arrested";
    public const string PLAYER_DROWNED = "player_drowned";
    public const string CAR_BOUGHT = "car_bought";
    public const string SPEED_UP_DELIVERY_WATCHED = "delivering_speeded_up";
    public const string ENTER_SERVICE = "enter_car_service";
    public const string WORLD_ITEM_PICKED_UP = "world_item_pickup";
    public const string CHAT_MESSAGE_SENT = "send_chat_message";
    public const string DAILY_BONUS_EARNED = "daily_bonus_earned";
}
