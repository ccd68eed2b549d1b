/// <summary>
/// Subclasses Points without adding members, so it behaves exactly like Points.
/// </summary>
public class Waypoints : Points
{
 
}
