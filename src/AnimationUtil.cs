/// <summary>
/// Shared stage tag name and integer stage codes, where dead is -1; the private constructor
/// prevents instances.
/// </summary>
public sealed class AnimationUtil
{
    public const string STAGE_TAG = "stage";

    public const int STAGE_IDLE = 0;
    public const int STAGE_WALK = 1;
    public const int STAGE_SIT = 2;
    public const int STAGE_ENGRY = 3;
    public const int STAGE_HELLO = 5;
    public const int STAGE_DEAD = -1;

    private AnimationUtil() { }
}
