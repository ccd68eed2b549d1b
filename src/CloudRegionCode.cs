/// <summary>Code for one of the Photon Cloud regions.</summary>
public enum CloudRegionCode
{
    /// <summary>Unset, default value.</summary>
    none = 4,

    /// <summary>Region code for Europe.</summary>
    eu = 0,

    /// <summary>Region code for United States.</summary>
    us = 1,

    /// <summary>Region code for Asia.</summary>
    asia = 2,

    /// <summary>Region code for Japan.</summary>
    jp = 3,

    /// <summary>Region code for Australia.</summary>
    au = 5
}
