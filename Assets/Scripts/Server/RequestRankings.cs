/*
 * Fetches the main rankings view: a list of named rankings, each with its players, optionally
 * scoped to a team and to a player's ID. The four init overloads only build the URL and store
 * filter and team, with -1 meaning no team. ResponseReceived builds a RankingData per entry. On
 * code 0 it forwards the event and logs an analytics event; nonzero codes and any exception go to
 * treatError.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase para gestionar la comunicación con el servidor para rellenar ranckings
/// Ranking principal
/// </summary>
public class RequestRankings : Request
{
    RankingFilter filter;
    int team;

    /// <summary>
    /// Method to initialize the request of the main rankings
    /// </summary>
    public void init(RankingFilter _filter)
    {
        // Example: DAY gives BASE_URL + "encesta/rankings/day"; the overloads below append the
        // player ID and/or switch to the rankingsTeam path.
        url = ModelData.BASE_URL + "encesta/rankings/" + RankingFilterToString(_filter);
        filter = _filter;
        team = -1;
    }

    public void init(RankingFilter _filter, string _facebookID)
    {
        url = ModelData.BASE_URL + "encesta/rankings/" + RankingFilterToString(_filter) + "/" + _facebookID;
        filter = _filter;
        team = -1;
    }

    public void init(RankingFilter _filter, int _team)
    {
        url = ModelData.BASE_URL + "encesta/rankingsTeam/" + RankingFilterToString(_filter) + "/" + _team;
        filter = _filter;
        team = _team;
    }

    public void init(RankingFilter _filter, int _team, string _facebookID)
    {
        // Team comes before the player ID here, e.g. MONTH and team 3 give
        // ".../rankingsTeam/month/3/" followed by the ID.
        url = ModelData.BASE_URL + "encesta/rankingsTeam/" + RankingFilterToString(_filter) + "/" + _team + "/" + _facebookID;
        filter = _filter;
        team = _team;
    }

    protected override void ResponseReceived(string rawJson)
    {
        try
        {
            Dictionary<string, object> _dictionary = MiniJSON.Json.Deserialize(rawJson) as Dictionary<string, object>;

            ServerEventRanquings _serverEvent = new ServerEventRanquings();

            //Parse json response
            _serverEvent.message = (string)_dictionary["message"];
            _serverEvent.code = (int)(long)_dictionary["code"];

            // The rankings array is required; without it the as-cast gives null and Count throws
            // into the catch.
            List<object> rankingsList = _dictionary["rankings"] as List<object>;
            _serverEvent.ranquingData = new RankingData[rankingsList.Count];

            _serverEvent.filter = filter;
            _serverEvent.team = team;

            for (int i = 0; i < rankingsList.Count; i++)
            {
                Dictionary<string, object> ranking = rankingsList[i] as Dictionary<string, object>;

                string _rankingName = (string)ranking["name"];
                string _rankingID = (string)ranking["rankingID"];
                // Each ranking needs its own players array, read with the same fields and casts as
                // the sub-ranking request.
                List<object> playersList = ranking["players"] as List<object>;
                PlayerData[] _playerData = new PlayerData[playersList.Count];

                for (int j = 0; j < playersList.Count; j++)
                {
                    Dictionary<string, object> user = playersList[j] as Dictionary<string, object>;

                    string name = (string)user["name"];
                    string facebookID = (string)user["facebookID"];
                    int rankingPos = (int)(long)user["rankingPos"];
                    int score = (int)(long)user["score"];
                    bool isRookie = (bool)user["isRookie"];
                    int _teamID = (int)(long)user["teamID"];

                    _playerData[j] = new PlayerData(name, facebookID, _teamID, rankingPos, score, isRookie);
                }

                _serverEvent.ranquingData[i] = new RankingData(_rankingName, _playerData, _rankingID);
            }

            //Check the result
            if (_serverEvent.code != 0)
            {
                // The whole reply is parsed before this point, so a malformed body ends in the
                // catch even when it carries an error code.
                errorMessage = _serverEvent.message;
                errorCode = _serverEvent.code;
                ServerConnection.getInstance().treatError(this);
            }
            else
            {
                ServerConnection _connection = ServerConnection.getInstance();
                _connection.DataReceived(_serverEvent);
                // Sent only on success, with the same filter string as the URL, e.g. "Ranking
                // Type: month".
                FlurryAndroid.logEvent("Ranking Type: " + RankingFilterToString(filter));
            }
        }
        catch (System.Exception ex)
        {
            // The exception text goes to the log before being replaced by the generic message
            // passed to treatError.
            Debug.LogError(ex.Message);
            errorMessage = "error de plataforma";
            ServerConnection.getInstance().treatError(this);
        }

        Destroy(GameObject.Find("RequestObject"));
    }
}
