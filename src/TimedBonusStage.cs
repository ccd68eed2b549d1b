/*
 * A stage of the daily bonus, passed with GlobalEvents.onDailyBonusEarned.
 */
public class TimedBonusStage
{
}
