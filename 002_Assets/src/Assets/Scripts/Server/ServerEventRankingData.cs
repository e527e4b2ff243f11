public class ServerEventGameFinishedData : ServerEvent
{
}
