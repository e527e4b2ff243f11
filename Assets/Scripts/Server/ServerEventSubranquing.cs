/// <summary>
/// Clase que agrupa la información de un subrankings recibido del servidor
/// </summary>
public class ServerEventSubranquing : ServerEvent
{
    public RankingFilter filter;
    public string rankingID;
    /// <summary>
    /// Players of the subranking named by rankingID.
    /// </summary>
    public PlayerData[] playerData;
    public bool moreResults;
    public int team;
}
