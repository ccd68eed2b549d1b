/// <summary>
/// CloudRegionFlag represents a set of regions you might want to connect to.
/// </summary>
[System.FlagsAttribute]
public enum CloudRegionFlag
{
    /// <summary>Use eu region.</summary>
	eu = 0x1,
    /// <summary>Use us region.</summary>
	us = 0x2,
    /// <summary>Use asia region.</summary>
	asia = 0x4,
    /// <summary>Use jp region.</summary>
	jp = 0x8,
    /// <summary>Use au region.</summary>
	au = 0x10
}
