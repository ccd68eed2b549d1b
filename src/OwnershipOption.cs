/// <summary>
/// Option to define how ownership can be taken for a PhotonView.
/// </summary>
public enum OwnershipOption
{
    /// <summary>
    /// Ownership is fixed.
    /// </summary>
    Fixed,
    /// <summary>
    /// Ownership can be taken away from the current owner.
    /// </summary>
    Takeover,
    /// <summary>
    /// Ownership has to be requested.
    /// </summary>
    Request
}
