/*
 * Queries an Exchange server's WebDAV interface for contact folders and contacts and turns the XML
 * replies into ExchFolder and ExchContact objects. Each public search builds a SQL-like SELECT
 * over a folder URL under WebDAV.Server, wraps it in a DAV searchrequest through
 * BuildSearchQueryString and sends it as a SEARCH request over the shared WebDAVConnection;
 * contact replies go to FillContactList, which replaces ExchContactList. SearchExchange and
 * IsExchangeConnected record failures in HasError and ErrorInfo instead of throwing, while the
 * address-book methods let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;


namespace FENNOLIN.EA.Exch._2003
{
    public class ExchangeSearch
    {
        private WebDAVConnection _WebDAV;
        /// <summary>
        /// Null until the first contact search; each search replaces it with a new list instead of
        /// adding to it.
        /// </summary>
        private List<ExchContact> _ExchContactList;

        public WebDAVConnection WebDAV { get { return _WebDAV; }
           set { _WebDAV = value; }
        }

        public List<ExchContact> ExchContactList
        {
            get { return _ExchContactList; }
        }

        public bool HasError
        {
            get { return _HasError; }
        }

        public string ErrorInfo
        {
            get { return _ErrorInfo; }
        }
        /// <summary>
        /// Set only by SearchExchange and IsExchangeConnected on failure and never reset, so once
        /// true it stays true for this instance.
        /// </summary>
        private bool _HasError = false;
        private string _ErrorInfo = string.Empty;

        public ExchangeSearch(WebDAVConnection webDAV)
        {
            _WebDAV = webDAV;
        }

        /// <summary>
        /// Lists the user's contacts folder: the URL is the trimmed server, a slash only if the
        /// server lacks one, then exchange/{user}/contacts/. Properties is a comma or semicolon
        /// list and conditions and sort are SQL fragments appended as given.
        /// </summary>
        public void SearchExchange(string user, string conditions, string properties, string sort)
        {
            string searchUri = string.Format("{0}{1}exchange/{2}/contacts/",
                WebDAV.Server.Trim(),
                WebDAV.Server.Trim().EndsWith("/") ? string.Empty : "/",
                EscapeScopeSegment(user));
            string allProp = GetProperties(properties);
            string query = string.Format("SELECT {0} FROM SCOPE ('SHALLOW TRAVERSAL OF \"{1}\"')", allProp, searchUri);

            try
            {
                string queryString = BuildSearchQueryString(query, conditions, sort, "search");
                // If building or sending fails, FillContactList is not reached and ExchContactList
                // keeps its previous contents.
                FillContactList(SearchExchange(searchUri, queryString));

            }
            catch (Exception e)
            {
                _HasError = true;
                _ErrorInfo = e.Message;
            }
        }

        /// <summary>
        /// Same as SearchExchange with all properties, no conditions and no sort.
        /// </summary>
        public void SearchExchByUserName(string userName)
        {
            this.SearchExchange(userName, string.Empty, string.Empty, string.Empty);
        }

        public List<ExchContact> SearchPublicAddrBook(string publicAddrBook)
        {
            string searchUri;
            string query;
            string properties;
            string queryString;

            try
            {
                // The list is replaced before the request, so after a failed request the exception
                // reaches the caller and the list is empty.
                _ExchContactList = new List<ExchContact>();
                searchUri = string.Format("{0}{1}public/{2}", 
                    WebDAV.Server.Trim(),
                    WebDAV.Server.Trim().EndsWith("/") ? string.Empty : "/",
                    EscapeScopeSegment(publicAddrBook));
                properties = GetProperties(string.Empty);
                // Keeps only items that are not hidden, are not folders and have the person
                // content class.
                query = string.Format("SELECT {0} FROM SCOPE ('SHALLOW TRAVERSAL OF \"{1}\"') WHERE \"DAV:ishidden\"=false AND \"DAV:isfolder\"=false AND \"DAV:contentclass\"='urn:content-classes:person'",
                    properties,
                    searchUri);
                queryString = this.BuildSearchQueryString(query, string.Empty, string.Empty, "search");
                FillContactList(this.SearchExchange(searchUri, queryString));
            }
            catch (Exception e)
            {
                throw e;
            }

            return _ExchContactList;
        }

        /// <summary>
        /// Walks the user's root and all its subfolders (DEEP traversal) for visible contact
        /// folders and pairs each display name with the href at the same index in document order;
        /// an empty reply gives an empty list.
        /// </summary>
        public List<ExchFolder> GetExchAddrBooks(string username)
        {
            string searchUri = string.Format("{0}exchange/{1}/",
                string.Format("{0}{1}", WebDAV.Server.Trim(), WebDAV.Server.Trim().EndsWith("/")? string.Empty:"/"),
                EscapeScopeSegment(username));
            string query = string.Format("SELECT href, \"DAV:displayname\" FROM SCOPE ('DEEP TRAVERSAL OF \"{0}\"') WHERE \"DAV:ishidden\"=false AND \"DAV:isfolder\"=true AND \"DAV:contentclass\"='urn:content-classes:contactfolder'", searchUri);
            string queryString = this.BuildSearchQueryString(query, string.Empty, string.Empty, "search");
            List<ExchFolder> list = new List<ExchFolder>();
            try
            {
                XmlDocument doc = SearchExchange(searchUri, queryString);
                // GetElementsByTagName matches the prefixed name, so replies that use a prefix
                // other than a: for DAV: elements yield no folders.
                XmlNodeList displayNameNodes = doc.GetElementsByTagName("a:displayname");
                XmlNodeList hrefNodes = doc.GetElementsByTagName("a:href");
                if (displayNameNodes.Count > 0)
                {
                    for (int i = 0; i < displayNameNodes.Count; i++)
                    {
                        list.Add(new ExchFolder() { DisplayName = displayNameNodes[i].InnerText.Trim(), FolderID = hrefNodes[i].InnerText.Trim() });
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return list;
        }

        /// <summary>
        /// The folder URL is used as given, without the quote escaping applied to user names, both
        /// as the request target and in the SCOPE clause.
        /// </summary>
        public List<ExchContact> SearchExchByAddrBook(string bookHref)
        {
            this._ExchContactList = new List<ExchContact>();
            try
            {
                string properties = this.GetProperties(string.Empty);
                string query = string.Format("SELECT {0} FROM SCOPE ('SHALLOW TRAVERSAL OF \"{1}\"') WHERE \"DAV:ishidden\"=false AND \"DAV:isfolder\"=false AND \"DAV:contentclass\"='urn:content-classes:person'", 
                    properties,
                    bookHref);
                string queryString = BuildSearchQueryString(query, string.Empty, string.Empty, "search");
                XmlDocument doc = SearchExchange(bookHref, queryString);
                FillContactList(doc);
            }
            catch (Exception e)
            {
                throw e;
            }
            return _ExchContactList;

        }

        /// <summary>
        /// Probes with a shallow search of the public root and discards the reply; any exception
        /// gives false and sets HasError and ErrorInfo.
        /// </summary>
        public bool IsExchangeConnected()
        {
            bool isConn = true;
            try
            {
                string uri = string.Format("{0}{1}public/",
                    WebDAV.Server.Trim(),
                    WebDAV.Server.Trim().EndsWith("/") ? string.Empty : "/");
                string properties = GetProperties(string.Empty);
                string query = string.Format("SELECT {0} FROM SCOPE ('SHALLOW TRAVERSAL OF \"{1}\"')", properties, uri);
                string queryString = BuildSearchQueryString(query, string.Empty, string.Empty, "search");
                XmlDocument doc = this.SearchExchange(uri, queryString);
            }
            catch (Exception e)
            {
                _HasError = true;
                _ErrorInfo = e.Message;
                isConn = false;
            }
            return isConn;
        }

        /// <summary>
        /// Same probe as IsExchangeConnected, but calls WebDAV.DoRequest directly and sets only
        /// ErrorInfo, leaving HasError unchanged.
        /// </summary>
        public bool TestExchangeConnection()
        {
            bool isConn = true;
            try
            {
                string uri = string.Format("{0}{1}public/",
                    WebDAV.Server.Trim(),
                    WebDAV.Server.Trim().EndsWith("/") ? string.Empty : "/");
                string properties = GetProperties(string.Empty);
                string query = string.Format("SELECT {0} FROM SCOPE ('SHALLOW TRAVERSAL OF \"{1}\"')", properties, uri);
                string queryString = BuildSearchQueryString(query, string.Empty, string.Empty, "search");
                XmlDocument doc = WebDAV.DoRequest(uri, queryString, "SEARCH", "text/xml");
            }
            catch (Exception e)
            {
                _ErrorInfo = e.Message;
                isConn = false;
            }
            return isConn;
        }

        #region Private Members
        /// <summary>
        /// Percent-encodes double and single quotes so a name does not end the double-quoted URL or
        /// the single-quoted SCOPE string; for example o'neil becomes o%27neil. Null is returned as
        /// null.
        /// </summary>
        private static string EscapeScopeSegment(string segment)
        {
            return segment == null ? segment : segment.Replace("\"", "%22").Replace("'", "%27");
        }

        /// <summary>
        /// Sends the XML body with the SEARCH verb and text/xml content type; exceptions from
        /// DoRequest reach the caller.
        /// </summary>
        private XmlDocument SearchExchange(string searchUri, string query)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc = this.WebDAV.DoRequest(searchUri, query, "SEARCH", "text/xml");
            }
            catch (Exception e)
            {
                throw e;
            }
            return doc;
        }

        /// <summary>
        /// Builds one ExchContact per a:response element, always replacing the list. Within a
        /// response, a:href gives Href, and the first a:propstat whose a:status text is HTTP/1.1
        /// 200 OK supplies the properties; a response without such a propstat still adds a contact
        /// carrying only Href.
        /// </summary>
        private void FillContactList(XmlDocument doc)
        {
            _ExchContactList = new List<ExchContact>();
            XmlNodeList respNodeList = doc.GetElementsByTagName("a:response");
            foreach (XmlNode respNode in respNodeList)
            {
                ExchContact objContact = new ExchContact();
                foreach (XmlNode nChild in respNode.ChildNodes)
                {
                    // Names are compared lower-cased and trimmed; the a:status child must exist on
                    // each a:propstat reached, or the lookup returns null and reading its text
                    // throws.
                    if (nChild.Name.ToLowerInvariant().Trim().Equals("a:href"))
                    {//this is the href node
                        objContact.Href = nChild.InnerText;
                    }
                    else if (nChild.Name.ToLowerInvariant().Trim().Equals("a:propstat") && nChild["a:status"].InnerText.ToUpperInvariant().Trim().Equals("HTTP/1.1 200 OK"))
                    {
                        // Properties are read from the propstat's second child node, chosen by
                        // position, not by name; its a:contentclass must be present. The group
                        // class sets ContactTypeID 2 and skips the person fields; any other class
                        // sets 1.
                        if (nChild.ChildNodes[1]["a:contentclass"].InnerText.ToLowerInvariant().Equals("urn:content-classes:group"))
                        {//this is a distribution list and not a person
                            objContact.ContactTypeID = 2;
                        }
                        else
                        {
                            objContact.ContactTypeID = 1;
                            // Missing name properties become empty strings rather than null.
                            objContact.FirstName = (nChild.ChildNodes[1]["d:givenName"] == null) ? string.Empty : nChild.ChildNodes[1]["d:givenName"].InnerText;
                            objContact.LastName = (nChild.ChildNodes[1]["d:sn"] == null) ? string.Empty : nChild.ChildNodes[1]["d:sn"].InnerText;
                            objContact.CompName = (nChild.ChildNodes[1]["d:o"] == null) ? string.Empty : nChild.ChildNodes[1]["d:o"].InnerText;
                            // Starts empty; each of the three address kinds below is added only
                            // when present and accepted by its parser.
                            objContact.AddressList = new List<FENNOLIN.Entity.Dir.ContactAddress>();
                            if (nChild.ChildNodes[1]["d:email1"] != null || nChild.ChildNodes[1]["d:email2"] != null || nChild.ChildNodes[1]["d:email3"] != null)
                            {
                                // The first present of email1, email2 and email3 is used, and only
                                // that one. If it has quotes, only the text between the first and
                                // last quote is kept: for x"ab"y the quotes are at 1 and 4, so
                                // Substring(2, 2) gives ab.
                                string address = nChild.ChildNodes[1]["d:email1"] == null ? nChild.ChildNodes[1]["d:email2"] == null ? nChild.ChildNodes[1]["d:email3"].InnerText : nChild.ChildNodes[1]["d:email2"].InnerText : nChild.ChildNodes[1]["d:email1"].InnerText;
                                // Strips a quoted display name. Substring's second argument is a
                                // length, so it is measured from the first quote to the last quote.
                                if (address.Contains("\""))
                                    address = address.Substring(address.IndexOf('"') + 1, address.LastIndexOf('"') - address.IndexOf('"') - 1);
                                // An accepted address is stored with AddressTypeID 1 and the
                                // parser's canonical and display forms; a rejected one adds
                                // nothing.
                                BL.UT.Parser.EmailParser parser = new BL.UT.Parser.EmailParser(address);
                                if (parser.IsValid)
                                {
                                    FENNOLIN.Entity.Dir.ContactAddress contAddr = new Entity.Dir.ContactAddress()
                                    {
                                        AddressTypeID = 1,
                                        CanonicalAddress = parser.CanonicalAddr,
                                        DisplayAddress = parser.DisplayAddr
                                    };
                                    objContact.AddressList.Add(contAddr);
                                }
                            }
                            // The ftpsite value goes through UrlParser and, if valid, is stored
                            // with AddressTypeID 5.
                            if (nChild.ChildNodes[1]["d:ftpsite"] != null)
                            {
                                BL.UT.Parser.UrlParser parser = new BL.UT.Parser.UrlParser(nChild.ChildNodes[1]["d:ftpsite"].InnerText);
                                if (parser.IsValid)
                                {
                                    FENNOLIN.Entity.Dir.ContactAddress webAddr = new FENNOLIN.Entity.Dir.ContactAddress()
                                    {
                                        AddressTypeID = 5,
                                        CanonicalAddress = parser.CanonicalAddr,
                                        DisplayAddress = parser.DisplayAddr
                                    };
                                    objContact.AddressList.Add(webAddr);
                                }
                            }
                            // The fax number goes through TelcoParser and, if valid, is stored
                            // with AddressTypeID 2.
                            if (nChild.ChildNodes[1]["d:facsimiletelephonenumber"] != null)
                            {
                                BL.UT.Parser.TelcoParser parser = new BL.UT.Parser.TelcoParser(nChild.ChildNodes[1]["d:facsimiletelephonenumber"].InnerText);
                                if (parser.IsValid)
                                {
                                    FENNOLIN.Entity.Dir.ContactAddress faxAddr = new FENNOLIN.Entity.Dir.ContactAddress()
                                    {
                                        AddressTypeID = 2,
                                        CanonicalAddress = parser.CanonicalAddr,
                                        DisplayAddress = parser.DisplayAddr
                                    };
                                    objContact.AddressList.Add(faxAddr);
                                }
                            }
                        }
                        // DisplayName is set for both content classes; a:id must be present,
                        // because a missing one makes the indexer return null and reading its text
                        // throw.
                        objContact.DisplayName = (nChild.ChildNodes[1]["a:displayname"] == null) ? string.Empty : nChild.ChildNodes[1]["a:displayname"].InnerText;
                        objContact.SyncObjectID = nChild.ChildNodes[1]["a:id"].InnerText;
                        // Stops at the first successful propstat, so later children, including an
                        // href placed after it, are not read.
                        break;
                    }
                }
                this._ExchContactList.Add(objContact);
            }
        }

        /// <summary>
        /// Builds the searchrequest XML by concatenation with a SHALLOW scope over searchUri,
        /// adding WHERE and ORDER BY only for non-empty conditions and sort; the SQL text is
        /// inserted as is, without XML escaping.
        /// </summary>
        private string BuildQueryString(string searchUri, string properties, string conditions, string sort)
        {
            string queryString = string.Empty;
            queryString = @"<?xml version=""1.0""?><D:searchrequest xmlns:D = ""DAV:"" ><D:sql>"
            + string.Format("SELECT {0} FROM SCOPE ('SHALLOW TRAVERSAL OF \"{1}\"')", properties, searchUri);
            if (!string.IsNullOrEmpty(conditions))
            {
                queryString += " WHERE " + conditions;
            }
            if (!string.IsNullOrEmpty(sort))
            {
                queryString += " ORDER BY " + sort;
            }
            queryString += @"</D:sql></D:searchrequest>";
            return queryString;
        }

        /// <summary>
        /// Wraps a ready SQL text the same way; conditions join with AND when the text already
        /// contains WHERE anywhere, otherwise with WHERE.
        /// </summary>
        private string BuildQueryString(string query, string conditions, string sort)
        {
            StringBuilder queryString = new StringBuilder();
            queryString.Append(@"<?xml version=""1.0""?><D:searchrequest xmlns:D = ""DAV:"" ><D:sql>");
            queryString.Append(query);
            if (!string.IsNullOrEmpty(conditions))
            {
                if (queryString.ToString().Contains("WHERE"))
                {
                    queryString.Append(" AND ");
                }
                else
                {
                    queryString.Append(" WHERE ");
                }
                queryString.Append(conditions);
            }
            if (!string.IsNullOrEmpty(sort))
            {
                queryString.Append(" ORDER BY " + sort);
            }
            queryString.Append(@"</D:sql></D:searchrequest>");

            return queryString.ToString();
        }

        /// <summary>
        /// Builds the SQL text first, then writes it through XmlTextWriter, so characters such as
        /// &lt; and &amp; in conditions are escaped inside D:sql. Type search gives a
        /// D:searchrequest root in the DAV: namespace; any other value gives a D:propfind root
        /// holding nested allprop elements for DAV: and the Exchange schema namespace.
        /// </summary>
        private string BuildSearchQueryString(string query, string conditions, string sort, string type)
        {
            StringBuilder queryString = new StringBuilder();
            Stream stream = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);

            if (!string.IsNullOrEmpty(query))
            {
                queryString.Append(query);
                if (!string.IsNullOrEmpty(conditions))
                {
                    // A plain text check for upper-case WHERE: a query ending in WHERE x=1 with
                    // conditions y=2 becomes WHERE x=1 AND y=2, and one without WHERE becomes
                    // query WHERE y=2.
                    if (queryString.ToString().Contains("WHERE"))
                    {
                        queryString.Append(" AND ");
                    }
                    else
                    {
                        queryString.Append(" WHERE ");
                    }
                    queryString.Append(conditions);
                }
                if (!string.IsNullOrEmpty(sort))
                {
                    queryString.Append(" ORDER BY " + sort);
                }
            }

            writer.WriteStartDocument();
            if (type == "search")
                writer.WriteStartElement("D", "searchrequest", "DAV:");
            else
            {
                writer.WriteStartElement("D", "propfind", "DAV:");
                writer.WriteAttributeString("xmlns:E", "http://schemas.microsoft.com/exchange/");
                writer.WriteStartElement("allprop", "DAV:");
                writer.WriteStartElement("allprop", "http://schemas.microsoft.com/exchange/");
            }

            // With an empty query no D:sql element is written, so only the root element remains.
            if (!string.IsNullOrEmpty(query))
            {
                writer.WriteStartElement("D:sql");
                writer.WriteString(queryString.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndDocument();
            // Flush moves the written bytes into the MemoryStream; the stream is then rewound so
            // the reader starts at the XML declaration.
            writer.Flush();

            stream.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(stream, Encoding.UTF8);
            string xmlString = sr.ReadToEnd();

            writer.Close();
            sr.Close();

            return xmlString;
        }

        /// <summary>
        /// Turns a comma or semicolon list into quoted names joined by commas, so a,b;c gives
        /// "a","b","c"; null or empty gives *. Names are not trimmed, so a, b gives "a"," b".
        /// </summary>
        private string GetProperties(string properties)
        {
            StringBuilder props = new StringBuilder();
            if (!string.IsNullOrEmpty(properties))
            {
                string[] propArray = properties.Split(',', ';');
                foreach (string p in propArray)
                {
                    props.Append("\"");
                    props.Append(p);
                    props.Append("\"");
                    if (propArray.Length > 1 && p != propArray[propArray.Length - 1]) props.Append(",");
                }
            }
            else
            {
                props.Append("*");
            }
            return props.ToString();
        }
        #endregion Private Members
    }
}
