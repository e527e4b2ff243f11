/*
 * Sends one finished game's shot counts, position and marker flag to the server as a POST, then
 * reports the reply to ServerConnection. init must run before the inherited Call. ResponseReceived
 * sends nonzero codes and any parse failure to treatError and success to DataReceived, then
 * destroys the RequestObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Clase para gestionar la comunicación con el servidor para alamacenar los 
/// datos de una partida finalizada del usuario
/// </summary>
public class RequestGameFinished : Request
{
    /// <summary>
    /// Method to initialize the properties need to connect with the server
    /// </summary>
    public void init(string _facebookID, float _latitude, float _longitude, int _throws2points, int _scored2points, int _throws3points, int _scored3points, bool _marker)
    {
        url = ModelData.BASE_URL + "encesta/gameFinished/" + _facebookID;

        parameters = new ParameterData[7];
        // InvariantCulture keeps a dot as the decimal separator on any device locale, e.g. "40.5"
        // rather than "40,5".
        parameters[0] = new ParameterData("latitude", _latitude.ToString(CultureInfo.InvariantCulture));
        parameters[1] = new ParameterData("longitude", _longitude.ToString(CultureInfo.InvariantCulture));
        parameters[2] = new ParameterData("throws2points", string.Empty + _throws2points);
        parameters[3] = new ParameterData("scored2points", string.Empty + _scored2points);
        parameters[4] = new ParameterData("throws3points", string.Empty + _throws3points);
        parameters[5] = new ParameterData("scored3points", string.Empty + _scored3points);
        // Lowercase literals instead of bool.ToString, which would give "True" or "False".
        string _hasMarker = "false";
        if (_marker)
        {
            _hasMarker = "true";
        }
        parameters[6] = new ParameterData("marker", _hasMarker);

        method = RequestMethod.REQUEST_METHOD_POST;
    }

    protected override void ResponseReceived(string rawJson)
    {
        try
        {
            Dictionary<string, object> _dictionary = MiniJSON.Json.Deserialize(rawJson) as Dictionary<string, object>;

            ServerEventGameFinishedData _serverEvent = new ServerEventGameFinishedData();

            //Parse json response
            _serverEvent.message = (string)_dictionary["message"];
            // The unbox only succeeds if the code is boxed as long; any other type throws into the
            // catch.
            _serverEvent.code = (int)(long)_dictionary["code"];

            //Check the result
            if (_serverEvent.code != 0)
            {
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
            // Any failure, such as a missing key or a reply that is not a JSON object, is reported
            // with this generic message and errorCode left untouched.
            errorMessage = "error de plataforma";
            ServerConnection.getInstance().treatError(this);
        }

        Destroy(GameObject.Find("RequestObject"));
    }
}
