/*
 * Queries an LDAP or Active Directory store for user entries and turns each hit into an ADUser,
 * using a configurable attribute mapping. Search is the main path. It merges mapping-driven
 * control filters with the caller's filter and collects every mapped attribute name. Initialize
 * then turns the raw semicolon lists into a DC= domain, OU paths, group DNs, an LDAP filter and
 * search paths, in that order, because each builder reads fields set by the earlier ones. Each
 * path is searched with a subtree DirectorySearcher, and every result passes through GetADUserProp
 * into ADUserList. AuthenticateUser and GetUserPropValue reuse the same fields for single-entry
 * lookups with escaped values, and any failure sets HasError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using Domain = System.DirectoryServices.ActiveDirectory.Domain;
using System.Text;

using FENNOLIN.BL.UT.Parser;
using FENNOLIN.Entity.AD;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Lib;
using FENNOLIN.Entity.Types;
using FENNOLIN;

namespace FENNOLIN.EA.LDAP
{
    /// <summary>
    /// Holds the resolved search settings between calls, so each search or lookup overwrites the
    /// filter, properties and user list left by the previous call on the same instance.
    /// </summary>
    public class ADSearcher
    {
        #region Private Members

        /// <summary>
        /// DC= form of the domain built by BuildSearchDomain, appended to OU paths, group DNs and
        /// search paths; when it is empty no domain suffix is added anywhere.
        /// </summary>
        private string _SearchDomain = string.Empty;
        /// <summary>
        /// Final LDAP filter string; AuthenticateUser and GetUserPropValue replace it with a single
        /// attr=value term.
        /// </summary>
        private string _SearchFilter = string.Empty;
        /// <summary>
        /// One LDAP path per OU, or a single path when no OU is set; built last in Initialize
        /// because it needs both the domain and the OUs.
        /// </summary>
        private string[] _SearchPaths = new string[] { };
        /// <summary>
        /// Attribute names requested from the server, with case-insensitive repeats removed;
        /// BuildDt also uses them as column names.
        /// </summary>
        private string[] _PropertiesToLoad = new string[] { };
        /// <summary>
        /// Group DNs, one per group per OU, turned into nested-membership terms of the filter.
        /// </summary>
        private string[] _SearchSecGrps = new string[] { };
        /// <summary>
        /// RDN paths, one per configured OU, for example OU=Sales,OU=Europe.
        /// </summary>
        private string[] _SearchOrgUnits = new string[] { };
        /// <summary>
        /// Extra attribute names whose values GetADUserProp copies into ADUser.PropToLoad, with
        /// every value of an attribute joined by new lines.
        /// </summary>
        private string[] _PropertiesToRead = new string[] { };
        /// <summary>
        /// Zero leaves the DirectorySearcher's own size limit untouched.
        /// </summary>
        private int _SizeLimit;
        private ADConnection _AdConnection;
        /// <summary>
        /// Provider-scoped mapping entries searched by GetSyncMapValue; Initialize stores the
        /// caller's list here.
        /// </summary>
        private List<SyncMap> _MappingAttributes;
        /// <summary>
        /// Replaced with a new list at the start of each Search, so it holds only the latest
        /// search's users.
        /// </summary>
        private List<ADUser> _ADUserList = new List<ADUser>();
        /// <summary>
        /// Only ever assigned true in this class, so once a call fails it stays true for the rest
        /// of the instance's life.
        /// </summary>
        private bool _HasError;
        /// <summary>
        /// A value of 2 makes GetADUserProp drop everything from the first '@' of the user name;
        /// any other value keeps the name whole.
        /// </summary>
        private int _FormatUserName = 1;
        /// <summary>
        /// Passed to EmailParser together with each mapped e-mail value.
        /// </summary>
        private string _DefaultEmailFormat = "TIF";
        /// <summary>
        /// Compared with AddressType values; the fax, e-mail or phone address whose type matches is
        /// flagged primary.
        /// </summary>
        private int _PreferAddrType = 1;
        private int _RoleID = 4;

        #endregion

        #region Properties

        public string SearchDomain
        {
            get { return _SearchDomain; }
        }

        public string SearchFilter
        {
            get { return _SearchFilter; }
        }

        public string[] SearchPaths
        {
            get { return _SearchPaths; }
        }

        public string[] PropertiesToLoad
        {
            get { return _PropertiesToLoad; }
        }

        public string[] SearchSecGrps
        {
            get { return _SearchSecGrps; }
        }

        public string[] SearchOrgUnits
        {
            get { return _SearchOrgUnits; }
        }

        /// <summary>
        /// Can be changed between calls, but Search overwrites it with its sizeLimit argument.
        /// </summary>
        public int SizeLimit
        {
            get { return _SizeLimit; }
            set { _SizeLimit = value; }
        }

        /// <summary>
        /// Setting this directly skips Initialize; BuildSearchOrgUnits and CreateDirectorySearcher
        /// read it, so it must be set before any search runs.
        /// </summary>
        public ADConnection AdConnection
        {
            get { return _AdConnection; }
            set { _AdConnection = value; }
        }

        /// <summary>
        /// GetADUserProp and FillUpRow look keys up in this list, so it must be non-null before
        /// either runs.
        /// </summary>
        public List<SyncMap> MappingAttributes
        {
            get { return _MappingAttributes; }
            set { _MappingAttributes = value; }
        }

        public bool HasError
        {
            get { return _HasError; }
        }

        public string[] PropertiesToRead
        {
            get { return _PropertiesToRead; }
            set { _PropertiesToRead = value; }
        }

        #endregion

        /// <summary>
        /// Returns the live list object; the next Search assigns a fresh list, so a reference taken
        /// earlier keeps the earlier results.
        /// </summary>
        public List<ADUser> ADUserList { get => _ADUserList; }

        /// <summary>
        /// All state is set later by Search, AuthenticateUser or GetUserPropValue.
        /// </summary>
        public ADSearcher()
        {
        }
                #region Custom Methods


        #region Helper to handle escapes and split

        /// <summary>
        /// Split a string by a delimater, respecting escaping with '\'.
        /// A '\' placed before the delimiter or before another '\' escapes that character.
        /// </summary>
        /// <param name="input">The input string.</param>
        /// <param name="delimiter">The character to split by.</param>
        /// <param name="keepEscapeChar">
        /// If true, keeps the '\' in output. If false, removes it.
        /// </param>
        private string[] SplitWithEscape(string input, char delimiter, bool keepEscapeChar = false)
        {
            // Null, empty or blank input yields an empty array rather than one empty part.
            if (string.IsNullOrWhiteSpace(input))
                return new string[] { };

            var result = new List<string>();
            var current = new StringBuilder();
            // True when the previous backslash escaped this character, which is then taken
            // literally even if it is the delimiter.
            bool isEscaped = false;

            // For the text a\,b,c split on ',', the result is [a\,b, c] with keepEscapeChar true
            // and [a,b, c] with false. Every caller in this class passes true, so escapes survive
            // into the LDAP strings.
            for (int i = 0; i < input.Length; i++)
            {
                char c = input[i];

                if (isEscaped)
                {
                    // Last char was '\' (processed), just add this char
                    current.Append(c);
                    isEscaped = false;
                    continue;
                }

                if (c == '\\')
                {
                    // Check for escape '\' when followed by delimiter/backslash
                    if (i + 1 < input.Length)
                    {
                        char next = input[i + 1];

                        // A backslash before any other character is not an escape and is kept as
                        // written, so a\b stays a\b.
                        if (next == delimiter || next == '\\')
                        {
                            // For LDAP queries, keepEscapeChar = true to preserve '\'
                            if (keepEscapeChar)
                                current.Append(c);  // keep '\'

                            isEscaped = true;  // next char is taken literally
                            continue;
                        }
                        // Else, single backslash stays in output
                        current.Append(c);
                        continue;
                    }

                    // Last char is backslash
                    current.Append(c);
                    continue;
                }

                // Parts are trimmed and empty ones dropped, so a;;b and a; ;b both give two parts.
                if (c == delimiter)
                {
                    var part = current.ToString().Trim();
                    if (!string.IsNullOrEmpty(part))
                        result.Add(part);
                    current.Clear();
                    continue;
                }

                // Normal char
                current.Append(c);
            }

            // The text after the last delimiter is the final part; a trailing delimiter adds
            // nothing.
            var final = current.ToString().Trim();
            if (!string.IsNullOrEmpty(final))
                result.Add(final);

            return result.ToArray();
        }


        #endregion
        /// <summary>
        /// Turns a domain name into a comma-separated DC= path, so corp.example.com becomes
        /// DC=corp,DC=example,DC=com. Parts that already start with DC=, in any case, are kept
        /// without a second prefix. The input is first passed through FriendlyDomainToLdapDomain,
        /// so a name the directory resolves is replaced by the name it reports. A null argument
        /// throws at Trim.
        /// </summary>
        private string BuildSearchDomain(string data)
        {
            StringBuilder sbDomain = new StringBuilder(string.Empty);
            string searchDomain = FriendlyDomainToLdapDomain(data.Trim());

            // Step 1: Split by commas respecting escapes
            string[] components = SplitWithEscape(searchDomain.Trim(), ',', true);
            List<string> domainComponents = new List<string>();

            // Step 2: Further split each component by dots respecting escapes
            foreach (var component in components)
            {
                var parts = SplitWithEscape(component, '.', true);
                domainComponents.AddRange(parts);
            }

            var arrData = domainComponents.ToArray();

            for (int nIndex = 0; nIndex < arrData.Length; nIndex++)
            {
                if (nIndex > 0)
                { sbDomain.Append(","); }

                // The prefix test is made on the upper-cased part, but the part is appended as
                // written, so dc=corp stays dc=corp.
                sbDomain.AppendFormat("{0}{1}", arrData[nIndex].ToUpperInvariant().StartsWith("DC=") ? string.Empty : "DC=", arrData[nIndex].Trim());
            }

            return sbDomain.ToString().Trim();
        }

        /// <summary>
        /// Turns a semicolon list of OUs, each a comma list of names, into one RDN path per OU. For
        /// any header other than LN, Sales,Europe;IT gives OU=Sales,OU=Europe and OU=IT; with LN
        /// the prefix is O= instead. Reads _AdConnection, so the connection must be assigned first.
        /// </summary>
        private string[] BuildSearchOrgUnits(string data)
        {
            string[] arrayOU = new string[] { };

            // Empty or blank input gives no OUs, which makes BuildSearchPaths fall back to a
            // single domain-level path; null throws at Trim.
            if (!string.IsNullOrWhiteSpace(data.Trim()))
            {
                string[] arrData = SplitWithEscape(data.Trim(), ';', true);
                arrayOU = new string[arrData.Length];

                for (int nIndex = 0; nIndex < arrData.Length; nIndex++)
                {
                    StringBuilder sbOU = new StringBuilder();

                    var innerParts = SplitWithEscape(arrData[nIndex].Trim().ToString(), ',', true);
                    for (int nInnerIndex = 0; nInnerIndex < innerParts.Length; nInnerIndex++)
                    {
                        if (nInnerIndex > 0)
                        { sbOU.Append(","); }

                        string part = innerParts[nInnerIndex].Trim();
                        if (_AdConnection.DirHeader == DirectoryHeader.LN)
                        {
                            // Components already starting with o= (ou= in the other branch), in
                            // any case, are kept without a prefix.
                            sbOU.AppendFormat("{0}{1}", part.ToLowerInvariant().StartsWith("o=") ? "" : "O=", part);
                        }
                        else
                        {
                            sbOU.AppendFormat("{0}{1}", part.ToLowerInvariant().StartsWith("ou=") ? "" : "OU=", part);
                        }
                    }

                    arrayOU[nIndex] = sbOU.ToString().Trim();
                }
            }

            return arrayOU;
        }

        /// <summary>
        /// Joins the connection's base path with each OU and the domain: base P, OU OU=IT and
        /// domain DC=corp,DC=com give P/OU=IT,DC=corp,DC=com. With no OUs there is one path,
        /// P/domain, or just P when the domain is empty. Depends on SearchDomain and SearchOrgUnits
        /// already being built.
        /// </summary>
        private string[] BuildSearchPaths()
        {
            string domain = SearchDomain;
            string[] ous = SearchOrgUnits;
            string[] paths = new string[ous.Length];
            string path = AdConnection.Path;

            if (ous.Length > 0)
            {
                for (int nIndex = 0; nIndex < ous.Length; nIndex++)
                {
                    paths[nIndex] = string.Format("{0}/{1}{2}", path.Trim(), ous[nIndex].Trim(), string.IsNullOrWhiteSpace(domain) ? string.Empty : string.Format(",{0}", domain));
                }
            }
            else
            {
                // Replaces the zero-length array made above, so the result always holds at least
                // one path.
                paths = new string[1];
                if (string.IsNullOrWhiteSpace(domain))
                { paths[0] = path.Trim(); }
                else
                { paths[0] = string.Format("{0}/{1}", path.Trim(), domain); }
            }

            return paths;
        }

        /// <summary>
        /// Splits the semicolon list and drops repeats compared case-insensitively, keeping the
        /// first spelling and the original order: mail;cn;Mail gives [mail, cn]. Empty or blank
        /// input gives an empty array.
        /// </summary>
        private string[] BuildPropertiesToLoad(string data)
        {
            string[] propertiesToLoad = new string[] { };
            ArrayList propTmp = new ArrayList();

            if (!string.IsNullOrWhiteSpace(data.Trim()))
            {
                string[] arrData = SplitWithEscape(data.Trim(), ';', true);

                foreach (var prop in arrData)
                {

                    bool isDuplicate = false;
                    //loop through to check if prop existing in the list
                    foreach (string property in propTmp)
                    {
                        if (prop.Trim().ToLower().Equals(property.Trim().ToLower()))
                        {
                            isDuplicate = true;
                            break;
                        }
                    }

                    if (!isDuplicate)
                    {
                        propTmp.Add(prop.Trim());
                    }

                }

                propertiesToLoad = new string[propTmp.Count];
                propTmp.CopyTo(propertiesToLoad);
            }

            return propertiesToLoad;
        }

        /// <summary>
        /// Builds group DNs from a semicolon list. Parts without '=' get CN=, the domain is added
        /// unless the group already contains DC=, and each OU is inserted unless the group already
        /// names an OU or O. Groups Admins;Staff with OU OU=IT and domain DC=corp,DC=com give
        /// CN=Admins,OU=IT,DC=corp,DC=com and CN=Staff,OU=IT,DC=corp,DC=com. Must run after the
        /// domain and OUs are built.
        /// </summary>
        private string[] BuildSearchSecurityGroup(string data)
        {
            // Empty input yields no groups and an empty result, so BuildSearchFilter adds no
            // membership term.
            string[] arrayData = SplitWithEscape(data.Trim(), ';', true);

            int nSecGrpPathSize = arrayData.Length;

            if (SearchOrgUnits.Length > 0)
            {
                // One output slot per group per OU: 2 groups and 3 OUs give 6 paths.
                nSecGrpPathSize *= SearchOrgUnits.Length;
            }


            string[] secGrpPaths = new string[nSecGrpPathSize];
            // Next free slot; it only advances in the OU branch, which fills slots in group-major
            // order.
            int nArraySize = 0;

            for (int nIndex = 0; nIndex < arrayData.Length; nIndex++)
            {
                StringBuilder sbSecGrps = new StringBuilder();

                var parts = SplitWithEscape(arrayData[nIndex].Trim(), ',', true);

                // Build secGrps path
                for (int j = 0; j < parts.Length; j++)
                {
                    if (j > 0)
                        sbSecGrps.Append(",");
                    sbSecGrps.AppendFormat("{0}{1}", parts[j].Contains("=") ? "" : "CN=", parts[j].Trim());
                }
                
                string cnPath = sbSecGrps.ToString();
                string dcPath = string.Empty;

                // The check runs on the upper-cased path, so a DC= part written in any case counts
                // as present.
                if (!cnPath.ToUpper().Contains("DC=") && !string.IsNullOrWhiteSpace(SearchDomain))
                {
                    // The separating comma is added only when there is a CN part before the
                    // domain.
                    if (!string.IsNullOrWhiteSpace(cnPath))
                    { dcPath = ","; }

                    dcPath = string.Format("{0}{1}", dcPath, SearchDomain);
                }

                if (SearchOrgUnits.Length > 0)
                {
                    for (int nOuIndex = 0; nOuIndex < SearchOrgUnits.Length; nOuIndex++)
                    {
                        StringBuilder sbTmp = new StringBuilder();

                        sbTmp.Append(sbSecGrps.ToString().Trim());

                        // The OU test is case-insensitive; a group given with its own OU or O part
                        // is not placed under the configured OUs.
                        if (!sbSecGrps.ToString().ToLower().Contains("ou=") && !sbSecGrps.ToString().ToLower().Contains("o="))
                        {
                            sbTmp.AppendFormat(",{0}", SearchOrgUnits[nOuIndex].Trim());
                        }
                        
                        secGrpPaths[nArraySize] = string.Format("{0}{1}", sbTmp.ToString(), dcPath);

                        nArraySize += 1;
                    }
                }
                else
                {
                    // Without OUs, slot i holds group i, so the array length equals the group
                    // count.
                    secGrpPaths[nIndex] = string.Format("{0}{1}", sbSecGrps.ToString(), dcPath);
                }

            }

            return secGrpPaths;
        }

        /// <summary>
        /// Builds the final LDAP filter. A single semicolon term is used as written; several are
        /// wrapped and AND-ed, so objectClass=user;mail=* gives (&amp;(objectClass=user)(mail=*)).
        /// Group DNs then add nested-membership terms. Reads SearchSecGrps, so it must run after
        /// BuildSearchSecurityGroup.
        /// </summary>
        private string BuildSearchFilter(string data)
        {
            string strSearchFilter = string.Empty;
            string strSecGrpSearchFilter = string.Empty;

            if (!string.IsNullOrWhiteSpace(data.Trim()))
            {
                string[] arrData = SplitWithEscape(data.Trim(), ';', true);

                StringBuilder sbSearchFilter = new StringBuilder();

                foreach (string param in arrData)
                {
                    // Parentheses are added only when there is more than one term, so a single
                    // term without its own parentheses stays bare.
                    sbSearchFilter.AppendFormat("{0}{1}{2}", arrData.Length > 1 ? "(" : string.Empty, param.Trim(), arrData.Length > 1 ? ")" : string.Empty);
                }

                strSearchFilter = string.Format("{0}{1}{2}", arrData.Length > 1 ? "(&" : string.Empty, sbSearchFilter.ToString().Trim(), arrData.Length > 1 ? ")" : string.Empty);
            }

            if (SearchSecGrps.Length > 0)
            {
                string[] secGrps = SearchSecGrps;

                StringBuilder sbSecGrpSearchFilter = new StringBuilder();
                foreach (var secGrp in secGrps)
                {
                    // 1.2.840.113556.1.4.1941 is the Active Directory in-chain matching rule, so a
                    // user matches through nested group membership as well as direct membership.
                    sbSecGrpSearchFilter.AppendFormat("(memberOf:1.2.840.113556.1.4.1941:={0})", secGrp.Trim());
                }

                // Several groups are OR-ed, so membership in any one of them is enough; a single
                // group gives one bare term.
                strSecGrpSearchFilter = string.Format("{0}{1}{2}", secGrps.Length == 1 ? string.Empty : "(|", sbSecGrpSearchFilter.ToString().Trim(), secGrps.Length == 1 ? string.Empty : ")");

                if (string.IsNullOrWhiteSpace(strSearchFilter))
                {
                    // With no base filter, the group term alone becomes the filter.
                    strSearchFilter = strSecGrpSearchFilter;
                }
                else
                {
                    // The base filter is wrapped in parentheses, unless it already has them, before
                    // it is AND-ed with the group term. This gives "(&(&(a)(b))(|...))" for a
                    // compound base, or "(&(x=y)(memberOf...))" for a single term.
                    strSearchFilter = string.Format("(&{0}{1})", strSearchFilter.StartsWith("(") ? strSearchFilter : string.Format("({0})", strSearchFilter), strSecGrpSearchFilter);
                }
            }

            return strSearchFilter;
        }

        /// <summary>
        /// Asks the directory for a domain's name using the connection's credentials. It first
        /// treats the input as a domain name; if that throws, it asks the configured server for its
        /// own domain, without using the input. If both lookups throw, the input comes back
        /// unchanged, so BuildSearchDomain still converts the text it was given.
        /// </summary>
        private string FriendlyDomainToLdapDomain(string friendlyDomainName)
        {
            string ldapDomain = friendlyDomainName;

            try
            {
                DirectoryContext objContext = new DirectoryContext(DirectoryContextType.Domain, friendlyDomainName, _AdConnection.UserName, _AdConnection.Password);

                Domain objDomain = Domain.GetDomain(objContext);

                // Domain.Name is the dotted DNS-style name, which BuildSearchDomain then splits on
                // dots.
                ldapDomain = objDomain.Name;

            }
            catch (Exception)
            {
                try
                {
                    DirectoryContext objContext = new DirectoryContext(DirectoryContextType.DirectoryServer, _AdConnection.Server, _AdConnection.UserName, _AdConnection.Password);

                    Domain objDomain = Domain.GetDomain(objContext);

                    ldapDomain = objDomain.Name;

                }
                catch (Exception) { /*Ignore error */}
            }

            return ldapDomain;
        }

        /// <summary>
        /// Configures a subtree searcher rooted at the given path from the current SearchFilter,
        /// PropertiesToLoad and SizeLimit, so those fields must be set before it is called.
        /// </summary>
        private DirectorySearcher CreateDirectorySearcher(string path)
        {
            DirectorySearcher searcher = new DirectorySearcher();

            try
            {
                searcher.SearchRoot = AdConnection.CreateADConnection(path);

                if (_AdConnection.DirHeader == DirectoryHeader.AD)
                { searcher.PageSize = 1000; }

                searcher.SearchScope = SearchScope.Subtree;

                // With no filter set, the searcher keeps its default filter, (objectClass=*).
                if (!string.IsNullOrEmpty(SearchFilter))
                {
                    searcher.Filter = SearchFilter;
                }
                if (PropertiesToLoad != null)
                {
                    searcher.PropertiesToLoad.AddRange(PropertiesToLoad);
                }
                // Zero keeps the searcher's default limit.
                if (SizeLimit != 0)
                {
                    searcher.SizeLimit = SizeLimit;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return searcher;
        }

        /// <summary>
        /// Runs a one-entry search from the connection's default root, using whatever SearchFilter
        /// and PropertiesToLoad the caller set just before; FindOne returns null when nothing
        /// matches.
        /// </summary>
        private SearchResult GetSearchResult()
        {
            try
            {
                DirectoryEntry objDirEntry = _AdConnection.CreateADConnection();
                DirectorySearcher searcher = CreateDirectorySearcher(objDirEntry.Path);

                return searcher.FindOne();
            }
            catch (ActiveDirectoryObjectNotFoundException)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns every match under the given path. An ActiveDirectoryObjectNotFoundException is
        /// rethrown as a plain Exception whose inner exception is the caught exception's
        /// InnerException.
        /// </summary>
        private SearchResultCollection GetSearchResults(string path)
        {
            try
            {
                DirectorySearcher searcher = CreateDirectorySearcher(path);

                return searcher.FindAll();
            }
            catch (ActiveDirectoryObjectNotFoundException aodnEx)
            {
                throw new Exception("Active Directory server not found!", aodnEx.InnerException);
            }
        }
        /// <summary>
        /// Resolves all search settings from raw configuration text. The order of the Build calls
        /// matters: OUs need the connection, groups need the domain and OUs, the filter needs the
        /// groups, and paths need the domain and OUs. Reordering them leaves a builder reading
        /// empty or stale fields.
        /// </summary>
        private void Initialize(ADConnection adConnection, string domain, string orgUnits, string securityGrps, string searchFilter, string propertiesToLoad, int sizeLimit, List<SyncMap> mappingAttributes, string propToRead, int formatUserName, string defaultEmailFormat, int preferAddrType, int roleID)
        {
            _AdConnection = adConnection;
            _SearchDomain = BuildSearchDomain(domain);
            _SearchOrgUnits = BuildSearchOrgUnits(orgUnits);
            _SearchSecGrps = BuildSearchSecurityGroup(securityGrps);
            _SearchFilter = BuildSearchFilter(searchFilter);
            _PropertiesToLoad = BuildPropertiesToLoad(propertiesToLoad);
            _SearchPaths = BuildSearchPaths();
            _SizeLimit = sizeLimit;
            _FormatUserName = formatUserName;
            _DefaultEmailFormat = defaultEmailFormat;
            _MappingAttributes = mappingAttributes;

            // When propToRead is null or empty, _PropertiesToRead keeps whatever value an earlier
            // call left.
            if (!string.IsNullOrEmpty(propToRead))
            {
                _PropertiesToRead = SplitWithEscape(propToRead.Trim(), ';', true);
            }

            // Collects a text summary of the resolved domain, OUs, groups, filter, loaded
            // properties and numbered paths.
            StringBuilder strb = new StringBuilder();

            strb.AppendLine(string.Format("--Search Domain: {0}", _SearchDomain));

            strb.AppendLine("--Search Org Units: ");

            foreach (string ou in _SearchOrgUnits)
            {
                strb.Append(ou.Trim());

                // A comma follows each item that differs from the last item, which comma-separates
                // the list.
                if (!ou.Equals(_SearchOrgUnits[_SearchOrgUnits.Length - 1].Trim()))
                {
                    strb.Append(",");
                }
            }

            strb.AppendLine("--Search Security Groups: ");

            foreach (string sg in _SearchSecGrps)
            {
                strb.Append(sg.Trim());

                if (!sg.Equals(_SearchSecGrps[_SearchSecGrps.Length - 1].Trim()))
                {
                    strb.Append(",");
                }
            }

            strb.AppendLine("--Search Filter: " + _SearchFilter);

            strb.AppendLine("--Properties to Read: ");

            foreach (string prop in _PropertiesToLoad)
            {
                strb.Append(prop.Trim());

                if (!prop.Equals(_PropertiesToLoad[_PropertiesToLoad.Length - 1].Trim()))
                {
                    strb.Append(",");
                }
            }

            strb.AppendLine("--Search Paths: ");

            for (int nIndex = 0; nIndex < _SearchPaths.Length; nIndex++)
            {
                int nCount = nIndex + 1;

                strb.AppendLine(string.Format("--{0}:{1}", nCount.ToString(), _SearchPaths[nIndex].Trim()));
            }

            _PreferAddrType = preferAddrType;
            _RoleID = roleID;
        }

        /// <summary>
        /// Makes a table with a Path column followed by one text column per loaded attribute name,
        /// in PropertiesToLoad order.
        /// </summary>
        private DataTable BuildDt()
        {
            DataTable dtUserProp = new DataTable();

            dtUserProp.Columns.Add("Path");

            foreach (string prop in PropertiesToLoad)
            {
                dtUserProp.Columns.Add(prop.Trim());
            }

            return dtUserProp;
        }

        /// <summary>
        /// Fills a new row that is not added to the table. Each public field of SyncDictionary
        /// supplies a key, GetSyncMapValue maps the key to an attribute name, and the attribute's
        /// first value is written under the key's column.
        /// </summary>
        private DataRow FillUpRow(string path, ResultPropertyCollection prop, DataTable dt)
        {
            DataRow drUserProp = dt.NewRow();

            drUserProp["Path"] = path.Trim();

            // GetValue(null) reads static fields; a field that is not a string gives a null key,
            // which matches no mapping.
            foreach (System.Reflection.FieldInfo fi in typeof(SyncDictionary).GetFields())
            {
                string propKey = fi.GetValue(null) as String;

                string actualKey = GetSyncMapValue(_MappingAttributes, propKey);

                if (prop.Contains(actualKey))
                {
                    object vList = prop[actualKey][0];

                    if (vList != null)
                    {
                        // A byte-array value is read as a GUID, which needs exactly 16 bytes; any
                        // other length throws.
                        if (vList.GetType().Name == typeof(Byte[]).Name)
                        {
                            byte[] pBytes = vList as byte[];
                            Guid guid = new Guid(pBytes);
                            // The column is named by the key, not the attribute, so the table
                            // needs a column for every key that finds a value, or the row indexer
                            // throws.
                            drUserProp[propKey] = guid.ToString();
                        }
                        else
                        {
                            drUserProp[propKey] = vList.ToString().Trim();
                        }
                    }
                }
            }

            return drUserProp;
        }

        /// <summary>
        /// Maps one search result to an ADUser. A field is filled only when its SYNC.MAP key has an
        /// active mapping and the entry carries that attribute, and usually only the first value is
        /// used. Unmapped or absent attributes leave the field at its default. Exceptions propagate
        /// to Search, which then skips the entry.
        /// </summary>
        private ADUser GetADUserProp(string path, ResultPropertyCollection prop, string providerType)
        {
            ADUser user = new ADUser();

            user.Path = path;

            string key = string.Empty;

            //UserName
            string userName = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.USERNAME");
            key = userName;
            if (!string.IsNullOrWhiteSpace(userName) && prop.Contains(key))
            {
                string strUserName = prop[key][0].ToString().Trim();

                user.SyncUserName = strUserName;

                if (_FormatUserName == 2 && strUserName.Contains("@"))
                {
                    //unformat username.. remove @
                    strUserName = strUserName.Substring(0, strUserName.IndexOf("@")).Trim();
                }

                // Spaces, backslashes and slashes become underscores, so CORP\Ann Lee gives
                // CORP_Ann_Lee.
                user.ADUserName = strUserName.Replace(" ", "_").Replace("\\", "_").Replace("/", "_").Trim();
            }

            //SyncUserName
            string syncUserName = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.SYNCUSERNAME");
            key = syncUserName;
            // Runs after the user-name block, so a mapped sync user name overrides the value
            // copied from the user name.
            if (!string.IsNullOrWhiteSpace(syncUserName) && prop.Contains(key))
            {
                user.SyncUserName = prop[key][0].ToString().Trim();
            }

            //Contact
            user.UserContact = new Contact();

            //FirstName
            string firstName = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.FIRSTNAME");
            key = firstName;
            if (!string.IsNullOrWhiteSpace(firstName) && prop.Contains(key))
            {
                user.UserContact.FirstName = prop[key][0].ToString().Trim();
            }

            //MiddleName
            string middleName = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.MIDDLENAME");
            key = middleName;
            if (!string.IsNullOrWhiteSpace(middleName) && prop.Contains(key))
            {
                user.UserContact.MiddleName = prop[key][0].ToString().Trim();
            }

            //LastName
            string lastName = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.LASTNAME");
            key = lastName;
            if (!string.IsNullOrWhiteSpace(lastName) && prop.Contains(key))
            {
                user.UserContact.LastName = prop[key][0].ToString().Trim();
            }

            //Company
            string company = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.COMPANY");
            key = company;
            if (!string.IsNullOrWhiteSpace(company) && prop.Contains(key))
            {
                user.UserContact.CompName = prop[key][0].ToString().Trim();
            }

            //DisplayName
            string displayName = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.DISPLAYNAME");
            key = displayName;
            if (!string.IsNullOrWhiteSpace(displayName) && prop.Contains(key))
            {
                user.UserContact.DisplayName = prop[key][0].ToString().Trim();
            }

            //Description
            string description = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.DESC");
            key = description;
            if (!string.IsNullOrWhiteSpace(description) && prop.Contains(key))
            {
                user.Description = prop[key][0].ToString().Trim();
            }

            //RoutingDigits
            string routingDigits = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.ROUTINGDIGITS");
            key = routingDigits;
            if (!string.IsNullOrWhiteSpace(routingDigits) && prop.Contains(key))
            {
                string rdAccessNumber = prop[key][0].ToString().Trim();
                // Removes +, (, ), -, ., commas and spaces, so +1 (555) 123-4567 becomes
                // 15551234567.
                user.RoutingDigits = rdAccessNumber.Replace("+", "").Replace("(", "").Replace(")", "").Replace("-", "").Replace(".", "").Replace(",", "").Replace(" ", "").Trim();
            }

            //SyncID
            string syncID = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.SYNCID");
            key = syncID;
            if (!string.IsNullOrWhiteSpace(syncID) && prop.Contains(key))
            {
                object vList = prop[key][0];
                string strSyncID = vList.ToString().Trim();

                // A byte-array value is formatted as a GUID string; any other value keeps its text
                // form.
                if (vList != null && vList.GetType().Name == typeof(Byte[]).Name)
                {
                    byte[] pBytes = vList as byte[];
                    Guid guid = new Guid(pBytes);
                    strSyncID = guid.ToString();
                }

                user.SyncObjectID = strSyncID;
            }

            //SecurityGroups
            string securityGroup = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.GROUP");
            key = securityGroup;
            if (!string.IsNullOrWhiteSpace(securityGroup) && prop.Contains(key))
            {
                StringBuilder secGroups = new StringBuilder();

                // Every value is kept, one per line; a value that is not a string throws
                // InvalidCastException, and Search drops the entry.
                foreach (object vList in prop[key])
                {
                    secGroups.AppendLine((string)vList);
                }

                user.SecurityGroups = secGroups.ToString();
            }

            //Other properties
            NameValueCollection propToLoad = new NameValueCollection();

            // Every requested name gets an entry, empty when the entry lacks the attribute, so the
            // key always exists in PropToLoad.
            if (_PropertiesToRead != null)
            {
                foreach (string propFetch in _PropertiesToRead)
                {
                    if (prop.Contains(propFetch.Trim()))
                    {
                        StringBuilder values = new StringBuilder();

                        // All values are joined with new lines and trimmed at the end; a value
                        // that fails to convert is skipped by the empty catch, and the others
                        // still appear.
                        for (int i = 0; i < prop[propFetch.Trim()].Count; i++)
                        {
                            try
                            {
                                object vList = prop[propFetch.Trim()][i];

                                if (vList != null)
                                {
                                    if (vList.GetType().Name == typeof(Byte[]).Name)
                                    {
                                        byte[] pBytes = vList as byte[];
                                        Guid guid = new Guid(pBytes);
                                        values.AppendLine(guid.ToString());
                                    }
                                    else if (vList.GetType().IsArray)
                                    {
                                        // An object array value is flattened, one element per
                                        // line.
                                        object[] vData = vList as object[];

                                        foreach (object u in vData)
                                        {
                                            values.AppendLine((string)u);
                                        }
                                    }
                                    else
                                    {
                                        values.AppendLine((string)vList);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        propToLoad.Add(propFetch.Trim(), values.ToString().Trim());
                    }
                    else
                    {
                        propToLoad.Add(propFetch.Trim(), string.Empty);
                    }
                }
            }

            user.PropToLoad = propToLoad;

            //DistinguishedName
            string distinguishedName = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.DISTINGUISHEDNAME");
            key = distinguishedName;
            if (!string.IsNullOrWhiteSpace(distinguishedName) && prop.Contains(key))
            {
                string dName = prop[key][0].ToString().Trim();
                user.DistinguishedName = dName;

                //get Organization Unit from distinguishedName
                string[] arrOU = SplitWithEscape(dName, ',', true);
                StringBuilder sbOU = new StringBuilder();

                foreach (string ou in arrOU)
                {
                    if (ou.Trim().ToUpper().StartsWith("OU="))
                    {
                        sbOU.AppendFormat("{0},", ou.Trim());
                    }
                }

                string strOrgUnit = sbOU.ToString().Trim();

                // Drops the trailing comma left by the loop; with no OU components the result is
                // an empty string.
                if (strOrgUnit.EndsWith(","))
                { strOrgUnit = strOrgUnit.Remove(strOrgUnit.Length - 1).Trim(); }

                user.OrgUnit = strOrgUnit;
            }

            // Set on every user, whether or not an address of that type is found.
            user.UserContact.PreferAddressTypeID = _PreferAddrType;

            user.UserContact.AddressList = new List<ContactAddress>();

            //FaxNumber
            string fax = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.FAX");
            key = fax;
            if (!string.IsNullOrWhiteSpace(fax) && prop.Contains(key))
            {
                // Only the first value is parsed; TelcoParser supplies the canonical and display
                // forms.
                TelcoParser tp = new TelcoParser(prop[key][0].ToString().Trim());

                ContactAddress address = new ContactAddress()
                {
                    AddressTypeID = (int)AddressType.Fax,
                    CanonicalAddress = tp.CanonicalAddr,
                    DisplayAddress = tp.DisplayAddr,
                    IsSync = true
                };

                // Flagged primary only when its type matches the preferred one, so a user can end
                // with no primary address when that type is absent.
                if (_PreferAddrType == (int)AddressType.Fax)
                { address.IsPrimary = true; }

                user.UserContact.AddressList.Add(address);
            }

            //Email
            string email = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.EMAIL");
            key = email;
            if (!string.IsNullOrWhiteSpace(email) && prop.Contains(key))
            {
                EmailParser ep = new EmailParser(prop[key][0].ToString().Trim(), _DefaultEmailFormat);

                ContactAddress address = new ContactAddress()
                {
                    AddressTypeID = (int)AddressType.Email,
                    CanonicalAddress = ep.CanonicalAddr,
                    DisplayAddress = ep.DisplayAddr,
                    NOR = true,
                    NOS = true,
                    IsSync = true
                };

                if (_PreferAddrType == (int)AddressType.Email)
                { address.IsPrimary = true; }

                user.UserContact.AddressList.Add(address);
            }

            //HomePhone
            string homePhone = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.PHONE");
            key = homePhone;
            if (!string.IsNullOrWhiteSpace(homePhone) && prop.Contains(key))
            {
                TelcoParser tp = new TelcoParser(prop[key][0].ToString().Trim());

                ContactAddress address = new ContactAddress()
                {
                    AddressTypeID = (int)AddressType.Phone,
                    CanonicalAddress = tp.CanonicalAddr,
                    DisplayAddress = tp.DisplayAddr,
                    IsSync = true
                };

                if (_PreferAddrType == (int)AddressType.Phone)
                { address.IsPrimary = true; }

                user.UserContact.AddressList.Add(address);
            }

            user.RoleID = _RoleID;

            //CoverPage
            string coverpage = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.COVERPAGE");
            key = coverpage;
            if (!string.IsNullOrWhiteSpace(coverpage) && prop.Contains(key))
            {
                user.CoverPage = prop[key][0].ToString().Trim();
            }

            //Priority
            string priority = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.PRIORITY");
            key = priority;
            if (!string.IsNullOrWhiteSpace(priority) && prop.Contains(key))
            {
                int nPriority = 0;

                // Non-numeric values leave Priority unset; numeric ones pass through int, so 007
                // becomes 7.
                if (int.TryParse(prop[key][0].ToString().Trim(), out nPriority))
                {
                    user.Priority = nPriority.ToString();
                }
            }

            // The status flag is read only for the AD.LDAP provider type; for others
            // IsADUserActive is not set here.
            if (providerType == "AD.LDAP")
            {
                //Status
                string status = GetSyncMapValue(_MappingAttributes, "SYNC.MAP.STATUS");
                key = status;
                if (!string.IsNullOrWhiteSpace(status) && prop.Contains(key))
                {
                    string strStatus = prop[key][0].ToString().Trim();

                    // Convert.ToInt32 throws on non-numeric text, which drops the entry in Search;
                    // a value of 512 gives true because bit 2 is clear.
                    user.IsADUserActive = (Convert.ToInt32(strStatus) & 2) == 0; //2 - Account Disabled flag (514 = 512 + 2)
                }
            }

            return user;
        }

        /// <summary>
        /// Escapes the characters that LDAP filter values reserve as a backslash plus two hex
        /// digits, so they are read as literal characters rather than filter syntax: a*(b) becomes
        /// a\2a\28b\29. Null or empty input is returned unchanged.
        /// </summary>
        private string EscapeFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder sbValue = new StringBuilder();

            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sbValue.Append("\\5c"); break;
                    case '*': sbValue.Append("\\2a"); break;
                    case '(': sbValue.Append("\\28"); break;
                    case ')': sbValue.Append("\\29"); break;
                    case '\0': sbValue.Append("\\00"); break;
                    default: sbValue.Append(c); break;
                }
            }

            return sbValue.ToString();
        }

        #endregion    


        /// <summary>
        /// Searches the specified connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="searchDomain">The search domain.</param>
        /// <param name="searchOU">The search ou.</param>
        /// <param name="searchSecGrps">The search sec GRPS.</param>
        /// <param name="customFilter">The custom filter.</param>
        /// <param name="propToLoad">The prop to load.</param>
        /// <param name="sizeLimit">The size limit.</param>
        /// <param name="mappingAttributes">The mapping attributes.</param>
        /// <param name="formatUserName">Name of the format user.</param>
        /// <param name="defaultEmailFormat">The default email format.</param>
        /// <param name="preferAddrType">Type of the prefer addr.</param>
        /// <param name="roleID">The role ID.</param>
        /// <param name="providerType">Type of the provider.</param>
        /// <exception cref="GARTEVIOException">4003001,Connection to external directory failed!;4003002,Error occurred during searching external directory!
        /// </exception>
        public void Search(ADConnection connection, string searchDomain, string searchOU, string searchSecGrps, string customFilter, string propToLoad, int sizeLimit, List<SyncMap> mappingAttributes, int formatUserName, string defaultEmailFormat, int preferAddrType, int roleID, string providerType)
        {
            string ctrlFilter = string.Empty;
            string ctrlFilterGrp = string.Empty;

            // Control filters come from SYNC.CTRL.FILTER and SYNC.CTRL.FILTER.GROUP and are read
            // only when the mapping list is non-empty. A null list throws here, before the try
            // block, so that error is not wrapped in GARTEVIOException.
            if (mappingAttributes.Count > 0)
            {
                ctrlFilter = GetSyncMapValue(mappingAttributes, "SYNC.CTRL.FILTER");
                ctrlFilterGrp = GetSyncMapValue(mappingAttributes, "SYNC.CTRL.FILTER.GROUP");
            }

            // Control filter objectClass=user, no group filter and custom filter mail=* give
            // objectClass=user;mail=*, which BuildSearchFilter turns into
            // (&(objectClass=user)(mail=*)). An empty custom filter leaves a trailing ';' that
            // SplitWithEscape drops.
            string defaultFilter = ctrlFilter;

            //defaultFilter used in searching, do not intermingle with PropToLoad
            if (!string.IsNullOrWhiteSpace(ctrlFilterGrp))
            {
                // Joined with ';' so that BuildSearchFilter treats the two as separate AND-ed
                // terms.
                defaultFilter = string.Format("{0};{1}", ctrlFilter, ctrlFilterGrp);
            }

            //To obtain the attributes that we mapped
            string searchFilter = string.Format("{0}{1}", string.IsNullOrWhiteSpace(defaultFilter) ? string.Empty : string.Format("{0};", defaultFilter), customFilter);

            try
            {
                StringBuilder sbUserProp = new StringBuilder();
                
                // Every mapped attribute name is requested, each followed by ';', so the server
                // returns the values GetADUserProp reads; unmapped keys add nothing.
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.PHONE")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.PHONE")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.COMPANY")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.COMPANY")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.DESC")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.DESC")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.DISPLAYNAME")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.DISPLAYNAME")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.DISTINGUISHEDNAME")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.DISTINGUISHEDNAME")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.EMAIL")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.EMAIL")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.FAX")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.FAX")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.FIRSTNAME")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.FIRSTNAME")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.GROUP")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.GROUP")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.LASTNAME")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.LASTNAME")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.MIDDLENAME")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.MIDDLENAME")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.PAGER")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.PAGER")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.ROUTINGDIGITS")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.ROUTINGDIGITS")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.SYNCID")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.SYNCID")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.SYNCUSERNAME")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.SYNCUSERNAME")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.USERNAME")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.USERNAME")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.COVERPAGE")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.COVERPAGE")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.PRIORITY")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.PRIORITY")) : string.Empty);
                sbUserProp.AppendFormat("{0}", !string.IsNullOrWhiteSpace(GetSyncMapValue(mappingAttributes, "SYNC.MAP.STATUS")) ? string.Format("{0};", GetSyncMapValue(mappingAttributes, "SYNC.MAP.STATUS")) : string.Empty);

                // The caller's own list comes first, with a ';' inserted if missing; repeats
                // between the two lists are removed later by BuildPropertiesToLoad.
                string propertiesToLoad = string.IsNullOrWhiteSpace(propToLoad) ? sbUserProp.ToString() : string.Format("{0}{1}{2}", propToLoad, propToLoad.EndsWith(";") ? string.Empty : ";", sbUserProp.ToString().Trim());

                // propToLoad is passed again as propToRead, so only the caller's own attributes,
                // not the mapped ones, are copied into each user's PropToLoad collection.
                Initialize(connection, searchDomain, searchOU, searchSecGrps, searchFilter, propertiesToLoad, sizeLimit, mappingAttributes, propToLoad, formatUserName, defaultEmailFormat, preferAddrType, roleID);

                _ADUserList = new List<ADUser>();

                // Authentication must succeed before any path is searched; otherwise error 4003001
                // carries the connection's AuthError text.
                if (_AdConnection.Authentication())
                {
                    // Paths are searched in order and their results appended. A failure on one
                    // path stops the whole search with error 4003002 naming that path, and users
                    // found on earlier paths stay in the list.
                    foreach (string path in SearchPaths)
                    {
                        try
                        {
                            SearchResultCollection collection = GetSearchResults(path.Trim());

                            foreach (SearchResult sr in collection)
                            {
                                // A failure while mapping one entry drops only that entry; the
                                // remaining results are still processed.
                                try
                                {
                                    ADUser user = GetADUserProp(sr.Path, sr.Properties, providerType);
                                    // A user with no status value counts as active (1); otherwise
                                    // true maps to 1 and false to 0.
                                    user.IsUserActive = !user.IsADUserActive.HasValue ? 1 : Convert.ToInt32(user.IsADUserActive);

                                    _ADUserList.Add(user);
                                }
                                catch (Exception)
                                {
                                    /* ignore error */
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _HasError = true;
                            throw new GARTEVIOException(4003002, String.Format("{0} Path: [{1}], Filter: [{2}]", "Error occurred during searching external directory!", path, SearchFilter), ex, new object[] { new string[] { path }, SearchFilter });
                        }
                    }
                }
                else
                {
                    throw new GARTEVIOException(4003001, "Connection to external directory failed!", new Exception(_AdConnection.AuthError));
                }
            }
            catch (GARTEVIOException)
            {
                // Already-typed errors, including the per-path one, pass through unchanged; any
                // other failure, such as one raised in Initialize, is wrapped below with all
                // paths.
                _HasError = true;
                throw;
            }
            catch (Exception ex)
            {
                _HasError = true;
                // If Initialize failed before BuildSearchPaths, SearchPaths still holds the paths
                // of an earlier call or the initial empty array.
                throw new GARTEVIOException(4003002, String.Format("{0} Paths: [{1}], Filter: [{2}]", "Error occurred during searching external directory!", String.Join("; ", SearchPaths ?? new string[] { }), SearchFilter), ex, new object[] { SearchPaths ?? new string[] { }, SearchFilter });
            }
        }

        /// <summary>
        /// Checks the connection's authentication and then that at least one entry under the
        /// default root matches filterProp=filterValue. It throws with the AuthError text, or with
        /// User not found!, when a check fails. The value is escaped but the attribute name is used
        /// as given, and a blank filterProp reuses the filter from an earlier call.
        /// </summary>
        public void AuthenticateUser(ADConnection connection, string filterProp, string filterValue)
        {
            try
            {
                _AdConnection = connection;

                if (_AdConnection.Authentication())
                {
                    if (!string.IsNullOrWhiteSpace(filterProp))
                    { _SearchFilter = string.Format("{0}={1}", filterProp, EscapeFilterValue(filterValue)); }

                    // Only cn is requested; the result is used just to test whether a match
                    // exists.
                    _PropertiesToLoad = new string[] { "cn" };

                    SearchResult sr = GetSearchResult();

                    if (sr == null)
                    { throw new Exception("User not found!"); }
                }
                else { throw new Exception(connection.AuthError); }
            }
            catch (Exception)
            {
                _HasError = true;
                throw;
            }
        }

        /// <summary>
        /// Looks up one entry by the mapped user-name attribute and returns the first value of
        /// propToGet, trimmed. Returns an empty string when no entry matches or the attribute is
        /// absent.
        /// </summary>
        public string GetUserPropValue(ADConnection connection, List<SyncMap> mappingAttributes, string username, string propToGet)
        {
            string propValue = string.Empty;

            try
            {
                _AdConnection = connection;

                string usernameActual = GetSyncMapValue(mappingAttributes, "SYNC.MAP.USERNAME");

                // With no active SYNC.MAP.USERNAME mapping, the attribute part is empty and the
                // filter becomes =value.
                _SearchFilter = string.Format("{0}={1}", usernameActual, EscapeFilterValue(username));

                _PropertiesToLoad = new string[] { propToGet };

                SearchResult sr = GetSearchResult();

                if (sr != null && sr.Properties.Contains(propToGet))
                {
                    propValue = sr.Properties[propToGet][0].ToString().Trim();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return propValue;
        }
        /// <summary>
        /// Finds the first active mapping whose ID, after removing the provider type and one
        /// separator character, equals searchValue. For ProviderType AD.LDAP and SyncMapID
        /// AD.LDAP.SYNC.MAP.EMAIL, the compared text is SYNC.MAP.EMAIL. Only the ID side is
        /// upper-cased, so searchValue must already be upper case. Returns an empty string when
        /// nothing matches, and an ID shorter than the provider type plus one character makes
        /// Substring throw.
        /// </summary>
        private string GetSyncMapValue(List<SyncMap> mappingAttributes, string searchValue)
        {

            SyncMap syncMap = mappingAttributes.Find(sm => sm.SyncMapID.Substring(sm.ProviderType.Length + 1).Trim().ToUpperInvariant().Equals(searchValue) && sm.IsActive);
            if (syncMap != null)
            {
                return syncMap.SyncMapValue;
            }
            else return string.Empty;
        }
    }
}
