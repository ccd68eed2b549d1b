// Stand-in for the OG.Alerter package: only its namespace, which ControlsTypeSettings imports.
namespace OG.Alerter
{
    internal static class Placeholder
    {
    }
}
