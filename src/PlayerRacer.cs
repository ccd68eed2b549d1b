/*
 * The local player's identity: the nickname from game state and, if the player is signed in to the
 * social platform, a sprite made from the profile image. The racer always counts as connected.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlayerRacer : BaseRacer
{
    private string nickname;
    private Sprite avatar;

    public PlayerRacer()
    {
        nickname = GameState.Nickname;
        Texture2D source = Social.localUser.authenticated ? Social.localUser.image : null;
        // The sprite spans the whole texture and has its pivot at the centre.
        avatar = source ? Sprite.Create(source, new Rect(0f, 0f, source.width, source.height), new Vector2(0.5f, 0.5f)) : null;
    }

    public override Sprite GetAvatar()
    {
        return avatar;
    }

    public override string GetName()
    {
        return nickname;
    }

    public override bool IsConnected()
    {
        return true;
    }
}
