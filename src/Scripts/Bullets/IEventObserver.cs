namespace obleren
{
	/// <summary>
	/// Receives the events of the objects it is attached to (Target, MovementBaseController).
	/// </summary>
	public interface IEventObserver
	{
		void OnEvent(EventType e, object target, object args);
	}
}
