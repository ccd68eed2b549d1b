// Stand-in for the Ultimate Rope Editor's UltimateRope (no rope is built).
using UnityEngine;

public class UltimateRope : MonoBehaviour
{
    public void Regenerate()
    {
    }
}
