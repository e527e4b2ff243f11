/*
 * Fetches, creates or updates the player's profile and reports the reply to ServerConnection. An
 * init variant sets the URL before the inherited Call: fetching sets only the URL, while create
 * and update also post nickname and teamID. ResponseReceived reads message and code and fills
 * ProfileData when the reply carries a profile object. It then routes nonzero codes and parse
 * failures to treatError and success to DataReceived.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase para gestionar la comunicación con el servidor para rellenar, crear y/o actualizar el perfil de usuario
/// </summary>
public class RequestProfile : Request
{
    /// <summary>
    /// Method to first check profile existance and fill data
    /// </summary>
    public void init(string _facebookID)
    {
        // Only the URL changes, so the request keeps its current method and parameters, GET after
        // Start.
        url = ModelData.BASE_URL + "encesta/profile/" + _facebookID;
    }

    public void initWithRegisterData(string _facebookID, string _nickname, int _teamID)
    {
        // Create and update differ only in the URL path; both post the same two fields.
        url = ModelData.BASE_URL + "encesta/profile/create/" + _facebookID;

        parameters = new ParameterData[2];
        parameters[0] = new ParameterData("nickname", _nickname);
        parameters[1] = new ParameterData("teamID", string.Empty + _teamID);

        method = RequestMethod.REQUEST_METHOD_POST;
    }

    public void initWithUpdatedData(string _facebookID, string _nickname, int _teamID)
    {
        url = ModelData.BASE_URL + "encesta/profile/update/" + _facebookID;

        parameters = new ParameterData[2];
        parameters[0] = new ParameterData("nickname", _nickname);
        parameters[1] = new ParameterData("teamID", string.Empty + _teamID);

        method = RequestMethod.REQUEST_METHOD_POST;
    }

    protected override void ResponseReceived(string rawJson)
    {
        try
        {
            Dictionary<string, object> _dictionary = MiniJSON.Json.Deserialize(rawJson) as Dictionary<string, object>;

            ServerEventProfileData _serverEvent = new ServerEventProfileData();

            //Parse json response
            _serverEvent.message = (string)_dictionary["message"];
            _serverEvent.code = (int)(long)_dictionary["code"];

            // The cast yields null for a JSON null profile, so that case is skipped, but an absent
            // "profile" key throws into the catch.
            Dictionary<string, object> _dictionaryProfile = (Dictionary<string, object>)_dictionary["profile"];

            //Profile data
            if (_dictionaryProfile != null)
            {
                _serverEvent.profile = new ProfileData();
                // teamID arrives as text; a non-numeric value makes Convert.ToInt16 throw, ending
                // in the generic error.
                _serverEvent.profile.teamID = System.Convert.ToInt16((string)_dictionaryProfile["teamID"]);
                _serverEvent.profile.throws2points = (int)(long)_dictionaryProfile["throws2points"];
                _serverEvent.profile.scored2points = (int)(long)_dictionaryProfile["scored2points"];
                _serverEvent.profile.throws3points = (int)(long)_dictionaryProfile["throws3points"];
                _serverEvent.profile.scored3points = (int)(long)_dictionaryProfile["scored3points"];
                // Rates must be boxed doubles; the int cast truncates toward zero, e.g. 66.7
                // becomes 66.
                _serverEvent.profile.rate2Scores = (int)(double)_dictionaryProfile["rate2Scores"];
                _serverEvent.profile.rate3Scores = (int)(double)_dictionaryProfile["rate3Scores"];
                _serverEvent.profile.numGames = (int)(long)_dictionaryProfile["numGames"];
                _serverEvent.profile.numGamesNoMarker = (int)(long)_dictionaryProfile["numGamesNoMarker"];
                _serverEvent.profile.nickname = (string)_dictionaryProfile["nickname"];
                _serverEvent.profile.facebookID = (string)_dictionaryProfile["facebookID"];
            }

            //Check the result
            if (_serverEvent.code != 0)
            {
                // The profile is parsed before this check, so a malformed profile ends in the
                // catch even when the reply carries an error code.
                errorMessage = _serverEvent.message;
                errorCode = _serverEvent.code;
                ServerConnection.getInstance().treatError(this);
            }
            else
            {
                ServerConnection.getInstance().DataReceived(_serverEvent);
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
