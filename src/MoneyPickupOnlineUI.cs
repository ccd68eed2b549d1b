/*
 * Shows the attached online money mission's reward range as "0 - max" when attached. While the
 * mission is started, it refreshes the collected amount on every OnGUI call.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyPickupOnlineUI : OnlineMissionUI
{
    [Header("Money pickup online")]
    public Text currentRewardText;
    MoneyPickupOnline mission;

    protected override void OnAttachedMissionChanged(Mission attachedMission)
    {
        base.OnAttachedMissionChanged(attachedMission);
        // The cast gives null for other mission types, and then neither text is touched.
        mission = attachedMission as MoneyPickupOnline;

        if (mission)
            reward.text = string.Format("0 - {0}", mission.MaxReward);
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        if (mission && mission.Started)
            currentRewardText.text = mission.CurrentReward.ToString();
    }
}
