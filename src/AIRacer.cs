/*
 * Identity of a computer-driven racer: a name picked at random once per instance from a fixed
 * list, and a connection state that always reads true.
 */
using UnityEngine;

public class AIRacer : BaseRacer
{
    private string nickname;
    private Sprite avatar;
    private static string[] RANDOM_NAMES = new string[]{
        "Ben",
        "Monika",
        "Alex",
        "Poul",
        "Rick",
        "Marlin",
        "Rick",
        "Richard",
        "Liza",
        "George",
    };

    public AIRacer()
    {
        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length - 1 can come out.
        nickname = RANDOM_NAMES[UnityEngine.Random.Range(0, RANDOM_NAMES.Length)];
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
