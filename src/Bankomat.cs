/*
 * Runs a mission whose payout is the base reward scaled up by the global charity bonus plus a
 * random offset fixed when the object wakes. OnReward credits that amount to the player's money
 * and shows it as the final reward, and any mission-trigger event refreshes the reward label.
 */
using UnityEngine;

public class Bankomat : Mission
{
    [Header("Bankomat")]
    public int baseReward = 100;

    public int rewardSpread = 10;

    [Space]
    public LayerMask playerLayer = 0;

    private int generatedRewardSpread = 0;

    public int Reward
    {
        get
        {
            // The result is truncated to an int: baseReward 100, CharityBonus 20 and offset 5 give
            // 100 * 1.2 + 5 = 125.
            return (int)(baseReward * (GameState.CharityBonus / 100f + 1f) + generatedRewardSpread);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // The offset is rolled once per Awake. Integer Random.Range excludes the upper bound, so a
        // spread of 10 yields -10 to 9.
        generatedRewardSpread = Random.Range(-rewardSpread, rewardSpread);
    }

    protected override void OnMissionDisable()
    {
        
    }

    protected override void OnMissionEnd(bool success)
    {
        
    }

    protected override void OnMissionReset()
    {
        
    }

    protected override void OnMissionStart()
    {
        
    }

    protected override void OnReward()
    {
        money.AddMoney(Reward);

        if (ui.finalReward)
        {
            ui.finalReward.text = Reward.ToString();
        }
    }

    public override void OnPlayerInMissionTrigger(MissionTrigger.Type type, bool inTrigger)
    {
        base.OnPlayerInMissionTrigger(type, inTrigger);

        ui.reward.text = Reward.ToString();
    }
}
