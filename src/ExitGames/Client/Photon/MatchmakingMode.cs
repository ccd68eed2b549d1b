namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Criteria used to assign joining clients to rooms.
	/// </summary>
	public enum MatchmakingMode : byte
	{
		/// <summary>Criteria used to assign joining clients to rooms. Concentrated filling up rooms.</summary>
		FillRoom = 0,

		/// <summary>Criteria used to assign joining clients to rooms. Joining players will evenly distribute in all non-full rooms.</summary>
		SerialMatching = 1,

		/// <summary>Criteria used to assign joining clients to rooms. Joining players will be randomly distributed in all non-full rooms.</summary>
		RandomMatching = 2
	}
}
