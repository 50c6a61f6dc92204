/*
 * Splits a semicolon-separated key=value string into Exchange address-book settings, or builds
 * that string from given values and parses it back. Because of this, every constructor fills the
 * properties the same way. The three value-taking constructors differ only in which of FBA,
 * Domain, ClientID and TenantID they supply; the others are passed as blank or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.BL.UT.Parser
{
    /// <summary>
    /// The connection string of an Exchange (or Office 365) address book,
    /// "Server=..;FBA=..;Domain=..;User=..;Password=..;PublicAB=..;ClientID=..;TenantID=..", built
    /// from its parts or read back into them.
    /// </summary>
    public class ExchConnStrParser
    {
        public ExchConnStrParser(string connStr)
        {
            // Each ';' piece splits at its first '=' only, so a value may itself contain '=';
            // pieces without '=' are dropped. Keys are trimmed and matched ignoring case, and
            // among duplicate keys the first wins, while values keep their spaces. Example:
            // "server=a; SERVER=b" gives Server "a". A null string yields no keys.
            Dictionary<string, string> parts = (connStr ?? string.Empty).Split(';')
                .Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .GroupBy(p => p[0].Trim(), StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.First()[1], StringComparer.OrdinalIgnoreCase);
            // A missing key reads as an empty string, never null.
            Func<string, string> v = k => parts.ContainsKey(k) ? parts[k] : string.Empty;
            ServerAddr = v("Server");
            // Only "true" in any case, or "1", turns FBA on; any other value or a missing key
            // leaves it false.
            FormBasedAuth = v("FBA").Equals("true", StringComparison.OrdinalIgnoreCase) || v("FBA") == "1";
            Domain = v("Domain");
            UserName = v("User");
            Password = v("Password");
            PublicAddrBook = v("PublicAB");
            ClientID = v("ClientID");
            TenantID = v("TenantID");
            // Keeps the string as given (empty for null), not rebuilt from the parsed values.
            ConnStr = connStr ?? string.Empty;
        }

        public ExchConnStrParser(string serverAddr, bool formBasedAuth, string domain, string userName, string password, string publicAddrBook)
            : this(Build(serverAddr, formBasedAuth, domain, userName, password, publicAddrBook, string.Empty, string.Empty))
        {
        }

        public ExchConnStrParser(string serverAddr, string domain, string userName, string password, string publicAddrBook)
            : this(serverAddr, false, domain, userName, password, publicAddrBook)
        {
        }

        /// <summary>
        /// Office 365 through OAuth (client and tenant IDs).
        /// </summary>
        public ExchConnStrParser(string serverAddr, string userName, string password, string publicAddrBook, string clientID, string tenantID)
            : this(Build(serverAddr, false, string.Empty, userName, password, publicAddrBook, clientID, tenantID))
        {
        }

        private static string Build(string serverAddr, bool fba, string domain, string userName, string password, string publicAddrBook, string clientID, string tenantID)
        {
            // The bool is written as "True" or "False", which the parsing constructor reads back
            // through its case-insensitive "true" test; a null argument is written as empty.
            return string.Format("Server={0};FBA={1};Domain={2};User={3};Password={4};PublicAB={5};ClientID={6};TenantID={7}",
                serverAddr, fba, domain, userName, password, publicAddrBook, clientID, tenantID);
        }

        public string ConnStr { get; private set; }
        public string ServerAddr { get; private set; }
        public bool FormBasedAuth { get; private set; }
        public string Domain { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public string PublicAddrBook { get; private set; }
        public string ClientID { get; private set; }
        public string TenantID { get; private set; }
    }
}
