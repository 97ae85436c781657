namespace obleren
{
	/// <summary>
	/// Events sent to IEventObservers.
	/// </summary>
	public enum EventType
	{
		ENERGY_ZERO,
		CHANGE_DIRECTION
	}
}
