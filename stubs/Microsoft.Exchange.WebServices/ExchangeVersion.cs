// Plain stand-in for Microsoft.Exchange.WebServices.Data (EWS managed API, not served). The
// project only imports this namespace next to its own ExchVersion enum and calls none of its
// members; this holds the server versions the API names.
namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion
    {
        Exchange2007_SP1,
        Exchange2010,
        Exchange2010_SP1,
        Exchange2010_SP2,
        Exchange2013,
        Exchange2013_SP1
    }
}
