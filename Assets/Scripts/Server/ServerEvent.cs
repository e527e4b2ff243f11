/// <summary>
/// Shared reply fields: server message and code, where zero means success.
/// </summary>
public class ServerEvent
{
    public string message;
    public int code;
}
