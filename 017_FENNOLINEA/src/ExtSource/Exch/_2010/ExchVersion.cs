/*
 * Names Exchange server versions as int values 0 to 4, in the order listed.
 */
using System.Security.Cryptography.X509Certificates;
using Microsoft.Exchange.WebServices.Data;

namespace FENNOLIN.EA.ExtSource.Exch._2010
{
    public enum ExchVersion : int
    {
        _2007SP1,
        _2010,
        _2010SP1,
        _2013,
        _Office365
    }
}
