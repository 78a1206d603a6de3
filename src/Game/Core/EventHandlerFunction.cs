/// <summary>
/// Callback for an event that carries no data at all.
/// </summary>
public delegate void EventHandlerFunction();
