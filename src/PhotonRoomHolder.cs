/*
 * The game's wrapper over a Photon room, the counterpart of PhotonPlayerHolder.
 */
public class PhotonRoomHolder
{
    PhotonRoomHolder(Room room)
    {
        Room = room;
    }

    public static PhotonRoomHolder With(Room room)
    {
        return room != null ? new PhotonRoomHolder(room) : null;
    }

    public Room Room { get; private set; }
}
