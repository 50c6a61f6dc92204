/*
 * Builds navigation-tree data for message folders, address books, document folders, domains and
 * transactions, returned either as an indented XML string (a "Tree" root with nested "Node"
 * elements) or as flat lists of TvNode objects. The XML methods all go through GetXmlTreeView. It
 * loads TreeViewData rows from DataRetrieval and merges them with static root entries taken from a
 * culture-specific Folders XML file, or from a hard-coded list when no file exists. It then writes
 * each node and its descendants recursively through WriteChildNode, with IsAdded flags stopping
 * any row from being written twice. Calls share _ID, whose meaning depends on the method (user,
 * transaction or message), the connection string built once in the constructor, and a delegation
 * profile that only the two-argument constructor loads. Every public retrieval method logs a
 * failure and rethrows it as a GARTEVIOException with its own code.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.IF.Data;

using FENNOLIN.BL.Object;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Msg;
using FENNOLIN.EA.Exch;
using FENNOLIN.Entity.Uti;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.Network.IO;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;

namespace FENNOLIN.BP.Retr
{
    /// <summary>
    /// XML Retrieval Class.
    /// </summary>
    public class XmlRetrieval : IXmlRetrieval
    {
        /// <summary>
        /// Key passed to the data providers. GetDomainAddrBook, GetStaticTVDList and the config
        /// lookups treat it as a user ID. GetXmitList and GetNotifyList treat it as a transaction
        /// ID. The Transaction branch of GetXmlTreeView treats it as a message ID. The caller must
        /// set it to the kind of ID the called method expects.
        /// </summary>
        private long _ID = 0;
        /// <summary>
        /// Only the two-argument constructor uses this field, to look up _DelgProfile.
        /// </summary>
        private int _DelgProfileID = 0;
        /// <summary>
        /// Built once in the first constructor and shared by every provider, config lookup and log
        /// call in the class.
        /// </summary>
        private DbConnectionString _ConnStr = null;
        /// <summary>
        /// Null unless the two-argument constructor ran. The delegated code paths read it:
        /// GetDelgMsgFolders, the personal-folder and approval checks in GetStaticTVDList,
        /// GetStaticDataManually and GetMsgFolderNodeValue.
        /// </summary>
        private DelgProfile _DelgProfile = null;
        /// <summary>
        /// When true, document-tree nodes get ExpandMode "ServerSideCallback", and nested nodes are
        /// no longer forced to Expanded="true". The client then loads children on demand instead of
        /// receiving them pre-expanded.
        /// </summary>
        private bool _SetChildLoadOnDemand = false;

        #region "Properties"

        /// <summary>
        /// Write-only properties that let a caller change the instance's state after construction.
        /// None of them triggers any loading.
        /// </summary>
        public long ID
        {
            set { _ID = value; }
        }

        /// <summary>
        /// Assigning this only stores the number. _DelgProfile keeps whatever the constructor
        /// loaded, so a new profile ID has no effect on the delegated paths.
        /// </summary>
        public int DelgProfileID
        {
            set { _DelgProfileID = value; }
        }

        /// <summary>
        /// Read by GetXmlTreeView and WriteChildNode, and only for XmlTypes.Document.
        /// </summary>
        public bool SetChildLoadOnDemand
        {
            set { _SetChildLoadOnDemand = value; }
        }

        #endregion

        #region "Constructor"

        /// <summary>
        /// Leaves _DelgProfile null, so only the non-delegated methods are usable with an instance
        /// built this way.
        /// </summary>
        public XmlRetrieval(long id)
        {
            _ID = id;
            // Every later call reuses this connection string.
            _ConnStr = new DbConnectionString(true);
        }

        /// <summary>
        /// Chains to this(id) first so that _ConnStr exists before the delegation provider is
        /// created with it. The profile is then fetched eagerly, once per instance.
        /// </summary>
        public XmlRetrieval(long id, int delgProfileID)
            : this(id)
        {
            _DelgProfileID = delgProfileID;
            IDelgRetrieval delgRetr = ProviderBL.CreateDelgRetrProvider(_ConnStr);
            // The delegated methods later read UserID, AllowApproval and AllowPersonalFolder from
            // this object.
            _DelgProfile = delgRetr.GetProfileByID(_DelgProfileID);
        }

        #endregion

        #region "IXmlUserRetrieval Members"

        /// <summary>
        /// Logs and rethrows GARTEVIOException unchanged. Any other exception is logged and wrapped in
        /// GARTEVIOException 7000001, so callers only ever see GARTEVIOException.
        /// </summary>
        public string GetMsgFolders()
        {
            string xml = string.Empty;
            try
            {
                // The Message type makes GetXmlTreeView merge the static folder list with the
                // user's folder rows, with isDelegated false. That also appends one node per
                // delegator when delegation is allowed.
                xml = GetXmlTreeView(XmlTypes.Message);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.XmlData);
                // A bare throw keeps the original stack trace. The first catch is needed so that a
                // GARTEVIOException is not wrapped again by the general catch below.
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.XmlData);
                throw new GARTEVIOException(7000001, "Error occurred during retrieving user's message folders!",ex);
            }
            return xml;
        }

        /// <summary>
        /// Same log-and-wrap pattern as GetMsgFolders, with code 7000002 and the Addr error group.
        /// In the resulting tree, leaves with category "2" or "5" get ServerSideCallback expansion.
        /// </summary>
        public string GetAddrBooks()
        {
            string xml = string.Empty;
            try
            {
                // The AddressBook type merges the static address-book roots with the user's rows,
                // which are nested under the root whose ID matches their ParentID.
                xml = GetXmlTreeView(XmlTypes.AddressBook);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.Addr);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Addr);
                throw new GARTEVIOException(7000002, "Error occurred during retrieving user's address books!", ex);
            }
            return xml;
        }

        /// <summary>
        /// Same log-and-wrap pattern, with code 7000003. The document tree honours
        /// _SetChildLoadOnDemand when writing nodes.
        /// </summary>
        public string GetDocFolders()
        {
            string xml = string.Empty;
            try
            {
                // The Document type merges the static document roots with the user's folder rows.
                xml = GetXmlTreeView(XmlTypes.Document);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.Doc);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Addr);
                throw new GARTEVIOException(7000003, "Error occurred during retrieving user's document folders!",ex);
            }
            return xml;
        }
        
        #endregion

        #region "IXmlSuperAdminRetrieval Members"

        /// <summary>
        /// Uses the Domain type. GetXmlTreeView applies no static merge for it, so the rows from
        /// DataRetrieval are written in the order returned. A row is nested only when a node with
        /// an ID equal to its ParentID is written before it.
        /// </summary>
        public string GetDomainList()
        {
            string xml = string.Empty;
            try
            {
                xml = GetXmlTreeView(XmlTypes.Domain);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.Dmn);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Dmn);
                throw new GARTEVIOException(7000004, "Error occurred during retrieving list of domains!",ex);
            }
            return xml;
        }

        #endregion

        #region "IXmlDomainAdminRetrieval Members"

        /// <summary>
        /// The Transaction type makes GetXmlTreeView load the message with ID _ID and put a
        /// synthetic message root first. Rows whose ParentID equals _ID are written beneath it with
        /// transaction-specific attributes.
        /// </summary>
        public string GetXsactList()
        {
            string xml = string.Empty;
            try
            {
                xml = GetXmlTreeView(XmlTypes.Transaction);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.Trans);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Trans);
                throw new GARTEVIOException(7000005, "Error occurred during retrieving list of transactions!",ex);
            }
            return xml;
        }
        #endregion

        #region "IXmlBaseRetrieval Members"

        /// <summary>
        /// Flat TvNode list of the delegator's message folders. Nesting is left to the client
        /// through the xParentID attribute.
        /// </summary>
        public List<TvNode> GetDelgMsgFolders()
        {
            List<TvNode> nodeList = new List<TvNode>();

            try
            {
                // Folder rows are fetched for the delegator's user ID from the profile, not for
                // _ID. This needs the two-argument constructor; without it the dereference fails
                // and surfaces as GARTEVIOException 7000006.
                List<TreeViewData> tvdList = GetTvdList(XmlTypes.Message, _DelgProfile.UserID);

                // isDelegated true hides the personal folder when the profile disallows it, skips
                // the delegator list, and checks approval rights against the profile.
                List<TreeViewData> staticList = GetStaticTVDList(XmlTypes.Message, tvdList, true);
                foreach (TreeViewData tvd in staticList)
                {
                    // Attributes is assigned by reference, so the xParentID pair added below is
                    // also added to tvd.Attributes.
                    TvNode node = new TvNode()
                    {
                        Name = tvd.Name,
                        Value = tvd.ID.ToString(),
                        ImageUrl = tvd.ImageUrl,
                        Attributes = tvd.Attributes,
                        Category = tvd.Category
                    };

                    // Static roots carry ParentID -1, because GetTreeViewData is always called
                    // with -1 in this class. Rows from DataRetrieval keep their own parent IDs.
                    node.Attributes.Add("xParentID", tvd.ParentID.ToString());
                    nodeList.Add(node);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.XmlData);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.XmlData);
                throw new GARTEVIOException(7000006, "Error occurred during retrieving delegator's message folders!",ex);
            }

            return nodeList;
        }

        /// <summary>
        /// Flat list of domain address books for the user _ID. Each node's category is derived from
        /// the book's connection settings.
        /// </summary>
        public List<TvNode> GetDomainAddrBook()
        {
            List<TvNode> nodeList = new List<TvNode>();
            try
            {
                IABRetrieval addrRetr = ProviderBL.CreateABRetrProvider(_ConnStr);
                // Each dynamic row is treated as a dictionary keyed by column name. A missing key
                // throws and is reported as GARTEVIOException 6001002.
                foreach (dynamic dr in addrRetr.GetDomainAddrBookDtByUser(_ID))
                {
                    var dictionary = (IDictionary<string, object>)dr;
                    // Category rules: a book that is not external gets "4". An external book gets
                    // "3", or "6" when its connection type is "1" or "2" and its query contains
                    // "@filter". For example, external, type "2" and query "... @filter ..." gives
                    // "6", while external with type "3" stays "3".
                    string category = "4";
    
                    // Convert.ToBoolean turns a null value into false, so such a row keeps
                    // category "4".
                    if (Convert.ToBoolean(dictionary["xIsAddrBookExt"]))
                    {
                        category = "3";
                        // Both values are trimmed before comparing, so a padded "1 " still
                        // matches.
                        if (dictionary["xAddrBookConnTypeID"].ToString().Trim().Equals("1")
                               || dictionary["xAddrBookConnTypeID"].ToString().Trim().Equals("2"))
                        {
                            if (dictionary["xQueryExpr"].ToString().Trim().Contains("@filter"))
                            {
                                category = "6";
                            }
                        }
                    }

                    nodeList.Add(new TvNode()
                    {
                        Name = dictionary["xAddrBookName"].ToString().Trim(),
                        Value = dictionary["xAddrBookID"].ToString().Trim(),
                        Category = category
                    });
                }
            }

            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.Addr);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Addr);
                throw new GARTEVIOException(6001002, "Error occurred during retrieving domain address book!", ex);
            }

            return nodeList;
        }

        /// <summary>
        /// Flat list of the user's Exchange address books. Each folder becomes a node with category
        /// "5", the same category as the static Exchange root in the address-book tree.
        /// </summary>
        public List<TvNode> GetExchAddrBook()
        {
            List<TvNode> nodeList = new List<TvNode>();
            try
            {
                List<ExchFolder> exchAddrBooks = Retrieval.GetExchAddrBooks(_ID, _ConnStr);
                if (exchAddrBooks.Count > 0)
                {
                    foreach (ExchFolder addrBook in exchAddrBooks)
                    {
                        nodeList.Add(new TvNode()
                        {
                            Name = addrBook.DisplayName,
                            Value = addrBook.FolderID,
                            Category = "5"
                        });
                    }
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.Addr);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Addr);
                throw new GARTEVIOException(7000007, "Error occurred during retrieving exchange address books!", ex);
            }

            return nodeList;
        }

        #endregion

        #region "IXmlApproverRetrieval Members"

        /// <summary>
        /// Lists the transmission attempts of transaction _ID as category "2" nodes. It may then
        /// add one category "4" "Notification" node, depending on the transaction's status and
        /// notify flags.
        /// </summary>
        public List<TvNode> GetXmitList()
        {
            List<TvNode> nodeList = new List<TvNode>();
            try
            {
                IMsgRetrieval msgRetrProvider = ProviderBL.CreateMsgRetrProvider(_ConnStr);

                // The transaction is loaded first because its IsNotifyTransaction, Status and
                // MessageID are needed both inside the loop and afterwards.
                Transact xsactObj = msgRetrProvider.GetXsactByID(_ID);

                IEnumerable<dynamic> dr1 = msgRetrProvider.GetXmitDtByXsact(_ID);
                if (dr1.Count() > 0)
                {
                    foreach (dynamic d in dr1)
                    {
                        //Transmission
                        var dict = (IDictionary<string, object>)d;
                        // Both keys must be present and non-empty in every row. Otherwise a plain
                        // Exception is thrown, which the general catch reports as 7000008.
                        if (dict.ContainsKey("xMsgTransmitID") == false || dict["xMsgTransmitID"] == null
                            || string.IsNullOrEmpty(dict["xMsgTransmitID"].ToString()))
                        {
                            throw new System.Exception("the properties of xMsgTransmitID not found");
                        }

                        if (dict.ContainsKey("xBaseAddrTypeID") == false || dict["xBaseAddrTypeID"] == null
                            || string.IsNullOrEmpty(dict["xBaseAddrTypeID"].ToString()))
                        {
                            throw new System.Exception("the properties of xBaseAddrTypeID not found");
                        }

                        // The keys are trimmed and converted, so a non-numeric value raises a
                        // FormatException that ends up wrapped as 7000008.
                        Transmit xmitObj = msgRetrProvider.GetXmitByIDAndAddrType(Convert.ToInt64(dict["xMsgTransmitID"].ToString().Trim()), Convert.ToInt32(dict["xBaseAddrTypeID"].ToString().Trim()));

                        NameValueCollection nseq = new NameValueCollection();
                        nseq.Add("Info", dict["xBaseAddrTypeID"].ToString().Trim());
                        // Status code 1 gives "TreeNodeFailed". Code 0 gives "TreeNodeNotify" for
                        // a notify transaction and "TreeNodeNormal" otherwise. Any other code
                        // gives "TreeNodeInProc". IsNotifyTransaction.Value throws if the flag is
                        // null.
                        int status = Helper.MsgHelper.GetMsgStatus(xmitObj.TransmitStatus);
                        nseq.Add("CssClass", status == 1 ? "TreeNodeFailed" : status == 0 ? (xsactObj.IsNotifyTransaction.Value ? "TreeNodeNotify" : "TreeNodeNormal") : "TreeNodeInProc");

                        nseq.Add("Seq", xmitObj.AttemptNo.ToString());

                        // The label uses the "AttemptNo" global resource, with "Attempt No." as
                        // the fallback. For example, attempt 2 without a resource is shown as
                        // "Attempt No. - 2".
                        nodeList.Add(new TvNode()
                       {
                           Name = string.Format("{0} - {1}", HttpContext.GetGlobalResourceObject("Message", "AttemptNo") == null ? "Attempt No." : HttpContext.GetGlobalResourceObject("Message", "AttemptNo").ToString().Trim(), xmitObj.AttemptNo.ToString()),
                           Value = dict["xMsgTransmitID"].ToString(),
                           Category = "2",
                           Attributes = nseq
                       });
                    }
                }

                // The notification node is considered only when ShowNotify accepts the transaction
                // status, and only for transactions that are not themselves notifications.
                if (Helper.MsgHelper.ShowNotify(xsactObj.Status.Value))
                {
                    // Negating a nullable bool gives null when the flag is null, and .Value then
                    // throws, which ends up as 7000008.
                    if ((!xsactObj.IsNotifyTransaction).Value)
                    {
                        // Here 1 maps to "TreeNodeNotify", 0 to "TreeNodeFailed" and 2 to
                        // "TreeNodeInProc". A status of 3 or more adds no node at all.
                        int status = msgRetrProvider.IsNotifySuccess(_ID, xsactObj.MessageID);
                        if (status < 3)
                        {
                            NameValueCollection nseq = new NameValueCollection();
                            nseq.Add("CssClass", status == 1 ? "TreeNodeNotify" : status == 0 ? "TreeNodeFailed" : "TreeNodeInProc");
                            // ServerSideCallback lets the client fetch the notification's children
                            // on demand. The node's value is the transaction ID.
                            nseq.Add("ExpandMode", "ServerSideCallback");
                            nodeList.Add(new TvNode()
                            {
                                Name = "Notification",
                                Value = xsactObj.TransactID.ToString(),
                                Category = "4",
                                Attributes = nseq
                            });
                        }
                    }

                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                // The transaction ID is added to the logged text so the failing transaction can be
                // identified. The original exception is still rethrown.
                LoggerManager.LogError(_ConnStr, new System.Exception(string.Format("Error : {0}, Transaction Id: {1}", gartevioEx.ToString(), _ID)), Log.ErrorGroup.MsgXsact);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, new System.Exception(string.Format("Error : {0}, Transaction Id: {1}", ex.ToString(), _ID)), Log.ErrorGroup.MsgXsact);
                throw new GARTEVIOException(7000008, "Error occurred during retrieving list of transmissions!",ex);
            }
            return nodeList;
        }

        #endregion

        #region "IXmlSenderRetrieval Members"

        /// <summary>
        /// Lists the notification transactions under transaction _ID and its message. Each one
        /// becomes an expandable category "1" node flagged IsNotify.
        /// </summary>
        public List<TvNode> GetNotifyList()
        {
            List<TvNode> nodeList = new List<TvNode>();

            try
            {
                IMsgRetrieval msgRetrProvider = ProviderBL.CreateMsgRetrProvider(_ConnStr);

                // MessageID comes from the loaded transaction and is needed to select the
                // notification rows.
                Transact xsactObj = msgRetrProvider.GetXsactByID(_ID);

                foreach (dynamic dr in msgRetrProvider.GetNotifyDtByParent(_ID, xsactObj.MessageID))
                {
                    var dictionary = (IDictionary<string, object>)dr;
                    NameValueCollection collection = new NameValueCollection();
                    collection.Add("DisplayAddr", dictionary["xMsgDisplayAddr"].ToString().Trim());
                    collection.Add("AddrType", dictionary["xAddressTypeID"].ToString().Trim());
                    // The address type is stored under both AddrType and Info, so client code can
                    // read either key.
                    collection.Add("Info", dictionary["xAddressTypeID"].ToString().Trim());
                    collection.Add("Status", dictionary["xTransactStatus"].ToString().Trim());
                    collection.Add("IsNotify", bool.TrueString);
                    collection.Add("ExpandMode", "ServerSideCallback");
                    // Status code 1 gives "TreeNodeFailed", 0 gives "TreeNodeNotify", and anything
                    // else gives "TreeNodeInProc".
                    int status = Helper.MsgHelper.GetMsgStatus(Convert.ToInt32(dictionary["xTransactStatus"].ToString().Trim()));
                    collection.Add("CssClass", status == 1 ? "TreeNodeFailed" : status == 0 ? "TreeNodeNotify" : "TreeNodeInProc");
                    string imgPath = dictionary["xDocImagePath"] == null ? string.Empty : dictionary["xDocImagePath"].ToString();
                    
                    nodeList.Add(new TvNode()
                    {
                        Name = string.Format("{0} ({1})", dictionary["xTransactTitle"].ToString().Trim().HidePassword("pwd"), GetAddrTypeStr(Convert.ToInt32(dictionary["xAddressTypeID"].ToString().Trim()))),
                        Value = dictionary["xMsgTransactID"].ToString().Trim(),
                        Category = "1",
                        Attributes = collection
                    });
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.Trans);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Trans);
                throw new GARTEVIOException(7000005, "Error occurred during retrieving list of transactions!",ex);
            }

            return nodeList;
        }

        #endregion

        #region "IXmlDocUserRetrieval Members"

        /// <summary>
        /// A folderID of 0 selects the documents shared with the user _ID; any other value lists
        /// that folder's documents. The static "Shared Documents" root is written with value 0, so
        /// passing that node's value here returns the shared list.
        /// </summary>
        public List<TvNode> GetDocumentList(int folderID)
        {
            List<TvNode> nodeList = new List<TvNode>();

            try
            {
                IDocRetrieval docRetrProvider = ProviderBL.CreateDocRetrProvider(_ConnStr);
                List<Document> docList = new List<Document>();

                if (folderID == 0)
                {
                    docList = docRetrProvider.GetSharedDocList(_ID);
                }
                else
                {
                    docList = docRetrProvider.GetDocListByFolder(folderID);
                }

                foreach (Document doc in docList)
                {
                    NameValueCollection collection = new NameValueCollection();
                    // DocType and IsMerge travel as string attributes, so the client receives, for
                    // example, "True" or "False" for IsMerge.
                    collection.Add("DocType", doc.DocTypeID.ToString());
                    collection.Add("IsMerge", doc.IsMerge.ToString());
                    nodeList.Add(new TvNode()
                    {
                        Name = doc.DocName,
                        Value = doc.DocumentID.ToString(),
                        Category = "4",
                        Attributes = collection
                    });
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.Doc);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Doc);
                throw new GARTEVIOException(7000010, "Error occurred during retrieving list of documents!",ex);
            }

            return nodeList;
        }

        #endregion

        #region "IXmlDocAdminRetrieval Members"

        /// <summary>
        /// Get Domain List Document Folder list by user
        /// </summary>
        /// <returns></returns>
        public List<TvNode> GetDomainDocFolderList()
        {
            // Each domain document folder becomes a leaf node with category "3", with no parent,
            // image or attributes.
            List<TvNode> nodeList = new List<TvNode>();

            try
            {
                IDocRetrieval docRetrProvider = ProviderBL.CreateDocRetrProvider(_ConnStr);

                // The folders are fetched for the user _ID and returned in provider order.
                foreach (Folder retFolder in docRetrProvider.GetDmnDocFolderListByUser(_ID))
                {
                    nodeList.Add(new TvNode()
                    {
                        Name = retFolder.FolderName,
                        Value = retFolder.FolderID.ToString().Trim(),
                        Category = "3",
                    });
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, Log.ErrorGroup.XmlData);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.Doc);
                throw new GARTEVIOException(7000011, "Error occurred during retrieving list of domain document folders!",ex);
            }

            return nodeList;
        }

        #endregion
        #region "Local Function"

        /// <summary>
        /// Maps an address type code to a label from the "Common" global resources, falling back to
        /// an English text when the resource is missing. Codes not listed here, such as 8 or 12,
        /// return an empty string. Callers then show "Title ()".
        /// </summary>
        private string GetAddrTypeStr(int addrType)
        {
            string strValue = string.Empty;

            switch (addrType)
            {
                case 1:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypeEmail") == null ? "Email" : HttpContext.GetGlobalResourceObject("Common", "AddrTypeEmail").ToString().Trim();
                    break;
                case 2:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypeFax") == null ? "Fax" : HttpContext.GetGlobalResourceObject("Common", "AddrTypeFax").ToString().Trim();
                    break;
                case 3:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypeHttp") == null ? "Http" : HttpContext.GetGlobalResourceObject("Common", "AddrTypeHttp").ToString().Trim();
                    break;
                case 4:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypeFtp") == null ? "Ftp" : HttpContext.GetGlobalResourceObject("Common", "AddrTypeFtp").ToString().Trim();
                    break;
                case 5:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypeFile") == null ? "File" : HttpContext.GetGlobalResourceObject("Common", "AddrTypeFile").ToString().Trim();
                    break;
                case 6:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypePrinter") == null ? "Printer" : HttpContext.GetGlobalResourceObject("Common", "AddrTypePrinter").ToString().Trim();
                    break;
                case 7:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypeMobile") == null ? "Mobile" : HttpContext.GetGlobalResourceObject("Common", "AddrTypeMobile").ToString().Trim();
                    break;
                case 9:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypeFaxRaw") == null ? "Raw Fax" : HttpContext.GetGlobalResourceObject("Common", "AddrTypeFaxRaw").ToString().Trim();
                    break;
                case 10:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypePhone") == null ? "Phone" : HttpContext.GetGlobalResourceObject("Common", "AddrTypePhone").ToString().Trim();
                    break;
                case 11:
                    strValue = HttpContext.GetGlobalResourceObject("Common", "AddrTypeInternalUser") == null ? "Internal User" : HttpContext.GetGlobalResourceObject("Common", "AddrTypeInternalUser").ToString().Trim();
                    break;
            }

            return strValue;
        }

        /// <summary>
        /// Fetches rows for an explicit ID, so the delegated path can pass the delegator's user ID
        /// instead of _ID.
        /// </summary>
        private List<TreeViewData> GetTvdList(XmlTypes xmlType, long id)
        {
            return DataRetrieval.GetTvDataList(xmlType, id);
        }

        /// <summary>
        /// Writes the rows as an indented "Tree" element. Each top-level row that has not been
        /// written yet becomes a "Node", and rows with HasChild recurse through WriteChildNode to
        /// write their descendants. A row is nested only if it comes after its parent in the list.
        /// A row reached first by the outer loop is written at top level and marked, so
        /// WriteChildNode later skips it.
        /// </summary>
        private string GetXmlTreeView(XmlTypes xmlTypes)
        {
            TextWriter stringWriter = new StringWriter();
            XmlDocument xDoc = new XmlDocument();
            XmlTextWriter writer = new XmlTextWriter(stringWriter);
            writer.Formatting = Formatting.Indented;

            writer.WriteStartElement("Tree");

            // For the Transaction type, _ID is passed as the message ID here and below.
            List<TreeViewData> tvdList = GetTvdList(xmlTypes, _ID);
            // Only these three types get static roots. For the Transaction type a synthetic root
            // is prepended instead, and for Domain the rows are used as returned.
            if (xmlTypes == XmlTypes.AddressBook || xmlTypes == XmlTypes.Message || xmlTypes == XmlTypes.Document)
            {
                tvdList = GetStaticTVDList(xmlTypes, tvdList, false);
            }
            else if (xmlTypes == XmlTypes.Transaction)
            {
                // The message supplies the number for the root label and the status for its Status
                // attribute.
                MsgDetails msgObj = Helper.MsgHelper.GetMessage(_ID, _ConnStr);

                NameValueCollection param = new NameValueCollection();
                param.Add("Info", "0");
                param.Add("Status", msgObj.StatusID.ToString().Trim());
                // The root's ID is _ID, its category is "0", HasChild is true and it is selected.
                // For example, message number 42 gives "Message 42". Inserting it at index 0
                // ensures it is written first, so WriteChildNode nests every row whose ParentID
                // equals _ID beneath it.
                tvdList.Insert(0, this.GetTreeViewData(_ID, string.Format("{0} {1}", HttpContext.GetGlobalResourceObject("Message", "Message") == null ? "Message" : HttpContext.GetGlobalResourceObject("Message", "Message").ToString().Trim(), msgObj.MessageNo.ToString().Trim()), "0", string.Empty, string.Empty, string.Empty, true, -1, true, param));
            }

            foreach (TreeViewData tvd in tvdList)
            {
                // IsAdded is shared with WriteChildNode. Rows already written as descendants are
                // skipped here, which keeps each row to one element.
                if (!tvd.IsAdded)
                {
                    tvd.IsAdded = true;

                    writer.WriteStartElement("Node");
                    writer.WriteAttributeString("Text", tvd.Name);
                    writer.WriteAttributeString("Value", tvd.ID.ToString());
         
                    if (!string.IsNullOrWhiteSpace(tvd.ImageUrl))
                    {
                        writer.WriteAttributeString("ImageUrl", tvd.ImageUrl);
                    }

                    if (!string.IsNullOrWhiteSpace(tvd.ImageExpanded))
                    {
                        writer.WriteAttributeString("ImageExpandedUrl", tvd.ImageExpanded);
                    }

                    // The tooltip repeats the node text.
                    writer.WriteAttributeString("ToolTip", tvd.Name);

                    if (!string.IsNullOrWhiteSpace(tvd.Category))
                    {
                        writer.WriteAttributeString("Category", tvd.Category);
                    }

                    if (tvd.Selected)
                    {
                        writer.WriteAttributeString("Selected", bool.TrueString);
                    }

                    // Every collection pair becomes an XML attribute with key and value trimmed.
                    // This is how attributes such as xAllowPFLevel, DelgProfile or Expanded reach
                    // the client.
                    if (tvd.Attributes.Count > 0)
                    {
                        for (int i = 0; i < tvd.Attributes.Count; i++)
                        {
                            writer.WriteAttributeString(tvd.Attributes.GetKey(i).Trim(), tvd.Attributes.Get(i).Trim());
                        }
                    }

                    if (tvd.HasChild)
                    {
                        if (!string.IsNullOrWhiteSpace(tvd.ChildImage))
                        {
                            writer.WriteAttributeString("ChildImage", tvd.ChildImage);
                        }

                        // An Expanded value from the collection was already written by the loop
                        // above. Checking for it avoids writing a second Expanded attribute, and
                        // defaults parent nodes to expanded otherwise.
                        if (tvd.Attributes["Expanded"] == null)
                        {
                            writer.WriteAttributeString("Expanded", "true");
                        }

                        // The recursion marks and writes every pending row whose ParentID equals
                        // this node's ID before the outer loop moves on.
                        WriteChildNode(ref writer, xmlTypes, tvd, ref tvdList);
                    }                   
                    else
                    {
                        // Message leaves with category "1" (the delegator entries) and
                        // address-book leaves with category "2" or "5" (domain and Exchange roots)
                        // get their children through server callbacks.
                        if ((xmlTypes == XmlTypes.Message && tvd.Category.Trim().Equals("1")) || 
                            (xmlTypes == XmlTypes.AddressBook && (tvd.Category.Trim().Equals("2") || tvd.Category.Trim().Equals("5"))))
                        {
                            writer.WriteAttributeString("ExpandMode", "ServerSideCallback");
                        }
                        else if (xmlTypes == XmlTypes.Document
                            && (_SetChildLoadOnDemand || tvd.Category.Trim().Equals("2")))
                        {
                            writer.WriteAttributeString("ExpandMode", "ServerSideCallback");
                        }                 
                    }

                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            // The writer must be flushed and closed before reading the StringWriter, or the
            // closing tags may be missing from the result.
            writer.Flush();
            writer.Close();

            string returnVal = string.Empty;
            using (TextReader tr = new StringReader(stringWriter.ToString()))
            {
                returnVal = tr.ReadToEnd();
                tr.Close();
            }

            return returnVal;
        }

        /// <summary>
        /// Builds the ordered static root list for one tree type and appends the user's rows
        /// directly after the root that has children. For a non-delegated message tree it also adds
        /// delegator entries. The roots come from a culture-specific Folders XML file, the English
        /// file as fallback, or hard-coded entries when neither file exists.
        /// </summary>
        private List<TreeViewData> GetStaticTVDList(XmlTypes xmlTypes, List<TreeViewData> dataList, bool isDelegated)
        {
            List<TreeViewData> tvdList = new List<TreeViewData>();
            CultureInfo cultureInfo = UserHelper.GetUserCulture(_ID, _ConnStr);
            // For en-US the file is "Folders.xml"; for any other culture the name gets a suffix,
            // for example "Folders_fr-FR.xml" for fr-FR.
            string xmlFile = string.Format("Folders{0}.xml", cultureInfo.Name.Trim().Equals("en-US") ? string.Empty : string.Format("_{0}", cultureInfo.Name.Trim()));
            string xmlEN = string.Format("Folders{0}.xml", string.Empty);
            AppServer appServer = new AppServer();

            string xmlPath = appServer.MapPath(string.Format("Common\\Xml\\{0}", xmlFile), true);
            string englishXmlPath = appServer.MapPath(string.Format("Common\\Xml\\{0}", xmlEN), true);
            FileInfo finfo = new FileInfo(xmlPath);

            // When the culture file is missing, both the path and the FileInfo switch to the
            // English file. If that one is missing too, the else branch below builds the list in
            // code.
            xmlPath = finfo.Exists ? xmlPath : englishXmlPath;
            finfo = finfo.Exists ? finfo : new FileInfo(xmlPath);

            if (finfo.Exists)
            {
                // FileShare.ReadWrite lets the file be read while another process holds it open
                // for writing.
                using (FileStream fStream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    XmlTextReader reader = new XmlTextReader(fStream);
                    // With no resolver, the reader does not fetch external DTDs or entities
                    // referenced by the file.
                    reader.XmlResolver = null;
                    // idx counts every element that passes the type filter, including ones later
                    // dropped. The first such element is the only one selected in a message tree,
                    // so if it is dropped, no folder is selected.
                    int idx = 0;
                    while (reader.Read())
                    {
                        // Only elements with attributes are considered, so container elements
                        // without attributes are passed over.
                        if (reader.NodeType == XmlNodeType.Element && reader.HasAttributes)
                        {
                            // Element names are compared case-insensitively. Each tree type reads
                            // only its own element name and skips the others.
                            if (xmlTypes == XmlTypes.Message && !reader.Name.ToLowerInvariant().Trim().Equals("messagefolder"))
                            {
                                continue;
                            }
                            else if (xmlTypes == XmlTypes.AddressBook && !reader.Name.ToLowerInvariant().Trim().Equals("addressbook"))
                            {
                                continue;
                            }
                            else if (xmlTypes == XmlTypes.Document && !reader.Name.ToLowerInvariant().Trim().Equals("documentfolder"))
                            {
                                continue;
                            }

                            // Text, ImageUrl and Value must be present on every matching element.
                            // A missing one makes GetAttribute return null and Trim throw. The two
                            // image attributes below are optional and default to empty.
                            string text = reader.GetAttribute("Text").Trim();
                            string imageUrl = reader.GetAttribute("ImageUrl").Trim();
                            string value = reader.GetAttribute("Value").Trim();
                            string childImageUrl = reader.GetAttribute("ChildFolderImageUrl") == null ? string.Empty : reader.GetAttribute("ChildFolderImageUrl").Trim();
                            string expandedImageUrl = reader.GetAttribute("ExpandedImageUrl") == null ? string.Empty : reader.GetAttribute("ExpandedImageUrl").Trim();
                            bool isAdd = true;
                            bool hasChild = false;
                            long nodeValue = 0;
                            string nodeCategory = string.Empty;
                            NameValueCollection nvc = new NameValueCollection();
                            if (xmlTypes == XmlTypes.Message)
                            {
                                IDelgRetrieval delgRetrProvider = ProviderBL.CreateDelgRetrProvider(_ConnStr);
                                // A result of 0 means the name is unknown or the folder is not
                                // available to this user, for example Unrouted when assignment is
                                // off, or Approval with no pending approvals. Such elements are
                                // dropped below.
                                nodeValue = GetMsgFolderNodeValue(value, isDelegated);

                                if (nodeValue == 0)
                                {
                                    isAdd = false;
                                }
                                else if (nodeValue == (int)MsgFolderList.PersonalFolder)
                                {
                                    // For a delegated tree, the personal folder is shown only when
                                    // the profile's AllowPersonalFolder is not 0.
                                    if (isDelegated
                                        && _DelgProfile.AllowPersonalFolder == 0)
                                    {
                                        isAdd = false;
                                    }
                                    else
                                    {
                                        hasChild = true;
                                        nodeCategory = "0";
                                        // The personal folder starts collapsed. Its attributes
                                        // carry the allowed nesting depth from configuration and a
                                        // current level of "0".
                                        nvc.Add("Expanded", "false");

                                        nvc.Add("xAllowPFLevel", Retrieval.GetConfigValue(_ID, "USER.P.FOLDER.LEVEL.ALLOW", _ConnStr));
                                        nvc.Add("xFolderCurrLevel", "0");
                                    }
                                }
                                else
                                {
                                    // All other message folders are leaves with category "2".
                                    nodeCategory = "2";
                                }
                            }
                            else if (xmlTypes == XmlTypes.AddressBook)
                            {
                                // Any value containing "addressbook" gets ID 9999, and others get
                                // 0. For example, "MyAddressBooks" becomes 9999 and
                                // "SharedContacts" becomes 0, so rows whose ParentID is 9999 nest
                                // under the first 9999 root written.
                                nodeValue = value.Trim().ToLowerInvariant().Contains("addressbook") ? 9999 : 0;
                                if (value.Trim().ToLowerInvariant().Equals("myaddressbooks"))
                                {
                                    hasChild = true;
                                    nodeCategory = "0";
                                }
                                else if (value.Trim().ToLowerInvariant().Equals("exchangeaddressbook")
                                    && !Retrieval.GetUserPermission(_ID, "USER.EXCHANGE.INTEGRATION.ENABLE", _ConnStr))
                                {
                                    isAdd = false;
                                }
                                else
                                {
                                    // Exchange gets category "5", domain address books get "2",
                                    // and any other address-book entry gets "1".
                                    nodeCategory = value.Trim().ToLowerInvariant().Equals("exchangeaddressbook") ? "5" : value.Trim().ToLowerInvariant().Equals("domainaddressbooks") ? "2" : "1";
                                }
                                 
                            }
                            else
                            {
                                // Document roots: "documents" is the 9999 root with children,
                                // "shareddocuments" is leaf 0 with category "1", and anything else
                                // is leaf 0 with category "2".
                                if (value.Trim().ToLowerInvariant().Equals("documents"))
                                {
                                    nodeValue = 9999;
                                    nodeCategory = "0";
                                    hasChild = true;
                                }
                                else if (value.Trim().ToLowerInvariant().Equals("shareddocuments"))
                                {
                                    nodeValue = 0;
                                    nodeCategory = "1";
                                    hasChild = false;
                                }
                                else
                                {
                                    nodeValue = 0;
                                    nodeCategory = "2";
                                }
                            }

                            if (isAdd)
                            {
                                // Every static root gets parent -1, and only a message tree can
                                // mark its first element as selected.
                                tvdList.Add(GetTreeViewData(nodeValue, text, nodeCategory, imageUrl, childImageUrl, expandedImageUrl, hasChild, -1, (idx == 0 && xmlTypes == XmlTypes.Message ? true : false), nvc));

                                // The user's rows are appended right after their root, so
                                // WriteChildNode finds them after the root is written. These row
                                // objects are changed in place: for address books and documents
                                // the first row is selected and all rows become category "0", and
                                // a child image replaces each row's ImageUrl.
                                if (hasChild && dataList.Count > 0)
                                {
                                    if(xmlTypes == XmlTypes.AddressBook
                                        || xmlTypes == XmlTypes.Document)
                                    {
                                        dataList[0].Selected = true;
                                        foreach (TreeViewData data in dataList)
                                        {
                                            data.Category = "0";
                                        }
                                    }

                                    if (!string.IsNullOrWhiteSpace(childImageUrl))
                                    {
                                        foreach (TreeViewData data in dataList)
                                        {
                                            data.ImageUrl = childImageUrl;
                                        }
                                    }

                                    tvdList.AddRange(dataList);
                                }
                            }

                            idx++;
                        } // if node type  == Element
                    } // while reader.Read()
                } // using fstream
            }
            else
            {
                // The hard-coded list receives the same rows and delegation flag, so behaviour
                // stays close to the file-based path when no file exists.
                tvdList = GetStaticDataManually(xmlTypes, dataList, isDelegated);
            }

            // Delegator entries are added only to a user's own message tree and only with the
            // USER.DELEGATION.ALLOW permission. This is done after either branch above, so it
            // applies whether or not the file was found.
            if (xmlTypes == XmlTypes.Message 
                && !isDelegated
                && Retrieval.GetUserPermission(_ID, "USER.DELEGATION.ALLOW", _ConnStr))
            {
                foreach (DelgAssign retAssign in ProviderBL.CreateDelgRetrProvider(_ConnStr).GetDelegatorList(_ID))
                {
                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("DelgProfile", retAssign.ProfileID.ToString());
                    nvc.Add("Expanded", "false");
                    nvc.Add("PersistLoadOnDemandNodes", "true");
                    nvc.Add("LoadingStatusPosition", "BelowNodeText");

                    // Each entry uses the delegator ID as its value, is labelled "user (domain)"
                    // (for example "UserA (DomainB)"), has category "1" and no children.
                    // GetXmlTreeView therefore gives it ServerSideCallback expansion, and the
                    // DelgProfile attribute tells the client which profile to load.
                    tvdList.Add(GetTreeViewData(retAssign.Delegator, string.Format("{0} ({1})", retAssign.DelegatorUserName, retAssign.DomainName), "1", string.Empty, string.Empty, string.Empty, false, -1, false, nvc));
                }
            }
            return tvdList;
        }

        /// <summary>
        /// Fallback used when no Folders XML file exists. It returns fixed roots in display order,
        /// and only for the three tree types GetStaticTVDList is called with; any other type yields
        /// an empty list.
        /// </summary>
        private List<TreeViewData> GetStaticDataManually(XmlTypes xmlTypes, List<TreeViewData> dataList, bool isDelegator)
        {
            List<TreeViewData> tvdList = new List<TreeViewData>();

            switch (xmlTypes)
            {
                case XmlTypes.Message:
                    // Inbox is the only selected folder. Like the other fixed folders, it is a
                    // leaf with category "2".
                    tvdList.Add(GetTreeViewData((int)MsgFolderList.Inbox, "Inbox", "2", "~/Images/Outlook/4inbox.gif", string.Empty, string.Empty, false, -1, true, new NameValueCollection()));
                    tvdList.Add(GetTreeViewData((int)MsgFolderList.Outbox, "Outbox", "2", "~/Images/Outlook/outbox.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));
                    tvdList.Add(GetTreeViewData((int)MsgFolderList.Sent, "Sent", "2", "~/Images/Outlook/sent.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));
                    tvdList.Add(GetTreeViewData((int)MsgFolderList.Failure, "Failed", "2", "~/Images/Outlook/Folder.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));
                                        
                    tvdList.Add(GetTreeViewData((int)MsgFolderList.Cancel, "Cancelled", "2", "~/Images/Outlook/Folder.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));
                    tvdList.Add(GetTreeViewData((int)MsgFolderList.Hold, "Hold", "2", "~/Images/Outlook/Folder.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));
                    
                    tvdList.Add(GetTreeViewData((int)MsgFolderList.Trash, "Trash", "2", "~/Images/Outlook/Deleted.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));

                    // The Unrouted folder appears only when USER.MSG.ASSIGN is "1", the same rule
                    // GetMsgFolderNodeValue applies on the file-based path.
                    if (Retrieval.GetConfigValue(_ID, "USER.MSG.ASSIGN", _ConnStr).Equals("1"))
                    {
                        tvdList.Add(GetTreeViewData((int)MsgFolderList.Unrouted, "Unrouted", "2", "~/Images/Outlook/Folder.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));
                    }

                    // approval
                    IMsgRetrieval msgRetrProvider = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                    bool allowApproval = true;

                    // For a delegated tree with a profile, approval rights come from the profile,
                    // and the pending count is taken for the delegator's user ID.
                    long userID = _ID;
                    if (isDelegator && _DelgProfile != null)
                    {
                        if ((!_DelgProfile.AllowApproval).Value)
                        {
                            allowApproval = false;
                        }
                        userID = _DelgProfile.UserID;
                    }

                    if (allowApproval)
                    { 
                        // The count is parsed from the xTotalCount entry. A non-numeric value
                        // throws FormatException, which the calling public method reports.
                        if(int.Parse(msgRetrProvider.GetApprovalCountByApprover(userID)["xTotalCount"]) == 0)
                        {
                            allowApproval = false;
                        }

                        if (allowApproval)
                        {
                            tvdList.Add(GetTreeViewData((int)MsgFolderList.Approval, "Approval", "2", "~/Images/Outlook/Folder.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));
                        }
                    }

                    // personal folder
                    if (!isDelegator || (isDelegator &&  _DelgProfile.AllowPersonalFolder > 0))
                    {
                        NameValueCollection nameValueC = new NameValueCollection();
                        nameValueC.Add("xAllowPFLevel", Retrieval.GetConfigValue(_ID, "USER.P.FOLDER.LEVEL.ALLOW", _ConnStr));
                        nameValueC.Add("xFolderCurrLevel", "0");
                        nameValueC.Add("Expanded", "false");

                        tvdList.Add(GetTreeViewData((int)MsgFolderList.PersonalFolder, "Personal Folder", "0", "~/Images/Outlook/1PersonalFolders.gif", "~/Images/Outlook/Folder.gif", string.Empty, true, -1, false, nameValueC));
                        if (dataList.Count > 0)
                        {
                            tvdList.AddRange(dataList);
                        }
                    }
                    break;
                case XmlTypes.AddressBook:
                        // The 9999 root collects the user's address books. Its first row is
                        // selected, and every row's category is reset to "0".
                        tvdList.Add(GetTreeViewData(9999, "My Address Books", "0", "~/Images/Outlook/contactsItems.gif", "~/Images/Outlook/contactsItems.gif", string.Empty, true, -1, false, new NameValueCollection()));
                        if (dataList.Count > 0)
                        {
                            dataList[0].Selected = true;
                            foreach (TreeViewData data in dataList)
                            {
                                data.Category = "0";
                            }
                            tvdList.AddRange(dataList);
                        }
                        tvdList.Add(GetTreeViewData(0, "Shared Contacts", "1", "~/Images/Outlook/contactsItems.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));

                    // Both the domain and Exchange roots reuse ID 9999 as leaves. Their
                    // categories, "2" and "5", trigger ServerSideCallback expansion in
                    // GetXmlTreeView.
                    tvdList.Add(GetTreeViewData(9999, "Domain Address Books", "2", "~/Images/Outlook/contactsItems.gif", "~/Images/Outlook/contactsItems.gif", string.Empty, false, -1, false, new NameValueCollection()));

                    if (Retrieval.GetUserPermission(_ID, "USER.EXCHANGE.INTEGRATION.ENABLE", _ConnStr))
                    {
                        tvdList.Add(GetTreeViewData(9999, "Exchange Address Books", "5", "~/Images/Outlook/contactsItems.gif", "~/Images/Outlook/contactsItems.gif", string.Empty, false, -1, false, new NameValueCollection()));
                    }
                    break;
                case XmlTypes.Document:
                    // This root alone passes an expanded-state image. Note the argument order: the
                    // fifth argument is the child image and the sixth is the expanded image.
                    tvdList.Add(GetTreeViewData(9999, "My Documents", "0", "~/Images/Outlook/Folder.gif", "~/Images/Outlook/Folder.gif", "~/Images/Outlook/11.gif", true, -1, false, new NameValueCollection()));
                    if (dataList.Count > 0)
                    {
                        dataList[0].Selected = true;
                        foreach (TreeViewData data in dataList)
                        {
                            data.Category = "0";
                        }
                        tvdList.AddRange(dataList);
                    }

                    // Value 0 is what GetDocumentList treats as the shared-documents request.
                    tvdList.Add(GetTreeViewData(0, "Shared Documents", "1", "~/Images/Outlook/sharedFolder.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));

                    tvdList.Add(GetTreeViewData(0, "Domain Documents", "2", "~/Images/Outlook/folder.gif", string.Empty, string.Empty, false, -1, false, new NameValueCollection()));
                    break;
            }
            return tvdList;
        }

        /// <summary>
        /// Factory for a tree row. Its positional order differs from the property order: childImg
        /// comes before imgExpanded, yet it is assigned to ChildImage and imgExpanded to
        /// ImageExpanded. The attributes collection is stored by reference, not copied.
        /// </summary>
        private TreeViewData GetTreeViewData(long id, string name, string category, string imgUrl, string childImg, string imgExpanded, bool hasChild, long parentID, bool selected, NameValueCollection attributes)
        {
            return new TreeViewData()
            {
                ID = id,
                Name = name,
                Category = category,
                ImageUrl = imgUrl,
                ImageExpanded = imgExpanded,
                ChildImage = childImg,
                HasChild = hasChild,
                ParentID = parentID,
                Selected = selected,
                Attributes = attributes
            };
        }

        /// <summary>
        /// Recursively writes every not-yet-written row whose ParentID equals currentTVD.ID,
        /// scanning the whole list each time. Each row is marked IsAdded before its own children
        /// are written, so a cycle in parent IDs cannot recurse forever, and the outer loop in
        /// GetXmlTreeView skips these rows.
        /// </summary>
        private void WriteChildNode(ref XmlTextWriter writer, XmlTypes xmlTypes, TreeViewData currentTVD, ref List<TreeViewData> tvdList)
        {
            foreach (TreeViewData tvd in tvdList)
            {
                if (!tvd.IsAdded)
                {
                    // A row that names itself as parent is excluded, otherwise it would be nested
                    // inside itself.
                    if (tvd.ParentID == currentTVD.ID && tvd.ID != currentTVD.ID)
                    {
                        tvd.IsAdded = true;

                        writer.WriteStartElement("Node");                       

                        // Transaction rows get their Text and ToolTip later, built from their
                        // attributes. A transaction row with an empty collection gets no Text at
                        // all.
                        if (xmlTypes != XmlTypes.Transaction)
                        {
                            writer.WriteAttributeString("Text", tvd.Name);
                            writer.WriteAttributeString("ToolTip", tvd.Name);
                        }

                        writer.WriteAttributeString("Value", tvd.ID.ToString());

                        if (!string.IsNullOrWhiteSpace(tvd.ImageUrl))
                        {
                            writer.WriteAttributeString("ImageUrl", tvd.ImageUrl);
                        }
                        else if (string.IsNullOrWhiteSpace(tvd.ImageUrl)
                            && !string.IsNullOrWhiteSpace(currentTVD.ChildImage))
                        {
                            writer.WriteAttributeString("ImageUrl", currentTVD.ChildImage);
                        }

                        if (!string.IsNullOrWhiteSpace(tvd.ImageExpanded))
                        {
                            writer.WriteAttributeString("ImageExpandedUrl", tvd.ImageExpanded);
                        }

                        if (tvd.Attributes.Count > 0)
                        {
                            // Transaction rows must carry xAddressTypeID, xBaseAddrTypeID,
                            // xMsgTransactStatusDef and xTransactStatus. A missing key returns
                            // null from the collection and Trim throws.
                            if (xmlTypes == XmlTypes.Transaction)
                            {
                                // The displayed text hides "pwd" values in the name and appends
                                // the address-type label. For example, a name "Invoice" with
                                // xAddressTypeID 1 gives "Invoice (Email)" when no resource
                                // overrides the label.
                                string text = string.Format("{0} ({1})", tvd.Name.HidePassword("pwd"), GetAddrTypeStr(Convert.ToInt32(tvd.Attributes["xAddressTypeID"].Trim())));

                                writer.WriteAttributeString("Text", text);
                                writer.WriteAttributeString("ToolTip", text);
                                writer.WriteAttributeString("Info", tvd.Attributes["xBaseAddrTypeID"].Trim());

                                writer.WriteAttributeString("Status", tvd.Attributes["xMsgTransactStatusDef"].Trim());
                                writer.WriteAttributeString("StatusType", tvd.Attributes["xTransactStatus"].Trim());
                                writer.WriteAttributeString("Expanded", "false");
                                
                                int cssType = 0;
                                // If parsing fails, cssType stays 0 and the node is styled
                                // "TreeNodeNormal". For example, "1" gives Failed, "0" gives
                                // Normal and "5" gives InProc.
                                Int32.TryParse(tvd.Attributes["xTransactStatus"].Trim(), out cssType);
                                writer.WriteAttributeString("CssClass", cssType == 1 ? "TreeNodeFailed" : cssType == 0 ? "TreeNodeNormal" : "TreeNodeInProc");
                            }
                            else
                            {
                                // All other tree types copy every attribute pair, with key and
                                // value trimmed.
                                for (int i = 0; i < tvd.Attributes.Count; i++)
                                {
                                    writer.WriteAttributeString(tvd.Attributes.GetKey(i).Trim(), tvd.Attributes.Get(i).Trim());
                                }
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(tvd.Category))
                        {
                            writer.WriteAttributeString("Category", tvd.Category);
                        }

                        if (tvd.Selected)
                        {
                            writer.WriteAttributeString("Selected", bool.TrueString);
                        }

                        // Transaction children always load their own children by callback.
                        // Document children do the same when load-on-demand is enabled.
                        if (xmlTypes == XmlTypes.Transaction
                            || (xmlTypes == XmlTypes.Document && _SetChildLoadOnDemand))
                        {
                            writer.WriteAttributeString("ExpandMode", "ServerSideCallback");

                            if (xmlTypes == XmlTypes.Transaction)
                            {
                                writer.WriteAttributeString("Category", "1");
                            }
                        }

                        // Transaction nodes never nest further here; deeper levels come from the
                        // callback.
                        if (tvd.HasChild && xmlTypes != XmlTypes.Transaction)
                        {
                            if (!string.IsNullOrWhiteSpace(tvd.ChildImage))
                            {
                                writer.WriteAttributeString("ChildImage", tvd.ChildImage);
                            }

                            // Load-on-demand suppresses the default Expanded="true", so lazily
                            // loaded folders start collapsed.
                            if (tvd.Attributes["Expanded"] == null && !_SetChildLoadOnDemand)
                            {
                                writer.WriteAttributeString("Expanded", "true");
                            }

                            WriteChildNode(ref writer, xmlTypes, tvd, ref tvdList);
                        }

                        writer.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Maps a folder name from the Folders file to its MsgFolderList value, ignoring case and
        /// surrounding spaces. Unknown names return 0, as do folders the user may not see, so the
        /// caller drops them.
        /// </summary>
        private long GetMsgFolderNodeValue(string nodeValue, bool isDelegated)
        {
            long returnVal = 0;
            switch (nodeValue.Trim().ToUpperInvariant())
            {
                case "SEARCH":
                    returnVal = (int)MsgFolderList.Search;
                    break;
                case "INBOX":
                    returnVal = (int)MsgFolderList.Inbox;
                    break;
                case "OUTBOX":
                    returnVal = (int)MsgFolderList.Outbox;
                    break;
                case "SENT":
                    returnVal = (int)MsgFolderList.Sent;
                    break;
                case "FAILED":
                    returnVal = (int)MsgFolderList.Failure;
                    break;
                case "CANCELLED":
                    returnVal = (int)MsgFolderList.Cancel;
                    break;
                case "HOLD":
                    returnVal = (int)MsgFolderList.Hold;
                    break;
                case "TRASH":
                    returnVal = (int)MsgFolderList.Trash;
                    break;
                case "UNROUTED":
                    // Unrouted depends on the same USER.MSG.ASSIGN configuration value as the
                    // hard-coded list.
                    if (Retrieval.GetConfigValue(_ID, "USER.MSG.ASSIGN", _ConnStr).Equals("1"))
                    {
                        returnVal = (int)MsgFolderList.Unrouted;
                    }
                    break;
                case "APPROVAL":
                    // approval
                    bool allowApproval = true;

                    long userID = _ID;
                    // A delegated tree needs a loaded profile with AllowApproval set. A null
                    // profile hides the folder, and a null AllowApproval makes .Value throw.
                    if (isDelegated)
                    {
                        if (_DelgProfile == null)
                        {
                            allowApproval = false;
                        }
                        else
                        { 
                            if ((!_DelgProfile.AllowApproval).Value)
                            {
                                allowApproval = false;
                            }
                            userID = _DelgProfile.UserID;
                        }
                    }

                    if (allowApproval)
                    {
                        // The folder is returned only when pending approvals exist. For example, a
                        // total of 3 yields the Approval value, while a total of 0 leaves 0, so
                        // the node is dropped.
                        if (int.Parse(ProviderBL.CreateMsgRetrProvider(_ConnStr).GetApprovalCountByApprover(userID)["xTotalCount"]) > 0)
                        {
                            returnVal = (int)MsgFolderList.Approval;
                        }
                    }
                    break;
                case "PERSONALFOLDER":
                    returnVal = (int)MsgFolderList.PersonalFolder;
                    break;
                case "SPAM":
                    returnVal = (int)MsgFolderList.Spam;
                    break;
            }

            return returnVal;
        }

        #endregion

        /// <summary>
        /// Get Datalist by xml type
        /// </summary>
        /// <param name="xmlType"></param>
        /// <returns></returns>
        public List<TreeViewData> GetTreeViewDataList(XmlTypes xmlType)
        {
            // Returns the raw rows for _ID with no static roots, delegator entries or XML
            // formatting, and it has no error wrapping.
            return DataRetrieval.GetTvDataList(xmlType, _ID);
        }
    }
}
