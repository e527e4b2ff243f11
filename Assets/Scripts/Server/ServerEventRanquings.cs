/// <summary>
/// Clase que agrupa la información de todos los subrankings recibido del servidor
/// </summary>
public class ServerEventRanquings : ServerEvent
{
    /// <summary>
    /// Filter and team are carried with the subranking array they belong to.
    /// </summary>
    public RankingFilter filter;
    public RankingData[] ranquingData;
    public int team;
}
