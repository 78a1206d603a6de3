/// <summary>
/// Callback for an event whose data arrives in a CEvent.
/// </summary>
public delegate void DataEventHandlerFunction(CEvent e);
