/*
 * Handles gateway traffic in four ways: it records licence keys, maps a sender address to a user
 * ID, checks whether a sender's domain is configured, and prepares outbound messages. Authenticate
 * and Filter both look up the domain through ExtractDomain and SearchEmailMapList, so they agree
 * on which domains are known. The two SendMsg overloads both finish by handing documents,
 * recipients and tracking rows to a user manager's SendGatewayMessage. The array overload first
 * turns parallel arrays into those lists. The only shared state is the connection string built in
 * the constructor, which every provider and log call receives.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.Log;
using System;
using System.Collections.Generic;

namespace FENNOLIN.BP.Msg
{

    public class Gateway : IGateway
    {
        #region VARIABLES
        /// <summary>
        /// Set once by the constructor and handed to every provider and LoggerManager call in this
        /// class.
        /// </summary>
        private DbConnectionString _ConnStr;
        #endregion
        #region CONSTRUCTOR
        public Gateway()
        {
            _ConnStr = new DbConnectionString(true);
        }
        #endregion

        #region IGATEWAY-IMPLEMENTATION

        /// <summary>
        /// Inserts or updates one licence row. Any exception that is not a GARTEVIOException is
        /// wrapped as code 4001003 without being logged here.
        /// </summary>
        public void InvokeGateway(int sourceID, string licType, string licCode, string licStatus, string evalInfo)
        {
            // Set just before Create, so a failure inside Create is logged as Informational. A
            // failure in IsExist or Update is logged as Normal.
            bool isCreateLicKey = false;
            try
            {
                //Create an instance of SysLicense to prepare inserting or updating...
                var licObj = new FENNOLIN.Entity.Cfg.SysLicense()
                {
                    SourceID = sourceID,
                    Type = licType,
                    Code = licCode,
                    Status = licStatus,
                    EvalInfo = evalInfo
                };

                //Record the license key, either insert or update, matter on that license type exists or not!
                var bllObj = ProviderBL.CreateSysLicProvider(_ConnStr);
                // Whether the row exists is decided by the pair (sourceID, licType), not by
                // licCode. Sending a new code for an existing type therefore updates that row.
                if (bllObj.IsExist(sourceID, licType))
                    bllObj.Update(licObj);
                else { isCreateLicKey = true; bllObj.Create(licObj); }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.LicKeyMan, isCreateLicKey ? ErrorLevel.Informational : ErrorLevel.Normal);
                // A bare throw rethrows the original exception and keeps its stack trace.
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(4001003, "Failed to invoke gateway!", ex);
            }
        }

        /// <summary>
        /// Returns the resolved user ID, or -1 when nothing applies. Any gateway type other than
        /// Smtp or FileGateway leaves the value at -1.
        /// </summary>
        public long Authenticate(GatewayType gType, string email)
        {
            long userID = -1;
            try
            {
                if (gType == GatewayType.Smtp)
                {
                    // Parse domain from email address
                    var list = this.SearchEmailMapList(ExtractDomain(email));
                    // If no mapping exists for the domain, the method skips both search passes and
                    // returns -1.
                    if (list.Count > 0)
                    {
                        var bllObj = ProviderBL.CreateEmailMapProvider(0, string.Empty, _ConnStr);

                        // Parse email name from email address
                        var emailName = email.Substring(0, email.IndexOf("@")).Trim();
                        bool isUserFound = false;

                        foreach (var obj in list)
                        {
                            // userID is overwritten on every pass. If no mapping matches and the
                            // anonymous fallback does not apply, the method returns whatever the
                            // last Check returned rather than -1.
                            userID = bllObj.Check(emailName, email, obj.DomainID.Value, obj.IsAllowSubDomainSearch.Value);
                            // The first mapping in list order that yields a positive ID wins, and
                            // the remaining mappings are not checked.
                            if (userID > 0)
                            {
                                isUserFound = true;
                                break;
                            }
                        }

                        if (!isUserFound)
                        {
                            var userObj = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                            foreach (var obj in list)
                            {
                                // The && short-circuits, so IsUserActive is only called for
                                // mappings that allow anonymous users. A null in any nullable
                                // field here makes .Value throw InvalidOperationException, which
                                // is logged and wrapped.
                                if (obj.IsAllowAnonymousUser.Value && 
                                    userObj.IsUserActive(obj.AnonymousUserID.Value))
                                {
                                    // Falls back to the first mapping whose anonymous user is
                                    // active; later mappings are ignored.
                                    userID = obj.AnonymousUserID.Value;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (gType == GatewayType.FileGateway)
                {
                    // Parse user name
                    userID = ProviderBL.CreateUsrRetrProvider(_ConnStr).GetUserIDByName(email, null);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.GatewayMan, ErrorLevel.NonActionable);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.GatewayMan, ErrorLevel.NonActionable);
                // Unlike InvokeGateway, unexpected exceptions here are both logged and wrapped,
                // with code 4001001.
                throw new GARTEVIOException(4001001, "Failed to authenticate user via gateway!", ex);
            }
            return userID;
        }

        /// <summary>
        /// Passes when at least one email-map row exists for the sender's domain. The user part of
        /// the address is not examined.
        /// </summary>
        public bool Filter(GatewayType gType, string email)
        {
            bool passed = false;
            try
            {
                // Parse domain from email address
                var list = this.SearchEmailMapList(ExtractDomain(email));
                if (list.Count > 0)
                    passed = true;
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.GatewayCfg, ErrorLevel.NonActionable);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.GatewayCfg, ErrorLevel.NonActionable);
                // Logged under GatewayCfg and then wrapped as 4001002.
                throw new GARTEVIOException(4001002, "Failed to filter gateway!", ex);
            }
            return passed;
        }

        /// <summary>
        /// Each call creates a fresh retrieval provider with the shared connection string.
        /// </summary>
        private List<FENNOLIN.Entity.Cfg.EmailMap> SearchEmailMapList(string domain)
        {
            return ProviderBL.CreateCfgRetrProvider(_ConnStr).SearchEmailMapList(domain);
        }

        private string ExtractDomain(string email)
        {
            return email.Substring(email.IndexOf("@") + 1).Trim();
        }

        /// <summary>
        /// Changes the caller's documentList in place: it may insert a cover page and fill in IDs,
        /// types or bytes. It then sends the list with an empty tag.
        /// </summary>
        public FENNOLIN.Entity.Msg.OBMsgCreated SendMsg(long userID, FENNOLIN.Entity.Msg.OBMessage obMsg, 
                                                  List<FENNOLIN.Entity.Msg.OBDocument> documentList, 
                                                  List<FENNOLIN.Entity.Msg.OBRecipient> recpList, 
                                                  List<FENNOLIN.Entity.Msg.TrackRec> trackList,
                                                  bool useDefaultCP, string ipAddress)
        {
            IDocRetrieval docRetrBLL = ProviderBL.CreateDocRetrProvider(_ConnStr);

            #region 1. Default cover-page handling

            if (useDefaultCP)
            {
                // The setting must hold a numeric document ID. A non-numeric value makes
                // Convert.ToInt64 throw FormatException, which this method does not catch.
                string val = Retrieval.GetConfigValue(userID, "USER.DEFAULT.COVER.PAGE", _ConnStr);
                if (!string.IsNullOrEmpty(val))
                {
                    // The cover page is placed at index 0 with Sequence 1. The Sequence values of
                    // entries already in the list are left unchanged.
                    FENNOLIN.Entity.Doc.Document dCoverPage = docRetrBLL.GetDocByID(Convert.ToInt64(val));
                    // Insert on top of list...
                    if (dCoverPage != null)
                    documentList.Insert(0, new FENNOLIN.Entity.Msg.OBDocument()
                    {
                        DocType = FENNOLIN.Entity.Msg.DocTypes.StandardDoc,
                        DocumentID = dCoverPage.DocumentID,
                        FileName = dCoverPage.DocName,
                        IsMerge = true,
                        Sequence = 1
                    });
                }
            }

            #endregion

            #region 2. Document Retrieve and Append...

            // Only properties of the existing elements change, so changing them inside the foreach
            // is allowed.
            foreach (var obDoc in documentList)
            {
                // A non-attachment entry that has a file name but no document ID is resolved
                // against stored documents by that name. An entry whose name is not found is left
                // unchanged.
                if (obDoc.DocType != FENNOLIN.Entity.Msg.DocTypes.Attachment &&
                    obDoc.DocumentID == 0 &&
                    !string.IsNullOrWhiteSpace(obDoc.FileName))
                {
                    var doc = docRetrBLL.GetDocByName(obDoc.FileName);
                    if (doc != null)
                    {
                        obDoc.DocumentID = doc.DocumentID;
                        // DocTypeID is turned into a string and parsed, so the numeric ID maps to
                        // the enum member with that underlying value.
                        obDoc.DocType = (FENNOLIN.Entity.Msg.DocTypes)Enum.Parse(typeof(FENNOLIN.Entity.Msg.DocTypes), doc.DocTypeID.ToString());
                        obDoc.FileName = doc.DocName;
                        // IsMerge is nullable on the stored document; a null value throws
                        // InvalidOperationException here.
                        obDoc.IsMerge = doc.IsMerge.Value;
                    }
                }
                else if (obDoc.DocType == FENNOLIN.Entity.Msg.DocTypes.Attachment &&
                         obDoc.FileBytes == null)
                {
                    // An attachment without bytes is read first from FileName used as a path, then
                    // from AttachSourcePath. If neither file exists, FileBytes stays null and the
                    // entry is still sent.
                    if (System.IO.File.Exists(obDoc.FileName))
                        obDoc.FileBytes = System.IO.File.ReadAllBytes(obDoc.FileName);
                    else
                    {
                        //Retrieve attachment from External Source, if needed...
                        if (System.IO.File.Exists(obDoc.AttachSourcePath))
                            obDoc.FileBytes = System.IO.File.ReadAllBytes(obDoc.AttachSourcePath);
                    }
                }
            }
            #endregion

            #region 3. Message Sender Init...

            // Get Sender Company Name...
            string sCompName = Retrieval.GetConfigValue(userID, "COMPANY.NAME", _ConnStr);
            //update the company-name...
            obMsg.SenderCompName = sCompName;
            //create Message Processing Object...
            var bpObj = ProviderBP.CreateUserManager(userID, ipAddress);

            #endregion

            // The caller's lists are passed on after steps 1 and 2 have changed them, with an
            // empty tag.
            return bpObj.SendGatewayMessage(obMsg, documentList, recpList, trackList, "");
        }

        /// <summary>
        /// Entries in the arrays correspond by index. Tracking rows follow trackLabelList,
        /// recipients follow recpNameList, and documents follow docNameList. Other arrays are read
        /// through ArrVal where a missing entry is tolerated, and indexed directly elsewhere.
        /// </summary>
        public FENNOLIN.Entity.Msg.OBMsgCreated SendMsg(long userID, FENNOLIN.Entity.Msg.OBMessage obMsg, 
                                                        string[] trackLabelList,
                                                        string[] trackValueList, 
                                                        string[] recpNameList, 
                                                        string[] recpCompNameList,
                                                        string[] recpAddressList,
                                                        bool[] recpRawFaxList,
                                                        bool[] recpEmailList,
                                                        string[] recpNotifyAddrList, 
                                                        bool[] recpIsRRFOnList,
                                                        bool[] recpIsRRSOnList, 
                                                        string[] docNameList, 
                                                        string[] docPathList, 
                                                        object[] docByteList, 
                                                        bool[] docIsMergeList, 
                                                        bool useDefaultCP, string ipAddress,
                                                        string tag = "")
        {
            // Formalize all input objects...
            var obDocList = new List<FENNOLIN.Entity.Msg.OBDocument>();
            // Recipient names with blank addresses never reach this list.
            var recpList = new List<FENNOLIN.Entity.Msg.OBRecipient>();
            var trackList = new List<FENNOLIN.Entity.Msg.TrackRec>();

            #region 1. Formalize "trackList"
            // trackValueList is indexed directly, so it must be at least as long as trackLabelList
            // or IndexOutOfRangeException is thrown.
            if (trackLabelList != null)
                for (int i = 0; i < trackLabelList.Length; i++)
                {
                    trackList.Add(new FENNOLIN.Entity.Msg.TrackRec()
                    {
                        DisplayLabel = trackLabelList[i],
                        TrackValue = trackValueList[i],
                        UserID = userID
                    });
                }
            #endregion

            #region 2. Formalize "recpList"
            if (recpNameList != null)
                for (int i = 0; i < recpNameList.Length; i++)
                {
                    // Formalize "recpNotifyList"...
                    var recpNotifyList = new List<FENNOLIN.Entity.Msg.OBNotify>();
                    // A blank notify address gives an empty NotifyList. Otherwise one entry is
                    // added with AddressTypeID 1, holding the display and canonical forms parsed
                    // from the trimmed address.
                    var notifyEmail = ArrVal(recpNotifyAddrList, i);
                    if (!string.IsNullOrWhiteSpace(notifyEmail))
                    {
                        var eparser = new FENNOLIN.BL.UT.Parser.EmailParser(notifyEmail.Trim());
                        recpNotifyList.Add(new FENNOLIN.Entity.Msg.OBNotify()
                        {
                            AddressTypeID = 1,
                            DisplayAddress = eparser.DisplayAddr,
                            CanonicalAddress = eparser.CanonicalAddr
                        });
                    }

                    // The email flag takes priority over the raw-fax flag, and Telco is the
                    // default. With both flags true the type is Email; with both false or missing
                    // it is Telco.
                    int addrType = ArrVal(recpEmailList, i) ? (int)FENNOLIN.Entity.Msg.ORIType.Email :
                                     (ArrVal(recpRawFaxList, i) ? (int)FENNOLIN.Entity.Msg.ORIType.RawFax :
                                        (int)FENNOLIN.Entity.Msg.ORIType.Telco);
                    // Add the recipient
                    string address = (ArrVal(recpAddressList, i) ?? string.Empty).Trim();
                    // A blank address drops the whole recipient, including the notify entry built
                    // above.
                    if (!string.IsNullOrWhiteSpace(address))
                    {
                        string dAddr = address;
                        string cAddr = address;
                        // Raw-fax addresses skip parsing and keep the trimmed input as both
                        // display and canonical address.
                        if (addrType == (int)FENNOLIN.Entity.Msg.ORIType.Email || addrType == (int)FENNOLIN.Entity.Msg.ORIType.Telco)
                        {
                            // The cast to AddrParser gives both branches of the conditional one
                            // common type.
                            var parser = (addrType == (int)FENNOLIN.Entity.Msg.ORIType.Email ? 
                                            (FENNOLIN.BL.UT.Parser.AddrParser)(new FENNOLIN.BL.UT.Parser.EmailParser(address)) : 
                                            new FENNOLIN.BL.UT.Parser.TelcoParser(address));
                            dAddr = parser.DisplayAddr;
                            cAddr = parser.CanonicalAddr;
                        }

                        recpList.Add(new FENNOLIN.Entity.Msg.OBRecipient()
                        {
                            Name = (recpNameList[i] ?? string.Empty).Trim(),
                            CompanyName = ArrVal(recpCompNameList, i) ?? string.Empty,
                            AddressType = addrType,
                            DisplayAddr = dAddr,
                            CanonicalAddr = cAddr,
                            IsRRSOn = ArrVal(recpIsRRSOnList, i),
                            IsRRFOn = ArrVal(recpIsRRFOnList, i),
                            NotifyList = recpNotifyList
                        });
                    }
                }
            #endregion

            #region 3. Default cover-page handling

            // Runs before documents are added, so the cover page is first in obDocList and its
            // Sequence of 1 matches its position.
            if (useDefaultCP)
            {
                string val = Retrieval.GetConfigValue(userID, "USER.DEFAULT.COVER.PAGE", _ConnStr);
                if (!string.IsNullOrEmpty(val))
                {
                    FENNOLIN.Entity.Doc.Document dCoverPage = ProviderBL.CreateDocRetrProvider(_ConnStr).GetDocByID(Convert.ToInt64(val));
                    if (dCoverPage != null)
                    {
                        obDocList.Add(new FENNOLIN.Entity.Msg.OBDocument()
                        {
                            DocType = FENNOLIN.Entity.Msg.DocTypes.StandardDoc,
                            DocumentID = dCoverPage.DocumentID,
                            FileName = dCoverPage.DocName,
                            IsMerge = true,
                            Sequence = 1
                        });
                    }
                }
            }
            #endregion

            #region 4. Formalize "documentList"
            IDocRetrieval docRetrBLL = ProviderBL.CreateDocRetrProvider(_ConnStr);
            if (docNameList != null)
                for (int i = 0; i < docNameList.Length; i++)
                {
                    // docByteList is indexed directly, so it must be as long as docNameList. An
                    // entry with neither path nor bytes is looked up by name. Bytes take
                    // precedence over a path. A path is used only if its file exists; otherwise
                    // the entry is skipped. Sequence is obDocList.Count + 1, so with a cover page
                    // the first document gets 2, and skipped entries use no number.
                    if (string.IsNullOrWhiteSpace(ArrVal(docPathList, i)) && (docByteList[i] == null))
                    {
                        var doc = docRetrBLL.GetDocByName(docNameList[i].Trim());
                        if (doc != null)
                            obDocList.Add(new FENNOLIN.Entity.Msg.OBDocument()
                            {
                                DocType = (FENNOLIN.Entity.Msg.DocTypes)Enum.Parse(typeof(FENNOLIN.Entity.Msg.DocTypes), doc.DocTypeID.ToString()),
                                DocumentID = doc.DocumentID,
                                FileName = doc.DocName,
                                IsMerge = doc.IsMerge.Value,
                                Sequence = obDocList.Count + 1
                            });
                    }
                    else if (docByteList[i] != null)
                        obDocList.Add(new FENNOLIN.Entity.Msg.OBDocument() { 
                                        DocType = FENNOLIN.Entity.Msg.DocTypes.Attachment,
                                        FileName = docNameList[i],
                                        IsMerge = docIsMergeList[i],
                                        Sequence = obDocList.Count + 1,
                                        FileBytes = docByteList[i] as byte[] });
                    else if (System.IO.File.Exists(docPathList[i].Trim()))
                        obDocList.Add(new FENNOLIN.Entity.Msg.OBDocument() { 
                                        DocType = FENNOLIN.Entity.Msg.DocTypes.Attachment,
                                        FileName = System.IO.Path.GetFileName(docPathList[i].Trim()),
                                        FileBytes = System.IO.File.ReadAllBytes(docPathList[i].Trim()),
                                        IsMerge = docIsMergeList[i],
                                        Sequence = obDocList.Count + 1 });
                }
            #endregion

            // The user manager is created here with the caller's IP address, and the caller's tag
            // is passed through.
            var bpObj = ProviderBP.CreateUserManager(userID, ipAddress);
            return bpObj.SendGatewayMessage(obMsg, obDocList, recpList, trackList, tag);
        }

        /// <summary>
        /// Returns null for a null array or an index past its end, so a shorter optional array
        /// behaves like trailing empty values.
        /// </summary>
        private static string ArrVal(string[] arr, int i)
        {
            if (arr == null || i >= arr.Length) return null;
            return arr[i];
        }

        /// <summary>
        /// Returns false for a null array or an index past its end, so a missing flag means off.
        /// </summary>
        private static bool ArrVal(bool[] arr, int i)
        {
            if (arr == null || i >= arr.Length) return false;
            return arr[i];
        }

        #endregion
    }
}
