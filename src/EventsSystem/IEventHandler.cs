namespace EventsSystem
{
	/// <summary>
	/// A scene component that reacts to one event: it registers its two actions with the
	/// EventsManager, one run when the event happens live and one run when it is restored.
	/// </summary>
	public interface IEventHandler
	{
		void RegisterCallbackActions();
		void UnregisterCallbackActions();
		void EventTriggeredAction();
		void EventTriggeredImmediateAction();
	}
}
