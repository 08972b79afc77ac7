namespace EventsSystem
{
	/// <summary>
	/// Ids of the events the scenes react to. Saves store them by name, so a value must not be
	/// renamed once saved.
	/// </summary>
	public enum EventIdEnum
	{
		CastleGateOpened,
		NightmarePuzzleSolved,
		DojoTrainingFinished
	}
}
