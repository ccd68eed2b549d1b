/// <summary>
/// Options for value serialization via PUN's OnPhotonSerializeView() for transforms.
/// </summary>
public enum OnSerializeTransform
{
	/// <summary>Synchronize only the Transform.position.</summary>
	OnlyPosition,

	/// <summary>Synchronize only the Transform.rotation.</summary>
	OnlyRotation,

	/// <summary>Synchronize only the Transform.localScale.</summary>
	OnlyScale,

	/// <summary>Synchronize both Transform.position and Transform.rotation.</summary>
	PositionAndRotation,

	/// <summary>Synchronize all three transform properties.</summary>
	All
}
