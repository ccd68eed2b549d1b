/*
 * Charity mission around a homeless character. Hitting him calls OnGuyHit: while the mission is
 * Available this drops a hat the player can take for money. If he was not already dead, the
 * mission is also attached to the UI. A successful end makes him wave and raises
 * GameState.CharityBonus. A failed end sets the bonus to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomelessGuyMission : Mission
{
    [Header("Homeless guy")]
    public Transform hat;
    public string hatTargetTextId;

    private InteractiveThumb hatInteractive;
    private Homeless homeless;

    [Header("Reward")]
    public int reward = 500;
    public int charity = 100;

    protected override void Awake()
    {
        base.Awake();

        hatInteractive = hat.GetComponentInChildren<InteractiveThumb>();
        homeless = GetComponentInChildren<Homeless>();

        hatInteractive.gameObject.SetActive(false);
        homeless.Reset();
    }

    protected override void OnMissionDisable()
    {}

    protected override void OnMissionReset()
    {
        hatInteractive.gameObject.SetActive(false);
        homeless.Reset();
    }

    /// <summary>
    /// The bonus rises by 10 and is clamped to the range 0 to 200, so 195 becomes 200. Any failed
    /// end sets it back to 0.
    /// </summary>
    protected override void OnMissionEnd(bool success)
    {
        if (success)
        {
            homeless.SayHello();
            GameState.CharityBonus = Mathf.Clamp(GameState.CharityBonus + 10, 0, 200);
        }
        else
        {
            GameState.CharityBonus = 0;
        }
    }

    /// <summary>
    /// Pays reward only if a PlayerMoney is present, hides the hat and ends the mission with false,
    /// the value OnMissionEnd treats as failure.
    /// </summary>
    public void OnHatInteracted()
    {
        if (money)
            money.AddMoney(reward);

        hatInteractive.gameObject.SetActive(false);

        ClearTargets();
        FinishMission(false);
    }

    public override void OnPlayerInMissionTrigger(MissionTrigger.Type type, bool inTrigger)
    {
        // Shows charity as the amount in the reward text, not reward.
        ui.reward.text = charity.ToString();

        base.OnPlayerInMissionTrigger(type, inTrigger);
    }

    protected override void OnReward()
    {}
    
    /// <summary>
    /// Availability is read once so the hat and its target are handled together.
    /// </summary>
    public void OnGuyHit()
    {
        var dropHat = Available;

        if (dropHat)
            hatInteractive.gameObject.SetActive(true);

        if (!homeless.IsDead)
            ui.AttachMission(this);

        if (dropHat)
            ApplyTarget(hat, hatTargetTextId, true);
    }

    protected override void OnMissionStart()
    {
    }
}
