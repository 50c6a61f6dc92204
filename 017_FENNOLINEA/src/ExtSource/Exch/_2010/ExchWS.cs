namespace FENNOLIN.EA.ExtSource.Exch._2010
{
    /// <summary>
    /// Exchange 2010 / 2013 / Office 365 address books, read through the Exchange 2007 SP1 web
    /// service binding (Exch2007WS), which later servers still answer: the same folders, contacts
    /// and sign-in test, at the server address given, with the user name and password. The
    /// version and the client and tenant ids of an Office 365 app sign-in are not used: no such
    /// sign-in service is reached from here.
    /// </summary>
    public class ExchWS : global::FENNOLIN.EA.Exch._2007.Exch2007WS
    {
        public ExchWS(string url, string domain, string username, string password, ExchVersion version, string clientID, string tenantID)
            : base(url, domain, username, password)
        {
        }
    }
}
