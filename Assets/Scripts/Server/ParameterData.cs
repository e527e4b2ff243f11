/// <summary>
/// Pairs a form field name with its string value for POSTed requests.
/// </summary>
public class ParameterData
{
    public ParameterData(string _header, string _paramValue)
    {
        header = _header;
        paramValue = _paramValue;
    }

    public string header { get; set; }
    public string paramValue { get; set; }
}
