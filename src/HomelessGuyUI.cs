/*
 * Mission UI for the homeless mission: starting requires paying the charity amount first.
 */
using UnityEngine;

public class HomelessGuyUI : MissionUI
{
    private PlayerMoney money;

    protected override void Awake()
    {
        base.Awake();

        money = FindObjectOfType<PlayerMoney>();
    }

    public override void OnStartMission()
    {
        if (AttachedMission && AttachedMission is HomelessGuyMission)
        {
            // Starts only if GetMoney returns true for the charity amount; otherwise the shop is
            // opened.
            if (money.GetMoney((AttachedMission as HomelessGuyMission).charity))
                base.OnStartMission();
            else
                ShopBehaviour.Show();
        }
    }
}
