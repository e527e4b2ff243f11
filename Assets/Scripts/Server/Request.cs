using UnityEngine;
using System.Collections;

/// <summary>
/// Clase para realizar conexiones al servidor con WWW y recoger los resultados.
/// </summary>
public class Request : MonoBehaviour
{
    /// <summary>
    /// gets and sets to provide the url destination.
    /// </summary>
    public string url { get; set; }
    public ParameterData[] parameters { get; set; }
    /// <summary>
    /// Provides the string containing any error that might occur over the request
    /// </summary>
    public string errorMessage { get; set; }
    /// <summary>
    /// Message received from the platform indicating any problem occurred.
    /// </summary>
    public int errorCode { get; set; }
    public bool endedWithErrors { get; set; }
    public RequestMethod method { get; set; }

    /// <summary>
    /// Start runs before the first Update, so url and method set earlier are reset here.
    /// </summary>
    private void Start()
    {
        url = string.Empty;
        errorMessage = string.Empty;
        errorCode = 0;
        endedWithErrors = false;

        method = RequestMethod.REQUEST_METHOD_GET;
    }

    private void Update()
    {
    }

    public void SetMethod(RequestMethod _method)
    {
        method = _method;
    }

    public void Call()
    {
        ServerConnection _connection = ServerConnection.getInstance();

        // GET marks the shared connection as downloading; any other method marks it uploading.
        if (method == RequestMethod.REQUEST_METHOD_GET)
        {
            _connection.IsDownloading = true;
            _connection.IsUploading = false;
        }
        else
        {
            _connection.IsDownloading = false;
            _connection.IsUploading = true;
        }

        // With no network the error is reported and no request coroutine starts.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _connection.treatError("es necesario activar la conexión de datos");
        }
        else
        {
            StartCoroutine(GetData());
        }
    }

    private IEnumerator GetData()
    {
        Debug.Log(string.Format("URL:{0}", url));

        ModelData modelData = ModelData.getInstance();

        //Create an empty WWW request object
        WWW emptyRequest = new WWW(string.Empty);
        //Define the properties of the request depending on the method selected
        if (method == RequestMethod.REQUEST_METHOD_GET)
        {
            // GET sends only the url; parameters are ignored.
            emptyRequest = new WWW(url);
        }
        else
        {
            WWWForm form = new WWWForm();
            // Non-GET methods need parameters to be non-null; each becomes a form field.
            foreach (ParameterData parameter in parameters)
            {
                Debug.Log(string.Format("PARAMETER: {0}\nVALUE: {1}", parameter.header, parameter.paramValue));
                form.AddField(parameter.header, parameter.paramValue);
            }
            emptyRequest = new WWW(url, form);
        }

        // The using block disposes the WWW once the response is handled.
        using (WWW w = emptyRequest)
        {
            // Wait until the request connection ends
            while (!w.isDone)
            {
                // The shared timeout drains by frame time, in seconds, while the request is
                // pending.
                modelData.Timeout -= Time.deltaTime;
                if (modelData.Timeout < 0)
                {
                    ServerConnection.getInstance().treatError("fallo de conexión");
                    // Errors destroy the scene object named RequestObject.
                    Destroy(GameObject.Find("RequestObject"));
                }

                yield return null;
            }

            // Only a response with a null error reaches ResponseReceived.
            if (w.error != null)
            {
                ServerConnection.getInstance().treatError("Hay problemas de conexión. Inténtalo de nuevo más tarde");
                Destroy(GameObject.Find("RequestObject"));
            }
            else
            {
                ResponseReceived(w.text);
            }
        }

        StopCoroutine("GetData");
    }
    /// <summary>
    /// Subclasses override this to parse the body; the base version ignores it.
    /// </summary>
    protected virtual void ResponseReceived(string rawJSON) { }

    protected static string RankingFilterToString(RankingFilter _filter)
    {
        switch (_filter)
        {
            case RankingFilter.DAY: return "day";
            case RankingFilter.WEEK: return "week";
            case RankingFilter.MONTH: return "month";
            case RankingFilter.YEAR: return "year";
            case RankingFilter.ROOKIE: return "rookie";
        }
        // Unlisted filter values map to an empty string.
        return string.Empty;
    }
}
