/*
 * Ways Chartboost can treat the status bar: Ignore, RespectButtons or Respect.
 */
namespace ChartboostSDK
{
    public enum CBStatusBarBehavior
    {
        Ignore,
        RespectButtons,
        Respect
    }
}
