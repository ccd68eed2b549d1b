/// <summary>
/// Synchronization options for networked/synchronized objects.
/// </summary>
public enum ViewSynchronization
{
	/// <summary>No synchronization is being performed.</summary>
	Off,

	/// <summary>Changes are serialized and put on the wire using a reliable transfer mode.</summary>
	ReliableDeltaCompressed,

	/// <summary>Serializes constantly. May arrive out of order.</summary>
	Unreliable,

	/// <summary>Serializes only when changed. Will be sent unreliably, data may arrive out of order.</summary>
	UnreliableOnChange
}
