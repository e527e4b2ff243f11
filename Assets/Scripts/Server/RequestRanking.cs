/*
 * Fetches one page of a sub-ranking, either across all players or within a team, and passes the
 * players to ServerConnection. The init overloads build the URL and record filter, rankingID and
 * team, which ResponseReceived copies onto the event; team -1 marks the non-team form. The reply's
 * players array becomes a PlayerData array in server order, along with the moreResults flag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase para gestionar la comunicación con el servidor para rellenar ranckings
/// Subranking del usuario dado
/// </summary>
public class RequestRanking : Request
{
    RankingFilter filter;
    string rankingID;
    int team;

    /// <summary>
    /// Method to initialize the request of a subranking page
    /// </summary>
    public void init(RankingFilter _filter, string _rankingID, int _page)
    {
        // Example: WEEK, ranking "abc" and page 2 give BASE_URL + "encesta/ranking/week/abc/2".
        url = ModelData.BASE_URL + "encesta/ranking/" + RankingFilterToString(_filter) + "/" + _rankingID + "/" + _page;
        filter = _filter;
        rankingID = _rankingID;
        team = -1;
    }

    public void init(RankingFilter _filter, int _team, string _rankingID, int _page)
    {
        // The path puts rankingID before team, unlike the parameter order.
        url = ModelData.BASE_URL + "encesta/rankingTeam/" + RankingFilterToString(_filter) + "/" + _rankingID + "/" + _team + "/" + _page;
        filter = _filter;
        rankingID = _rankingID;
        team = _team;
    }

    protected override void ResponseReceived(string rawJson)
    {
        try
        {
            Dictionary<string, object> _dictionary = MiniJSON.Json.Deserialize(rawJson) as Dictionary<string, object>;

            ServerEventSubranquing _serverEvent = new ServerEventSubranquing();

            //Parse json response
            _serverEvent.message = (string)_dictionary["message"];
            _serverEvent.code = (int)(long)_dictionary["code"];
            _serverEvent.moreResults = (bool)_dictionary["moreResults"];
            _serverEvent.team = team;

            // A JSON null players value takes the "Empty List" branch; a missing key throws into
            // the catch instead.
            if (_dictionary["players"] != null)
            {
                // If players is not an array, the as-cast gives null and Count throws, ending in
                // the generic error.
                List<object> playersList = _dictionary["players"] as List<object>;
                _serverEvent.playerData = new PlayerData[playersList.Count];

                _serverEvent.filter = filter;
                _serverEvent.rankingID = rankingID;

                for (int i = 0; i < playersList.Count; i++)
                {
                    Dictionary<string, object> user = playersList[i] as Dictionary<string, object>;

                    string name = (string)user["name"];
                    string facebookID = (string)user["facebookID"];
                    int rankingPos = (int)(long)user["rankingPos"];
                    int score = (int)(long)user["score"];
                    bool isRookie = (bool)user["isRookie"];
                    int _teamID = (int)(long)user["teamID"];

                    _serverEvent.playerData[i] = new PlayerData(name, facebookID, _teamID, rankingPos, score, isRookie);
                }

                //Check the result
                if (_serverEvent.code != 0)
                {
                    // The code is checked only after the players are parsed, so a reply with null
                    // players reports "Empty List" whatever its code.
                    errorMessage = _serverEvent.message;
                    errorCode = _serverEvent.code;
                    ServerConnection.getInstance().treatError(this);
                }
                else
                {
                    ServerConnection _connection = ServerConnection.getInstance();
                    _connection.DataReceived(_serverEvent);
                }
            }
            else
            {
                // errorCode is not set on this path and keeps its previous value.
                errorMessage = "Empty List";
                ServerConnection.getInstance().treatError(this);
            }
        }
        catch
        {
            errorMessage = "error de plataforma";
            ServerConnection.getInstance().treatError(this);
        }

        Destroy(GameObject.Find("RequestObject"));
    }
}
