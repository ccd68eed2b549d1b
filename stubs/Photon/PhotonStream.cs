// Stand-in for PUN's PhotonStream and PhotonMessageInfo (values written by one view, read back by another).
using System.Collections.Generic;

public class PhotonStream
{
    readonly List<object> data;
    int next;

    public PhotonStream(bool write, object[] data)
    {
        isWriting = write;
        this.data = new List<object>(data ?? new object[0]);
    }

    public bool isWriting { get; private set; }

    public bool isReading
    {
        get { return !isWriting; }
    }

    public void SendNext(object obj)
    {
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        return data[next++];
    }

    public object[] ToArray()
    {
        return data.ToArray();
    }
}

/// <summary>
/// Holds only the sender; PUN's version also gives the view and a timestamp.
/// </summary>
public struct PhotonMessageInfo
{
    public PhotonMessageInfo(PhotonPlayer sender)
    {
        this.sender = sender;
    }

    public PhotonPlayer sender { get; }
}
