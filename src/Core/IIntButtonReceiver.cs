/// <summary>
/// Receives button presses, each one identified only by an integer id.
/// </summary>
public interface IIntButtonReceiver
{
	void ButtonPressed(int id);
}
