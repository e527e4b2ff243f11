/// <summary>
/// Game-finished reply; carries only the inherited message and code.
/// </summary>
public class ServerEventGameFinishedData : ServerEvent
{
}
