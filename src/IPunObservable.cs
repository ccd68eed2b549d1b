/// <summary>
/// Implemented by components whose state is synchronized via OnPhotonSerializeView.
/// </summary>
public interface IPunObservable
{
    /// <summary>
    /// Implementations write their state when the stream is writing, and read it otherwise.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
