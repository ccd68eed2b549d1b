/*
 * The game's wrapper over a Photon room, the counterpart of PhotonPlayerHolder.
 */
public class PhotonRoomHolder
{
    public static PhotonRoomHolder With(Room room)
    {
        return room != null ? new PhotonRoomHolder() : null;
    }
}
