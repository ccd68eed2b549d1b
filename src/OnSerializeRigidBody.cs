/// <summary>
/// Options for value serialization via PUN's OnPhotonSerializeView() for rigidbodies.
/// </summary>
public enum OnSerializeRigidBody
{
	/// <summary>Synchronize this.rigidbody.velocity.</summary>
	OnlyVelocity,

	/// <summary>Synchronize this.rigidbody.angularVelocity.</summary>
	OnlyAngularVelocity,

	/// <summary>Synchronize both rigidbody.velocity and rigidbody.angularVelocity.</summary>
	All
}
