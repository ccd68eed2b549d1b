/*
 * Racer identity for a Photon player. The name comes from the player holder. The avatar is fetched
 * asynchronously, and only when a GooglePlayID is present. Connection is tracked through
 * SetConnected.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PhotonRacer : BaseRacer
{
    private bool isConnected;
    private IUserProfile user;
    private Sprite userImage;
    private string userName;
    public PhotonPlayerHolder player { get; private set; }

    public PhotonRacer(PhotonPlayer p)
    {
        player = PhotonPlayerHolder.With(p);
        isConnected = true;

        Debug.Log(player);

        userName = player.Nickname;

        if (string.IsNullOrEmpty(player.GooglePlayID))
        {
            user = null;
        }
        else
        {
            // Until this callback runs, GetAvatar returns null and RaceUI shows its placeholder.
            NetworkUtility.Instance.GetAvatar(player, (Sprite sprite) =>
            {
                userImage = sprite;
            });
        }
    }

    public override Sprite GetAvatar()
    {
        return userImage;
    }

    public override string GetName()
    {
        return userName;
    }

    public override bool IsConnected()
    {
        return isConnected;
    }

    public override void SetConnected(bool value)
    {
        isConnected = value;
    }
}
