/*
 * Turns stored codes (integer IDs, token strings and English action titles) into display text from
 * the resource classes under WelsaRix.Web.Localization, and supplies XML option lists as strings.
 * The list methods copy an IDictionary of code-to-label pairs into a new ListDictionary. Each
 * label whose code has a case is replaced with resource text, and other labels keep their trimmed
 * source text. The single-value methods map one code the same way, but their fallbacks differ per
 * method: empty text, the number as text, the input unchanged, or a fixed resource. The XML
 * methods read a resource string first and call GetXmlString to load a file under ~/Common/Xml
 * only when that string is null or whitespace; that load needs a live HttpContext. Every member is
 * static and there are no fields, so no state carries over between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Xml;

namespace FENNOLIN.SL.Extension
{
    using Web = WelsaRix.Web;

    /// <summary>
    /// Holds only static helpers, and its internal access keeps callers in this assembly. Several
    /// code tables appear twice, once in a list method and once in a single-value method:
    /// visibility, connection type, address type, document type, destination type, route server
    /// versus server type, action group and action title. The copies are separate switch
    /// statements, so editing one does not change the other. They already differ for
    /// connection-type code 0 and address-type code 11.
    /// </summary>
    internal class Localize
    {
        #region User section

        /// <summary>
        /// Builds a new dictionary from dataSource and does not modify the source. Keys come back
        /// as trimmed strings even when the source keys are ints, so a caller binding on the key
        /// sees text such as "2". Codes 1 to 4 get the visibility resources, and any other code
        /// keeps its own trimmed label: {5: "Hidden"} stays "Hidden". A null dataSource throws at
        /// the foreach, and an empty one returns an empty dictionary.
        /// </summary>
        public static IDictionary VisibilityList(IDictionary dataSource)
        {
            // ListDictionary.Add rejects a key that is already present. Two source keys that
            // differ only by surrounding spaces, such as "1" and " 1", trim to the same text, so
            // the second Add throws ArgumentException and the call returns nothing.
            IDictionary returnData = new ListDictionary();

            // Enumerating an IDictionary yields DictionaryEntry items in whatever order the source
            // provides. A Hashtable source, for example, gives no fixed order, and the result is
            // filled in that same order.
            foreach (DictionaryEntry item in dataSource)
            {
                // The key is converted to text and trimmed, so an int key 3 and a padded string
                // key " 3 " both reach the switch as "3".
                var visibilityID = item.Key.ToString().Trim();
                // The source label is the fallback display text. A null Value throws
                // NullReferenceException at ToString before any lookup takes place.
                var visibilityAlias = item.Value.ToString().Trim();

                // Convert.ToInt32 parses the trimmed text with the current culture, so "03" parses
                // to 3 and selects VisibilityGlobal. A non-numeric key such as "abc" throws
                // FormatException, and a value beyond Int32 range throws OverflowException. Either
                // exception ends the whole call with no partial result.
                switch (Convert.ToInt32(visibilityID))
                {
                    case 1:
                        visibilityAlias = Web.Localization.Global.Common.VisibilityPrivate;
                        break;
                    case 2:
                        visibilityAlias = Web.Localization.Global.Common.VisibilityPublic;
                        break;
                    case 3:
                        visibilityAlias = Web.Localization.Global.Common.VisibilityGlobal;
                        break;
                    case 4:
                        visibilityAlias = Web.Localization.Global.Common.VisibilityDisabled;
                        break;
                }

                // The entry is stored under the trimmed key text, not the parsed int. A key of
                // "03" stays "03" in the result even though it matched case 3.
                returnData.Add(visibilityID, visibilityAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Uses the same copy-and-replace walk as VisibilityList, for connection-type codes 1 to 7.
        /// Code 0 has no case here, so a source row {0: "Internal"} keeps its own label.
        /// ExtConnType(0), by contrast, returns the ConnTypeInternal resource, so the list and the
        /// single value can show different text for code 0.
        /// </summary>
        public static IDictionary ExtConnTypeList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                // The trimmed key is both the switch input after parsing and the key of the
                // returned entry.
                var ExtConnTypeID = item.Key.ToString().Trim();
                var ExtConnTypeAlias = item.Value.ToString().Trim();

                // Codes outside 1 to 7, for example 8 or -1, fall through a switch that has no
                // default and keep the trimmed source label.
                switch (Convert.ToInt32(ExtConnTypeID))
                {
                    case 1:
                        ExtConnTypeAlias = Web.Localization.Global.Common.ConnTypeOleDb;
                        break;
                    case 2:
                        ExtConnTypeAlias = Web.Localization.Global.Common.ConnTypeOdbc;
                        break;
                    case 3:
                        ExtConnTypeAlias = Web.Localization.Global.Common.ConnTypeExch2003;
                        break;
                    case 4:
                        ExtConnTypeAlias = Web.Localization.Global.Common.ConnTypeExch2007;
                        break;
                    case 5:
                        ExtConnTypeAlias = Web.Localization.Global.Common.ConnTypeExch2007SP1;
                        break;
                    case 6:
                        ExtConnTypeAlias = Web.Localization.Global.Common.ConnTypeExch2010;
                        break;
                    case 7:
                        ExtConnTypeAlias = Web.Localization.Global.Common.ConnTypeExch2010SP1;
                        break;
                }

                // Duplicate trimmed keys make this Add throw ArgumentException, as in the other
                // list builders.
                returnData.Add(ExtConnTypeID, ExtConnTypeAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Priority codes are sparse (10, 50, 60 and 70) and are matched by exact value, not by
        /// range. A code of 55 or 100 therefore keeps its source label, and only these four values
        /// get resource text.
        /// </summary>
        public static IDictionary PriorityList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var priorityID = item.Key.ToString().Trim();
                var priorityAlias = item.Value.ToString().Trim();

                // Trace: the source entry {" 60 ": "normal"} trims to "60", parses to 60 and
                // becomes PriorityNormal, stored under "60". The entry {"20": "Below"} has no case
                // and stays "Below".
                switch (Convert.ToInt32(priorityID))
                {
                    case 10:
                        priorityAlias = Web.Localization.Global.Common.PriorityLowest;
                        break;
                    case 50:
                        priorityAlias = Web.Localization.Global.Common.PriorityLow;
                        break;
                    case 60:
                        priorityAlias = Web.Localization.Global.Common.PriorityNormal;
                        break;
                    case 70:
                        priorityAlias = Web.Localization.Global.Common.PriorityHigh;
                        break;
                }

                // Stores the trimmed text key, so a caller that looks entries up by int priority
                // has to use its string form.
                returnData.Add(priorityID, priorityAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Translates only codes 11 and 12, to the shared User and Group resources, and every other
        /// code passes through with its trimmed source label. DestinationType holds the same 11/12
        /// pair, but for an unknown code it returns the number as text, not a label.
        /// </summary>
        public static IDictionary DestinationTypeList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var destinationTypeID = item.Key.ToString().Trim();
                var destinationTypeAlias = item.Value.ToString().Trim();

                // Convert.ToInt32 runs on every key, so a single non-numeric key in the source
                // throws FormatException even though only two codes are recognised.
                switch (Convert.ToInt32(destinationTypeID))
                {
                    case 11:
                        destinationTypeAlias = Web.Localization.Global.Common.User;
                        break;
                    case 12:
                        destinationTypeAlias = Web.Localization.Global.Common.Group;
                        break;
                }

                // The result has exactly as many entries as the source, because every entry is
                // added whether or not its code matched.
                returnData.Add(destinationTypeID, destinationTypeAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Matches route token strings rather than numbers, comparing the upper-cased invariant
        /// form of the trimmed key. Both "$$user.userid$$" and "$$USER.USERID$$" therefore map to
        /// the User resource, while the returned key keeps the caller's original casing, trimmed.
        /// No number is parsed, so an unknown token never throws here; it keeps its label.
        /// </summary>
        public static IDictionary RouteTypeList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var tokenID = item.Key.ToString().Trim();
                // The label is read even for tokens that will be replaced; a null Value still
                // throws at ToString.
                var tokenAlias = item.Value.ToString().Trim();

                switch (tokenID.ToUpperInvariant())
                {
                    case "$$MESSAGE.XSACT.BARCODE$$":
                        tokenAlias = Web.Localization.Global.Common.TokenBarcode;
                        break;
                    case "$$USER.DOMAIN_ID$$":
                        tokenAlias = Web.Localization.Global.Common.Domain;
                        break;
                    case "$$MESSAGE.EXCH_UM_RECIPIENT$$":
                        tokenAlias = Web.Localization.Global.Common.TokenExchUMRecp;
                        break;
                    case "$$MESSAGE.XSACT.XMIT.PORT_NO$$":
                        tokenAlias = Web.Localization.Global.Common.TokenPort;
                        break;
                    // The three page-count cases have a comparison operator after a single space.
                    // Trim only strips the ends, so "$$MESSAGE.XSACT_PAGE_COUNT$$  >" with two
                    // inner spaces, or "$$MESSAGE.XSACT_PAGE_COUNT$$>" with none, matches nothing
                    // and keeps its source label.
                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ =":
                        tokenAlias = Web.Localization.Global.Common.TokenPgCountEqual;
                        break;
                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ >":
                        tokenAlias = Web.Localization.Global.Common.TokenPgCountGreater;
                        break;
                    case "$$MESSAGE.XSACT_PAGE_COUNT$$ <":
                        tokenAlias = Web.Localization.Global.Common.TokenPgCountLesser;
                        break;
                    case "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$":
                        tokenAlias = Web.Localization.Global.Common.TokenRouteDigit;
                        break;
                    case "$$MESSAGE.XSACT.XMIT.CALLER_ID$$":
                        tokenAlias = Web.Localization.Global.Common.TokenCallerID;
                        break;
                    case "$$MESSAGE.XSACT.XMIT.REMOTE_CSID$$":
                        tokenAlias = Web.Localization.Global.Common.TokenCSID;
                        break;
                    case "$$MESSAGE.XSACT.XMIT.SERVER_NAME$$":
                        tokenAlias = Web.Localization.Global.Common.TokenServerName;
                        break;
                    // This token reuses the Common.User resource that DestinationTypeList,
                    // TokenGrpList and ActionGrpList also read, so a change to that resource text
                    // shows in all of those lists.
                    case "$$USER.USERID$$":
                        tokenAlias = Web.Localization.Global.Common.User;
                        break;
                    case "$$MESSAGE.XSACT.OCR_CONTENT$$":
                        tokenAlias = Web.Localization.Global.Common.TokenOCRContent;
                        break;
                }

                // The stored key is the trimmed original token, not the upper-cased copy used for
                // matching.
                returnData.Add(tokenID, tokenAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Maps codes 1 and 2 to the FaxAgent and FaxServer resources and leaves every other code
        /// with its source label. ServerType maps the same pair for a single value, but for unknown
        /// codes it falls back to the number.
        /// </summary>
        public static IDictionary RouteServerList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var routeServerID = item.Key.ToString().Trim();
                var routeServerAlias = item.Value.ToString().Trim();

                // A key such as "1.0" or "one" throws here; only text that Convert.ToInt32 accepts
                // as an integer gets through.
                switch (Convert.ToInt32(routeServerID))
                {
                    case 1:
                        routeServerAlias = Web.Localization.Global.Common.FaxAgent;
                        break;
                    case 2:
                        routeServerAlias = Web.Localization.Global.Common.FaxServer;
                        break;
                }

                returnData.Add(routeServerID, routeServerAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Translates address-type codes 1 to 7 and 9 to 12; code 8 has no case and keeps its
        /// source label. Code 11 maps to AddrTypeInternalUser here, but AddressType has no case for
        /// 11 and returns empty text for it. A list and a single cell can therefore show different
        /// text for the same code.
        /// </summary>
        public static IDictionary AddrTypeList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var addrTypeID = item.Key.ToString().Trim();
                var addrTypeAlias = item.Value.ToString().Trim();

                // Example: source {"9": "raw"} becomes AddrTypeFaxRaw, {"11": "x"} becomes
                // AddrTypeInternalUser, and {"8": "Other"} keeps "Other" unchanged.
                switch (Convert.ToInt32(addrTypeID))
                {
                    case 1:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeEmail;
                        break;
                    case 2:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeFax;
                        break;
                    case 3:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeHttp;
                        break;
                    case 4:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeFtp;
                        break;
                    case 5:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeFile;
                        break;
                    case 6:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypePrinter;
                        break;
                    case 7:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeMobile;
                        break;
                    case 9:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeFaxRaw;
                        break;
                    case 10:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypePhone;
                        break;
                    case 11:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeInternalUser;
                        break;
                    case 12:
                        addrTypeAlias = Web.Localization.Global.Common.AddrTypeCSID;
                        break;
                }

                // Every source entry is copied, translated or not, so callers can rely on the
                // result having the same keys (trimmed) as the source.
                returnData.Add(addrTypeID, addrTypeAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Document-type codes are 1, 2, 4 and 7 only. Codes 3, 5 and 6 fall through and keep the
        /// source label. DocType uses the same four cases for a single code.
        /// </summary>
        public static IDictionary DocTypeList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var docTypeID = item.Key.ToString().Trim();
                var docTypeAlias = item.Value.ToString().Trim();

                // Example: {"4": "Image"} becomes DocImg under "4", and {"3": "Scan"} stays
                // "Scan".
                switch (Convert.ToInt32(docTypeID))
                {
                    case 1:
                        docTypeAlias = Web.Localization.Global.Common.DocStd;
                        break;
                    case 2:
                        docTypeAlias = Web.Localization.Global.Common.DocCP;
                        break;
                    case 4:
                        docTypeAlias = Web.Localization.Global.Common.DocImg;
                        break;
                    case 7:
                        docTypeAlias = Web.Localization.Global.Common.DocOT;
                        break;
                }

                returnData.Add(docTypeID, docTypeAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Maps token-group names such as CONFIG or XSACT_INTR to their resources, comparing in
        /// upper case. MESSAGE and USER reuse the general Message and User resources rather than
        /// TokenGrp ones. XSACT and XSACT_INTR are separate exact matches, so neither acts as a
        /// prefix test for the other.
        /// </summary>
        public static IDictionary TokenGrpList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var tokenGrpID = item.Key.ToString().Trim();
                var tokenGrpAlias = item.Value.ToString().Trim();

                // Matching is exact after upper-casing. "Xsact" hits XSACT, but "XSACT INTR" with
                // a space in place of the underscore matches nothing and keeps its label.
                switch (tokenGrpID.ToUpperInvariant())
                {
                    case "CONFIG":
                        tokenGrpAlias = Web.Localization.Global.Common.TokenGrpCfg;
                        break;
                    case "MESSAGE":
                        tokenGrpAlias = Web.Localization.Global.Common.Message;
                        break;
                    case "OWNER":
                        tokenGrpAlias = Web.Localization.Global.Common.TokenGrpOwner;
                        break;
                    case "USER":
                        tokenGrpAlias = Web.Localization.Global.Common.User;
                        break;
                    case "UTIL":
                        tokenGrpAlias = Web.Localization.Global.Common.TokenGrpUtil;
                        break;
                    case "XSACT":
                        tokenGrpAlias = Web.Localization.Global.Common.TokenGrpXsact;
                        break;
                    case "XSACT_INTR":
                        tokenGrpAlias = Web.Localization.Global.Common.TokenGrpXsactIntr;
                        break;
                }

                returnData.Add(tokenGrpID, tokenGrpAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Maps the interval names DAY, WEEK and MONTH, in any letter case, to the Daily, Weekly
        /// and Monthly resources. Other names, such as "YEAR" or "DAILY", keep their trimmed source
        /// label.
        /// </summary>
        public static IDictionary SyncIntervalList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var syncIntervalID = item.Key.ToString().Trim();
                var syncIntervalAlias = item.Value.ToString().Trim();

                // The key must be the bare interval word; "1 DAY" or "DAYS" do not match because
                // the switch compares whole strings.
                switch (syncIntervalID.ToUpperInvariant())
                {
                    case "DAY":
                        syncIntervalAlias = Web.Localization.Global.Common.Daily;
                        break;
                    case "MONTH":
                        syncIntervalAlias = Web.Localization.Global.Common.Monthly;
                        break;
                    case "WEEK":
                        syncIntervalAlias = Web.Localization.Global.Common.Weekly;
                        break;
                }

                returnData.Add(syncIntervalID, syncIntervalAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Maps the provider identifiers AD.LDAP, LN.LDAP and OPEN.LDAP to the DirProv resources,
        /// comparing case-insensitively through ToUpperInvariant. The dots are part of the match,
        /// so "AD LDAP" or "AD.LDAP." passes through unchanged.
        /// </summary>
        public static IDictionary SyncProviderList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var syncProviderID = item.Key.ToString().Trim();
                var syncProviderAlias = item.Value.ToString().Trim();

                switch (syncProviderID.ToUpperInvariant())
                {
                    case "AD.LDAP":
                        syncProviderAlias = Web.Localization.Global.Common.DirProvAD;
                        break;
                    case "LN.LDAP":
                        syncProviderAlias = Web.Localization.Global.Common.DirProvLotus;
                        break;
                    case "OPEN.LDAP":
                        syncProviderAlias = Web.Localization.Global.Common.DirProvLinux;
                        break;
                }

                // Keeps the provider identifier as typed in the source (trimmed) as the key, so
                // "ad.ldap" stays lower case in the result.
                returnData.Add(syncProviderID, syncProviderAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Maps action-group names to resources with the same sixteen cases that ActionGrp uses;
        /// the two switches are separate copies. This method trims the key before upper-casing it,
        /// unlike ActionGrp, so " domain " matches here but is returned unchanged by ActionGrp.
        /// </summary>
        public static IDictionary ActionGrpList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var actionGrpID = item.Key.ToString().Trim();
                var actionGrpAlias = item.Value.ToString().Trim();

                // Group names are single words with no separators, so the upper-cased key has to
                // equal a label exactly. "ADDRESS BOOK" with a space does not hit ADDRESSBOOK, and
                // "ERROR LOG" does not hit ERRORLOG.
                switch (actionGrpID.ToUpperInvariant())
                {
                    case "ACTIONLOG":
                        actionGrpAlias = Web.Localization.Global.Common.ActionLog;
                        break;
                    case "ADDRESSBOOK":
                        actionGrpAlias = Web.Localization.Global.Common.AddressBook;
                        break;
                    case "AGENT":
                        actionGrpAlias = Web.Localization.Global.Common.Agent;
                        break;
                    case "CONTACT":
                        actionGrpAlias = Web.Localization.Global.Common.Contact;
                        break;
                    case "DELEGATION":
                        actionGrpAlias = Web.Localization.Global.Common.Delegation;
                        break;
                    case "DOCFOLDER":
                        actionGrpAlias = Web.Localization.Global.Common.DocFolder;
                        break;
                    case "DOCUMENT":
                        actionGrpAlias = Web.Localization.Global.Common.Document;
                        break;
                    case "DOMAIN":
                        actionGrpAlias = Web.Localization.Global.Common.Domain;
                        break;
                    case "ERRORLOG":
                        actionGrpAlias = Web.Localization.Global.Common.ErrorLog;
                        break;
                    case "MESSAGE":
                        actionGrpAlias = Web.Localization.Global.Common.Message;
                        break;
                    case "PERFOLDER":
                        actionGrpAlias = Web.Localization.Global.Common.PerFolder;
                        break;
                    case "SYSTEM":
                        actionGrpAlias = Web.Localization.Global.Common.System;
                        break;
                    case "TRACK":
                        actionGrpAlias = Web.Localization.Global.Common.Track;
                        break;
                    case "TRANSACT":
                        actionGrpAlias = Web.Localization.Global.Common.Transact;
                        break;
                    case "TRANSMIT":
                        actionGrpAlias = Web.Localization.Global.Common.Transmit;
                        break;
                    case "USER":
                        actionGrpAlias = Web.Localization.Global.Common.User;
                        break;
                }

                // Stores the original-case trimmed key; the resource text goes in the value slot.
                returnData.Add(actionGrpID, actionGrpAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Maps English action-title strings to ActionTitle resources. The key is trimmed and
        /// upper-cased, so "Create User" and "create user " both hit CREATE USER, but inner
        /// wording, spacing and punctuation must match exactly. Titles without a case, including
        /// any wording variant, keep their source label. ActionTitles holds the same table for one
        /// value, and the two need editing together to stay consistent.
        /// </summary>
        public static IDictionary ActionTitlesList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var actionTitleID = item.Key.ToString().Trim();
                var actionTitlesAlias = item.Value.ToString().Trim();

                // The case labels are all upper case because the key is upper-cased with
                // ToUpperInvariant before the switch. A label written in mixed case here would
                // never match.
                switch (actionTitleID.ToUpperInvariant())
                {
                    case "APPROVAL":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Approval;
                        break;
                    case "ASSIGN":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Assign;
                        break;
                    // ASSIGN, ASSIGN DELEGATEE and ASSIGN MESSAGE are distinct whole-string cases.
                    // A string switch compares full text, so a longer title never falls into a
                    // shorter case.
                    case "ASSIGN DELEGATEE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.AssignDelg;
                        break;
                    case "ASSIGN MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.AssignMsg;
                        break;
                    case "AUTO PURGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.AutoPurge;
                        break;
                    // AUTO PURGE - FULL and AUTO PURGE - TRIM contain a hyphen with a space on
                    // each side. "Auto purge-full" without the spaces does not match either case.
                    case "AUTO PURGE - FULL":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.AutoPurgeFull;
                        break;
                    case "AUTO PURGE - TRIM":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.AutoPurgeTrim;
                        break;
                    case "AUTO RETRY TRANSMISSION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.AutoRetryXmit;
                        break;
                    case "CANCEL":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Cancel;
                        break;
                    case "CANCEL MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CancelMsg;
                        break;
                    case "CHANGE PASSWORD":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ChangePwd;
                        break;
                    case "CONTINUE TO RETRY TRANSMISSION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ContRetryXmit;
                        break;
                    case "CREATE ADDRESS BOOK":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrAddrBook;
                        break;
                    case "CREATE AGENT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrAgent;
                        break;
                    case "CREATE AGENT CHANNEL":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrChannel;
                        break;
                    case "CREATE AGENT CHANNEL GROUP":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrChannelGrp;
                        break;
                    case "CREATE AGENT CUSTOM CONFIGURATION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrAgentCustom;
                        break;
                    case "CREATE APPROVAL REQUEST LIST":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrAppReqList;
                        break;
                    case "CREATE AUTO PURGE PROFILE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrAutoPurgePro;
                        break;
                    case "CREATE BLACK LIST ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrBLEntry;
                        break;
                    case "CREATE BLACK LIST PUBLICATIONS":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrBLPub;
                        break;
                    case "CREATE CONTACT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrContact;
                        break;
                    case "CREATE CONTACT ADDRESS":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrAddress;
                        break;
                    case "CREATE DELEGATION PROFILE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrDelgPro;
                        break;
                    case "CREATE DELIVERY TEMPLATE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrTemplate;
                        break;
                    case "CREATE DICTIONARY ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrDictEntry;
                        break;
                    case "CREATE DOCUMENT FOLDER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrDocFolder;
                        break;
                    case "CREATE DOMAIN":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrDmn;
                        break;
                    case "CREATE DOMAIN CUSTOM DIALING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrDmnDR;
                        break;
                    case "CREATE EXTERNAL AUTHENTICATION PROFILE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrExtAuthPro;
                        break;
                    case "CREATE EXTERNAL DOMAIN MAPPING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrExtDmnMap;
                        break;
                    case "CREATE GROUP CONTACT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrGrpContact;
                        break;
                    case "CREATE INBOUND ROUTING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrIBRoute;
                        break;
                    case "CREATE MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrMsg;
                        break;
                    case "CREATE NETWORK PRINTER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrNetworkPrinter;
                        break;
                    case "CREATE OUTBOUND ALTERNATE NETWORK ROUTING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrOBAlternateRoute;
                        break;
                    case "CREATE OUTBOUND ROUTING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrOBRoute;
                        break;
                    case "CREATE PERSONAL FOLDER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrPerFolder;
                        break;
                    // The trailing period is part of this title, so "Create personal folder
                    // failed" without it falls through and keeps its source label.
                    case "CREATE PERSONAL FOLDER FAILED.":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrPerFolderFail;
                        break;
                    case "CREATE STORAGE PATH":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrStoragePath;
                        break;
                    case "CREATE TRACK RECORD":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrTrackRec;
                        break;
                    case "CREATE TRACKING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrTrack;
                        break;
                    case "CREATE TRACKING DICTIONARY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrTrackDict;
                        break;
                    case "CREATE TRACKING ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrTrackEntry;
                        break;
                    case "CREATE TRANSMISSION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrXmit;
                        break;
                    case "CREATE USER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrUsr;
                        break;
                    case "CREATE USER GROUP":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrUsrGrp;
                        break;
                    case "CREATE USER GROUP ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.CrUsrGrpEntry;
                        break;
                    case "DELETE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Del;
                        break;
                    case "DELETE CONTACT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.DelContact;
                        break;
                    case "DELETE DOCUMENT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.DelDoc;
                        break;
                    case "DELETE DOCUMENT FOLDER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.DelDocFolder;
                        break;
                    case "DELETE GROUP CONTACT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.DelGrpContact;
                        break;
                    case "DELETE MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.DelMsg;
                        break;
                    case "DELETE MESSAGE PERMANENTLY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.DelMsgPerm;
                        break;
                    case "DELETE USER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.DelUsr;
                        break;
                    case "FORWARD MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.FwdMsg;
                        break;
                    case "FORWARD TO FAX NUMBER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Fwd2Fax;
                        break;
                    // The parentheses are literal text in this label: "Forward to user(s)"
                    // matches, but "Forward to users" does not.
                    case "FORWARD TO USER(S)":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Fwd2User;
                        break;
                    case "LOGIN":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Login;
                        break;
                    case "LOGOUT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Logout;
                        break;
                    case "MANUAL RETRY TRANSMISSION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ManualRetryXmit;
                        break;
                    case "MARK AS READ":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MarkAsRead;
                        break;
                    case "MARK AS UNREAD":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MarkAsUnread;
                        break;
                    case "MOVE AGENT DIALING RULE SEQUENCE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MoveSeqAgentDR;
                        break;
                    case "MOVE DELIVERY TEMPLATE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MoveTemplate;
                        break;
                    case "MOVE DOMAIN":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MoveDmn;
                        break;
                    case "MOVE DOMAIN CUSTOM DIALING RULE SEQUENCE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MoveSeqDmnDR;
                        break;
                    case "MOVE MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MoveMsg;
                        break;
                    case "MOVE TO TRASH":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MoveToTrash;
                        break;
                    case "MOVE USER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.MoveUsr;
                        break;
                    case "OPEN MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.OpenMsg;
                        break;
                    case "PAUSE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Pause;
                        break;
                    case "PAUSE MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.PauseMsg;
                        break;
                    case "PRINT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Print;
                        break;
                    // The comma and the space after it are part of the match for both PRINT LOCAL
                    // titles.
                    case "PRINT LOCAL, PDF":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.PrintLocalPDF;
                        break;
                    case "PRINT LOCAL, TIF":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.PrintLocalTif;
                        break;
                    case "PRINT NETWORK":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.PrintNetwork;
                        break;
                    case "PURGE QUEUE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.PurgeQueue;
                        break;
                    case "PURGE SCHEDULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.PurgeSchedule;
                        break;
                    case "PURGE TRANSACTION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.PurgeXsact;
                        break;
                    case "READ":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Read;
                        break;
                    case "REMOVE ADDRESS BOOK":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveAddrBook;
                        break;
                    case "REMOVE AGENT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveAgent;
                        break;
                    case "REMOVE AGENT CHANNEL GROUP":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveChannelGrp;
                        break;
                    case "REMOVE AGENT CUSTOM CONFIGURATION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveAgentCustom;
                        break;
                    case "REMOVE BLACK LIST ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveBLEntry;
                        break;
                    case "REMOVE BLACK LIST EXEMPTION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveBLExemp;
                        break;
                    case "REMOVE BLACK LIST PUBLICATIONS":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveBLPubs;
                        break;
                    case "REMOVE BLACK LIST SUBSCRIPTION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveBLSubs;
                        break;
                    case "REMOVE CONTACT ADDRESS":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveAddress;
                        break;
                    case "REMOVE DELEGATEE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveDelg;
                        break;
                    case "REMOVE DELEGATION PROFILE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveDelgPro;
                        break;
                    case "REMOVE DELIVERY TEMPLATE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveTemplate;
                        break;
                    case "REMOVE DICTIONARY ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveDictEntry;
                        break;
                    case "REMOVE DOMAIN":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveDmn;
                        break;
                    case "REMOVE DOMAIN CUSTOM DIALING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveDmnDR;
                        break;
                    case "REMOVE EXTERNAL DOMAIN MAPPING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveExtDmnMap;
                        break;
                    case "REMOVE INBOUND ROUTING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveIBRoute;
                        break;
                    case "REMOVE MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveMsg;
                        break;
                    case "REMOVE NETWORK PRINTER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveNetworkPrinter;
                        break;
                    case "REMOVE OUTBOUND ALTERNATE NETWORK ROUTING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveOBAlternateRoute;
                        break;
                    case "REMOVE OUTBOUND ROUTING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveOBRoute;
                        break;
                    case "REMOVE PERSONAL FOLDER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemovePerFolder;
                        break;
                    case "REMOVE STORAGE PATH":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveStoragePath;
                        break;
                    case "REMOVE TRACKING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveTrack;
                        break;
                    case "REMOVE TRACKING DICTIONARY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveTrackDict;
                        break;
                    case "REMOVE TRACKING ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveTrackEntry;
                        break;
                    case "REMOVE USER GROUP":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveUsrGrp;
                        break;
                    case "REMOVE USER GROUP ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RemoveUsrGrpEntry;
                        break;
                    case "RENAME PERSONAL FOLDER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RenamePerFolder;
                        break;
                    // RE-SCHEDULE keeps its hyphen, so "RESCHEDULE QUEUE" is a different string
                    // and keeps its source label. The (FORCE) variant is a separate case that
                    // needs the space and both parentheses.
                    case "RE-SCHEDULE QUEUE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RescheduleQueue;
                        break;
                    case "RE-SCHEDULE QUEUE (FORCE)":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RescheduleQueueForce;
                        break;
                    case "RESEND":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Resend;
                        break;
                    case "RESET MESSAGE PRIORITY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ResetMsgPriority;
                        break;
                    case "RESET QUEUE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ResetQueue;
                        break;
                    case "RESET QUEUE (FORCE)":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ResetQueueForce;
                        break;
                    case "RESET SCHEDULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ResetSchedule;
                        break;
                    case "RESUME":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Resume;
                        break;
                    case "RESUME MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ResumeMsg;
                        break;
                    case "RESUME MESSAGE FROM HOLD":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ResumeMsgFrmHold;
                        break;
                    case "RETRY FAILED DELIVERIES":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RetryFailDelivery;
                        break;
                    case "ROUTE PARTIAL MESSAGE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.RoutePartialMsg;
                        break;
                    case "SAVE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Save;
                        break;
                    case "SAVE AS PDF":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.SavePDF;
                        break;
                    case "SAVE AS TIF":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.SaveTIF;
                        break;
                    case "SEND":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Send;
                        break;
                    // The SUBSCRIBE titles end in the singular PUBLICATION, while the CREATE,
                    // REMOVE and UPDATE BLACK LIST titles use PUBLICATIONS; each case matches only
                    // its own spelling.
                    case "SUBSCRIBE EXEMPTION TO BLACK LIST PUBLICATION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.SubExemptBLPub;
                        break;
                    case "SUBSCRIBE TO BLACK LIST PUBLICATION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.SubBLPub;
                        break;
                    case "SWAP AGENT DIALING RULE SEQUENCE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.SwapAgentDR;
                        break;
                    case "SWAP DOMAIN CUSTOM DIALING RULE SEQUENCE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.SwapDomainDR;
                        break;
                    case "SWAP OUTBOUND ALTERNATE NETWORK ROUTING SEQUENCE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.SwapOBAlternateRoute;
                        break;
                    case "SYNCHRONIZING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Sync;
                        break;
                    case "TRACKING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Track;
                        break;
                    case "TRANSMISSION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.Xmit;
                        break;
                    // The TROUBLESHOOT titles need the colon and a space after the prefix, and
                    // every ALL and SINGLE variant is its own case.
                    case "TROUBLESHOOT: CLEAR ALL":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearAll;
                        break;
                    case "TROUBLESHOOT: CLEAR ALL ACTION TRAIL":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearAllActionTrail;
                        break;
                    case "TROUBLESHOOT: CLEAR ALL ERROR LOG":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearAllErrorLog;
                        break;
                    case "TROUBLESHOOT: CLEAR ALL QUEUE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearAllQueue;
                        break;
                    case "TROUBLESHOOT: CLEAR ALL SCHEDULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearAllSchedule;
                        break;
                    case "TROUBLESHOOT: CLEAR SINGLE ACTION TRAIL":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearSingleActionTrail;
                        break;
                    case "TROUBLESHOOT: CLEAR SINGLE ERROR LOG":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearSingleErrorLog;
                        break;
                    case "TROUBLESHOOT: CLEAR SINGLE QUEUE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearSingleQueue;
                        break;
                    case "TROUBLESHOOT: CLEAR SINGLE SCHEDULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.ClearSingleSchedule;
                        break;
                    case "UPDATE ADDRESS BOOK":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpAddrBook;
                        break;
                    case "UPDATE AGENT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpAgent;
                        break;
                    case "UPDATE AGENT CHANNEL GROUP":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpChannelGrp;
                        break;
                    case "UPDATE AGENT CUSTOM CONFIGURATION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpAgentCustom;
                        break;
                    case "UPDATE AUTO PURGE PROFILE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpAutoPurgePro;
                        break;
                    // The period after INCL is part of the title text.
                    case "UPDATE AUTO PURGE PROFILE INCL. CHILD":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpAutoPurgeProInclChild;
                        break;
                    case "UPDATE BLACK LIST ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpBLEntry;
                        break;
                    case "UPDATE BLACK LIST EXEMPTION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpBLExemp;
                        break;
                    case "UPDATE BLACK LIST PUBLICATIONS":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpBLPub;
                        break;
                    case "UPDATE BLACK LIST SUBSCRIPTION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpBLSub;
                        break;
                    case "UPDATE CONTACT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpContact;
                        break;
                    case "UPDATE CONTACT ADDRESS":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpAddress;
                        break;
                    case "UPDATE DELEGATION PROFILE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpDelgPro;
                        break;
                    case "UPDATE DELIVERY TEMPLATE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpTemplate;
                        break;
                    case "UPDATE DICTIONARY ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpDictEntry;
                        break;
                    case "UPDATE DOCUMENT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpDoc;
                        break;
                    case "UPDATE DOCUMENT FOLDER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpDocFolder;
                        break;
                    case "UPDATE DOMAIN":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpDmn;
                        break;
                    // The ampersand is compared as plain text. No HTML decoding happens before the
                    // switch, so a source value holding "&amp;" in its place does not match.
                    case "UPDATE DOMAIN & SUB DOMAIN CONFIGURATION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpDmnCfg;
                        break;
                    case "UPDATE DOMAIN & USER CONFIGURATION":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpDmnUsrCfg;
                        break;
                    case "UPDATE DOMAIN CUSTOM DIALING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpDmnDR;
                        break;
                    case "UPDATE EXTERNAL AUTHENTICATION PROFILE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpExtAuthPro;
                        break;
                    case "UPDATE EXTERNAL DOMAIN MAPPING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpExtDmnMap;
                        break;
                    case "UPDATE GROUP CONTACT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpGrpContact;
                        break;
                    case "UPDATE INBOUND ROUTING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpIBRoute;
                        break;
                    case "UPDATE NETWORK PRINTER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpNetworkPrinter;
                        break;
                    case "UPDATE OUTBOUND ALTERNATE NETWORK ROUTING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpOBAlternateRoute;
                        break;
                    case "UPDATE OUTBOUND ROUTING RULE":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpOBRoute;
                        break;
                    case "UPDATE STORAGE PATH":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpStoragePath;
                        break;
                    case "UPDATE TRACK RECORD":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpTrackRec;
                        break;
                    case "UPDATE TRACKING":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpTrack;
                        break;
                    case "UPDATE TRACKING DICTIONARY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpTrackDict;
                        break;
                    case "UPDATE TRACKING ENTRY":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpTrackEntry;
                        break;
                    case "UPDATE USER":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpUsr;
                        break;
                    case "UPDATE USER GROUP":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UpUsrGrp;
                        break;
                    case "UPLOAD DOCUMENT":
                        actionTitlesAlias = Web.Localization.Global.ActionTitle.UploadDoc;
                        break;
                }

                // Stored under the trimmed original-case key; the upper-cased form is used only
                // for matching.
                returnData.Add(actionTitleID, actionTitlesAlias);
            }

            return returnData;
        }

        /// <summary>
        /// Maps role codes 1 to 4 to the RoleSysAdmin, RoleDmnAdmin, RoleSuperUsr and RoleStdUsr
        /// resources. Other codes, such as 0, keep their source label.
        /// </summary>
        public static IDictionary UserRoleList(IDictionary dataSource)
        {
            IDictionary returnData = new ListDictionary();

            foreach (DictionaryEntry item in dataSource)
            {
                var userRoleID = item.Key.ToString().Trim();
                var userRoleAlias = item.Value.ToString().Trim();

                // Example: {"4": "User"} becomes RoleStdUsr under key "4". A key of "4.0" throws
                // FormatException because Convert.ToInt32 does not accept a decimal point.
                switch (Convert.ToInt32(userRoleID))
                {
                    case 1:
                        userRoleAlias = Web.Localization.Global.Common.RoleSysAdmin;
                        break;
                    case 2:
                        userRoleAlias = Web.Localization.Global.Common.RoleDmnAdmin;
                        break;
                    case 3:
                        userRoleAlias = Web.Localization.Global.Common.RoleSuperUsr;
                        break;
                    case 4:
                        userRoleAlias = Web.Localization.Global.Common.RoleStdUsr;
                        break;
                }

                returnData.Add(userRoleID, userRoleAlias);
            }

            return returnData;
        }

        #endregion
        #region Single Value

        /// <summary>
        /// Maps one connection-type code to text, covering 0 (ConnTypeInternal) through 7. Any
        /// other code returns string.Empty, so callers get a blank cell rather than the number.
        /// This table has the 0 case that ExtConnTypeList lacks.
        /// </summary>
        public static string ExtConnType(int connTypeID)
        {
            // string.Empty stays the result for codes outside 0 to 7, for example -1 or 8.
            var returnStr = string.Empty;

            switch (connTypeID)
            {
                case 0:
                    returnStr = Web.Localization.Global.Common.ConnTypeInternal;
                    break;
                case 1:
                    returnStr = Web.Localization.Global.Common.ConnTypeOleDb;
                    break;
                case 2:
                    returnStr = Web.Localization.Global.Common.ConnTypeOdbc;
                    break;
                case 3:
                    returnStr = Web.Localization.Global.Common.ConnTypeExch2003;
                    break;
                case 4:
                    returnStr = Web.Localization.Global.Common.ConnTypeExch2007;
                    break;
                case 5:
                    returnStr = Web.Localization.Global.Common.ConnTypeExch2007SP1;
                    break;
                case 6:
                    returnStr = Web.Localization.Global.Common.ConnTypeExch2010;
                    break;
                case 7:
                    returnStr = Web.Localization.Global.Common.ConnTypeExch2010SP1;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Only code 1 counts as a plain contact. Every other value, including 0, 2 and negatives,
        /// is reported as ContactGroup, so an unexpected code shows as a group rather than blank.
        /// </summary>
        public static string ContactType(int contactTypeID)
        {
            var returnStr = string.Empty;

            // The test is equality with 1, not a range: ContactType(2) and ContactType(99) both
            // take the else branch.
            if (contactTypeID == 1)
            {
                returnStr = Web.Localization.Global.Common.Contact;
            }
            else
            {
                returnStr = Web.Localization.Global.Common.ContactGroup;
            }

            return returnStr;
        }

        /// <summary>
        /// Single-value form of the VisibilityList table: 1 to 4 map to the visibility resources
        /// and anything else returns string.Empty. For the same unknown code, the list version
        /// keeps the source label instead.
        /// </summary>
        public static string Visibility(int visibilityID)
        {
            var returnStr = string.Empty;

            switch (visibilityID)
            {
                case 1:
                    returnStr = Web.Localization.Global.Common.VisibilityPrivate;
                    break;
                case 2:
                    returnStr = Web.Localization.Global.Common.VisibilityPublic;
                    break;
                case 3:
                    returnStr = Web.Localization.Global.Common.VisibilityGlobal;
                    break;
                case 4:
                    returnStr = Web.Localization.Global.Common.VisibilityDisabled;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Covers codes 1 to 7, 9, 10 and 12. Codes 8 and 11 have no case and return string.Empty.
        /// Code 11 is mapped to AddrTypeInternalUser by AddrTypeList but not here.
        /// </summary>
        public static string AddressType(int addrTypeID)
        {
            var returnStr = string.Empty;

            // Example: AddressType(12) gives AddrTypeCSID, and AddressType(11) gives "".
            switch (addrTypeID)
            {
                case 1:
                    returnStr = Web.Localization.Global.Common.AddrTypeEmail;
                    break;
                case 2:
                    returnStr = Web.Localization.Global.Common.AddrTypeFax;
                    break;
                case 3:
                    returnStr = Web.Localization.Global.Common.AddrTypeHttp;
                    break;
                case 4:
                    returnStr = Web.Localization.Global.Common.AddrTypeFtp;
                    break;
                case 5:
                    returnStr = Web.Localization.Global.Common.AddrTypeFile;
                    break;
                case 6:
                    returnStr = Web.Localization.Global.Common.AddrTypePrinter;
                    break;
                case 7:
                    returnStr = Web.Localization.Global.Common.AddrTypeMobile;
                    break;
                case 9:
                    returnStr = Web.Localization.Global.Common.AddrTypeFaxRaw;
                    break;
                case 10:
                    returnStr = Web.Localization.Global.Common.AddrTypePhone;
                    break;
                case 12:
                    returnStr = Web.Localization.Global.Common.AddrTypeCSID;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Turns a bool into the Yes or No resource. ParseExternalAuth returns the same output for
        /// the same flag.
        /// </summary>
        public static string YesNo(bool yes)
        {
            var returnStr = string.Empty;

            // Both branches assign, so the empty starting value is never what the method returns.
            if (yes)
            {
                returnStr = Web.Localization.Global.Common.Yes;
            }
            else
            {
                returnStr = Web.Localization.Global.Common.No;
            }

            return returnStr;
        }

        /// <summary>
        /// Maps a text flag to Yes or No by comparing the lower-cased string. "YES" and "Yes" give
        /// Yes and "no" gives No. Null, empty, "y", "true" or " yes" with a leading space all give
        /// string.Empty, because no trimming is done.
        /// </summary>
        public static string MergeStatus(string status)
        {
            // Null and empty become string.Empty before the switch, so ToLower is never called on
            // null. ToLower uses the current culture here, unlike the ToUpperInvariant used by the
            // string lookups in this class.
            status = string.IsNullOrEmpty(status) ? string.Empty : status.ToLower();
            var returnStr = string.Empty;

            switch (status)
            {
                case "yes":
                    returnStr = Web.Localization.Global.Common.Yes;
                    break;
                case "no":
                    returnStr = Web.Localization.Global.Common.No;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Maps a message status code to its Message resource. Codes 0 to 24, 26 to 29 and 31 have
        /// cases. Codes 25 and 30, and anything outside that range, reach the default and get
        /// StatusNoDefined, not blank text or the number.
        /// </summary>
        public static string MessageStatus(int statusID)
        {
            var returnStr = string.Empty;

            // Example: 13 gives StatusOnHoldSchedule and 14 gives StatusOnHoldQueue, while 25
            // reaches the default and gives StatusNoDefined.
            switch (statusID)
            {
                case 0:
                    returnStr = Web.Localization.Global.Message.StatusCompleted;
                    break;
                case 1:
                    returnStr = Web.Localization.Global.Message.StatusFailed;
                    break;
                case 2:
                    returnStr = Web.Localization.Global.Message.StatusBlocked;
                    break;
                case 3:
                    returnStr = Web.Localization.Global.Message.StatusProcessing;
                    break;
                case 4:
                    returnStr = Web.Localization.Global.Message.StatusReAttempting;
                    break;
                case 5:
                    returnStr = Web.Localization.Global.Message.StatusInQueue;
                    break;
                case 6:
                    returnStr = Web.Localization.Global.Message.StatusInSchedule;
                    break;
                case 7:
                    returnStr = Web.Localization.Global.Message.StatusSending;
                    break;
                case 8:
                    returnStr = Web.Localization.Global.Message.StatusReceiving;
                    break;
                case 9:
                    returnStr = Web.Localization.Global.Message.StatusRendering;
                    break;
                case 10:
                    returnStr = Web.Localization.Global.Message.StatusAwaitingApproval;
                    break;
                case 11:
                    returnStr = Web.Localization.Global.Message.StatusApproved;
                    break;
                case 12:
                    returnStr = Web.Localization.Global.Message.StatusDisapproved;
                    break;
                case 13:
                    returnStr = Web.Localization.Global.Message.StatusOnHoldSchedule;
                    break;
                case 14:
                    returnStr = Web.Localization.Global.Message.StatusOnHoldQueue;
                    break;
                case 15:
                    returnStr = Web.Localization.Global.Message.StatusCancelled;
                    break;
                case 16:
                    returnStr = Web.Localization.Global.Message.StatusRenderingFailed;
                    break;
                case 17:
                    returnStr = Web.Localization.Global.Message.StatusUploading;
                    break;
                case 18:
                    returnStr = Web.Localization.Global.Message.StatusPartialFailed;
                    break;
                case 19:
                    returnStr = Web.Localization.Global.Message.StatusOnHoldMsg;
                    break;
                case 20:
                    returnStr = Web.Localization.Global.Message.StatusNoPermission;
                    break;
                case 21:
                    returnStr = Web.Localization.Global.Message.StatusForcedToStopByAgent;
                    break;
                case 22:
                    returnStr = Web.Localization.Global.Message.StatusInRenderQueue;
                    break;
                case 23:
                    returnStr = Web.Localization.Global.Message.StatusPause;
                    break;
                case 24:
                    returnStr = Web.Localization.Global.Message.StatusResume;
                    break;
                case 26:
                    returnStr = Web.Localization.Global.Message.StatusPurged;
                    break;
                case 27:
                    returnStr = Web.Localization.Global.Message.StatusDeleted;
                    break;
                case 28:
                    returnStr = Web.Localization.Global.Message.StatusUnauthorized;
                    break;
                case 29:
                    returnStr = Web.Localization.Global.Message.StatusExceedPageLimit;
                    break;
                case 31:
                    returnStr = Web.Localization.Global.Message.StatusPartialComplete;
                    break;
                // Unlike Visibility or DocType, this method gives unknown codes a fixed resource
                // instead of empty text or the number.
                default:
                    returnStr = Web.Localization.Global.Message.StatusNoDefined;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Builds on MessageStatus(int) and appends the caller's error text, in the form "status -
        /// error", for codes 1, 16 and 21 only. Example: (1, "Line busy") gives the StatusFailed
        /// text followed by " - Line busy". For (0, "Line busy") the result is the StatusCompleted
        /// text alone, and the error is dropped.
        /// </summary>
        public static string MessageStatus(int statusID, string errorMsg)
        {
            var status = Localize.MessageStatus(statusID);

            // For these three codes a null or empty errorMsg still adds the separator, because
            // String.Format writes null as empty. For example, (16, null) yields the
            // StatusRenderingFailed text plus " - ".
            if (statusID == 21 || statusID == 1 || statusID == 16)
            {
                status = String.Format("{0} - {1}", status, errorMsg);
            }

            return status;
        }

        /// <summary>
        /// Returns MsgOutbound only when the code equals the int value of
        /// FENNOLIN.BP.MsgType.Outbound. Every other number, including unknown ones, is shown as
        /// MsgInbound.
        /// </summary>
        public static string MessageType(int msgTypeID)
        {
            var returnStr = WelsaRix.Web.Localization.Global.Message.MsgInbound;

            // The enum is cast to int so the comparison is against its numeric value. A change to
            // that member's underlying value changes which code counts as outbound.
            if (msgTypeID == (int)FENNOLIN.BP.MsgType.Outbound)
            {
                returnStr = WelsaRix.Web.Localization.Global.Message.MsgOutbound;
            }
            else
            {
                returnStr = WelsaRix.Web.Localization.Global.Message.MsgInbound;
            }

            return returnStr;
        }

        /// <summary>
        /// Accepts the same codes 10, 11 and 12 that MessageStatus uses for approval and returns
        /// the same Message resources. Any other code, including a valid message status such as 0,
        /// returns string.Empty rather than StatusNoDefined.
        /// </summary>
        public static string ApprovalStatus(int statusID)
        {
            var returnStr = string.Empty;

            switch (statusID)
            {
                case 10:
                    returnStr = WelsaRix.Web.Localization.Global.Message.StatusAwaitingApproval;
                    break;
                case 11:
                    returnStr = WelsaRix.Web.Localization.Global.Message.StatusApproved;
                    break;
                case 12:
                    returnStr = WelsaRix.Web.Localization.Global.Message.StatusDisapproved;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Starts from the number as text, so codes other than 1 and 2 come back as digits:
        /// ServerType(3) returns "3". Codes 1 and 2 give FaxAgent and FaxServer, the same resources
        /// that RouteServerList uses.
        /// </summary>
        public static string ServerType(int serverType)
        {
            // int.ToString formats with the current culture, which decides how a negative code's
            // sign is written.
            var returnStr = serverType.ToString();

            switch (serverType)
            {
                case 1: returnStr = Web.Localization.Global.Common.FaxAgent;
                    break;
                case 2: returnStr = Web.Localization.Global.Common.FaxServer;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Code 11 gives User, 12 gives Group, and every other code returns its decimal text.
        /// DestinationType(13) is therefore "13", where DestinationTypeList would keep the source
        /// label.
        /// </summary>
        public static string DestinationType(int destTypeID)
        {
            var returnStr = destTypeID.ToString();

            switch (destTypeID)
            {
                case 11:
                    returnStr = Web.Localization.Global.Common.User;
                    break;
                case 12:
                    returnStr = Web.Localization.Global.Common.Group;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Codes 1, 2, 4 and 7 map to the Doc resources, and others return the number as text:
        /// DocType(3) returns "3".
        /// </summary>
        public static string DocType(int docTypeID)
        {
            var returnStr = docTypeID.ToString();

            switch (docTypeID)
            {
                case 1:
                    returnStr = Web.Localization.Global.Common.DocStd;
                    break;
                case 2:
                    returnStr = Web.Localization.Global.Common.DocCP;
                    break;
                case 4:
                    returnStr = Web.Localization.Global.Common.DocImg;
                    break;
                case 7:
                    returnStr = Web.Localization.Global.Common.DocOT;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Maps one action-group name using the sixteen-case table that ActionGrpList also holds.
        /// Unknown names return the input unchanged, including its original case and spacing. The
        /// input is not trimmed, so "USER " with a trailing space is returned as is. A null
        /// argument throws NullReferenceException at ToUpperInvariant.
        /// </summary>
        public static string ActionGrp(string actionGrpStr)
        {
            // Seeding the result with the input makes an unrecognised group display as stored,
            // rather than blank.
            var returnStr = actionGrpStr;

            switch (actionGrpStr.ToUpperInvariant())
            {
                case "ACTIONLOG":
                    returnStr = Web.Localization.Global.Common.ActionLog;
                    break;
                case "ADDRESSBOOK":
                    returnStr = Web.Localization.Global.Common.AddressBook;
                    break;
                case "AGENT":
                    returnStr = Web.Localization.Global.Common.Agent;
                    break;
                case "CONTACT":
                    returnStr = Web.Localization.Global.Common.Contact;
                    break;
                case "DELEGATION":
                    returnStr = Web.Localization.Global.Common.Delegation;
                    break;
                case "DOCFOLDER":
                    returnStr = Web.Localization.Global.Common.DocFolder;
                    break;
                case "DOCUMENT":
                    returnStr = Web.Localization.Global.Common.Document;
                    break;
                case "DOMAIN":
                    returnStr = Web.Localization.Global.Common.Domain;
                    break;
                case "ERRORLOG":
                    returnStr = Web.Localization.Global.Common.ErrorLog;
                    break;
                case "MESSAGE":
                    returnStr = Web.Localization.Global.Common.Message;
                    break;
                case "PERFOLDER":
                    returnStr = Web.Localization.Global.Common.PerFolder;
                    break;
                case "SYSTEM":
                    returnStr = Web.Localization.Global.Common.System;
                    break;
                case "TRACK":
                    returnStr = Web.Localization.Global.Common.Track;
                    break;
                case "TRANSACT":
                    returnStr = Web.Localization.Global.Common.Transact;
                    break;
                case "TRANSMIT":
                    returnStr = Web.Localization.Global.Common.Transmit;
                    break;
                case "USER":
                    returnStr = Web.Localization.Global.Common.User;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Single-value counterpart of ActionTitlesList, using the same title table. The lookup is
        /// case-insensitive through ToUpperInvariant but not trimmed, so "Login" gives the Login
        /// resource while " Login" falls through and is returned unchanged. A null title throws
        /// NullReferenceException before the switch.
        /// </summary>
        public static string ActionTitles(string actionTitleStr)
        {
            // An unmatched title comes back exactly as given, so a title with no case appears in
            // its stored wording in every culture.
            var returnStr = actionTitleStr;

            switch (actionTitleStr.ToUpperInvariant())
            {
                case "APPROVAL":
                    returnStr = Web.Localization.Global.ActionTitle.Approval;
                    break;
                case "ASSIGN":
                    returnStr = Web.Localization.Global.ActionTitle.Assign;
                    break;
                case "ASSIGN DELEGATEE":
                    returnStr = Web.Localization.Global.ActionTitle.AssignDelg;
                    break;
                case "ASSIGN MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.AssignMsg;
                    break;
                case "AUTO PURGE":
                    returnStr = Web.Localization.Global.ActionTitle.AutoPurge;
                    break;
                case "AUTO PURGE - FULL":
                    returnStr = Web.Localization.Global.ActionTitle.AutoPurgeFull;
                    break;
                case "AUTO PURGE - TRIM":
                    returnStr = Web.Localization.Global.ActionTitle.AutoPurgeTrim;
                    break;
                case "AUTO RETRY TRANSMISSION":
                    returnStr = Web.Localization.Global.ActionTitle.AutoRetryXmit;
                    break;
                case "CANCEL":
                    returnStr = Web.Localization.Global.ActionTitle.Cancel;
                    break;
                case "CANCEL MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.CancelMsg;
                    break;
                case "CHANGE PASSWORD":
                    returnStr = Web.Localization.Global.ActionTitle.ChangePwd;
                    break;
                case "CONTINUE TO RETRY TRANSMISSION":
                    returnStr = Web.Localization.Global.ActionTitle.ContRetryXmit;
                    break;
                case "CREATE ADDRESS BOOK":
                    returnStr = Web.Localization.Global.ActionTitle.CrAddrBook;
                    break;
                case "CREATE AGENT":
                    returnStr = Web.Localization.Global.ActionTitle.CrAgent;
                    break;
                case "CREATE AGENT CHANNEL":
                    returnStr = Web.Localization.Global.ActionTitle.CrChannel;
                    break;
                case "CREATE AGENT CHANNEL GROUP":
                    returnStr = Web.Localization.Global.ActionTitle.CrChannelGrp;
                    break;
                case "CREATE AGENT CUSTOM CONFIGURATION":
                    returnStr = Web.Localization.Global.ActionTitle.CrAgentCustom;
                    break;
                case "CREATE APPROVAL REQUEST LIST":
                    returnStr = Web.Localization.Global.ActionTitle.CrAppReqList;
                    break;
                case "CREATE AUTO PURGE PROFILE":
                    returnStr = Web.Localization.Global.ActionTitle.CrAutoPurgePro;
                    break;
                case "CREATE BLACK LIST ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.CrBLEntry;
                    break;
                case "CREATE BLACK LIST PUBLICATIONS":
                    returnStr = Web.Localization.Global.ActionTitle.CrBLPub;
                    break;
                case "CREATE CONTACT":
                    returnStr = Web.Localization.Global.ActionTitle.CrContact;
                    break;
                case "CREATE CONTACT ADDRESS":
                    returnStr = Web.Localization.Global.ActionTitle.CrAddress;
                    break;
                case "CREATE DELEGATION PROFILE":
                    returnStr = Web.Localization.Global.ActionTitle.CrDelgPro;
                    break;
                case "CREATE DELIVERY TEMPLATE":
                    returnStr = Web.Localization.Global.ActionTitle.CrTemplate;
                    break;
                case "CREATE DICTIONARY ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.CrDictEntry;
                    break;
                case "CREATE DOCUMENT FOLDER":
                    returnStr = Web.Localization.Global.ActionTitle.CrDocFolder;
                    break;
                case "CREATE DOMAIN":
                    returnStr = Web.Localization.Global.ActionTitle.CrDmn;
                    break;
                case "CREATE DOMAIN CUSTOM DIALING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.CrDmnDR;
                    break;
                case "CREATE EXTERNAL AUTHENTICATION PROFILE":
                    returnStr = Web.Localization.Global.ActionTitle.CrExtAuthPro;
                    break;
                case "CREATE EXTERNAL DOMAIN MAPPING":
                    returnStr = Web.Localization.Global.ActionTitle.CrExtDmnMap;
                    break;
                case "CREATE GROUP CONTACT":
                    returnStr = Web.Localization.Global.ActionTitle.CrGrpContact;
                    break;
                case "CREATE INBOUND ROUTING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.CrIBRoute;
                    break;
                case "CREATE MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.CrMsg;
                    break;
                case "CREATE NETWORK PRINTER":
                    returnStr = Web.Localization.Global.ActionTitle.CrNetworkPrinter;
                    break;
                case "CREATE OUTBOUND ALTERNATE NETWORK ROUTING":
                    returnStr = Web.Localization.Global.ActionTitle.CrOBAlternateRoute;
                    break;
                case "CREATE OUTBOUND ROUTING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.CrOBRoute;
                    break;
                case "CREATE PERSONAL FOLDER":
                    returnStr = Web.Localization.Global.ActionTitle.CrPerFolder;
                    break;
                case "CREATE PERSONAL FOLDER FAILED.":
                    returnStr = Web.Localization.Global.ActionTitle.CrPerFolderFail;
                    break;
                case "CREATE STORAGE PATH":
                    returnStr = Web.Localization.Global.ActionTitle.CrStoragePath;
                    break;
                case "CREATE TRACK RECORD":
                    returnStr = Web.Localization.Global.ActionTitle.CrTrackRec;
                    break;
                case "CREATE TRACKING":
                    returnStr = Web.Localization.Global.ActionTitle.CrTrack;
                    break;
                case "CREATE TRACKING DICTIONARY":
                    returnStr = Web.Localization.Global.ActionTitle.CrTrackDict;
                    break;
                case "CREATE TRACKING ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.CrTrackEntry;
                    break;
                case "CREATE TRANSMISSION":
                    returnStr = Web.Localization.Global.ActionTitle.CrXmit;
                    break;
                case "CREATE USER":
                    returnStr = Web.Localization.Global.ActionTitle.CrUsr;
                    break;
                case "CREATE USER GROUP":
                    returnStr = Web.Localization.Global.ActionTitle.CrUsrGrp;
                    break;
                case "CREATE USER GROUP ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.CrUsrGrpEntry;
                    break;
                case "DELETE":
                    returnStr = Web.Localization.Global.ActionTitle.Del;
                    break;
                case "DELETE CONTACT":
                    returnStr = Web.Localization.Global.ActionTitle.DelContact;
                    break;
                case "DELETE DOCUMENT":
                    returnStr = Web.Localization.Global.ActionTitle.DelDoc;
                    break;
                case "DELETE DOCUMENT FOLDER":
                    returnStr = Web.Localization.Global.ActionTitle.DelDocFolder;
                    break;
                case "DELETE GROUP CONTACT":
                    returnStr = Web.Localization.Global.ActionTitle.DelGrpContact;
                    break;
                case "DELETE MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.DelMsg;
                    break;
                // DELETE MESSAGE PERMANENTLY is its own case; a title that reads DELETE MESSAGE
                // only hits the shorter case above it.
                case "DELETE MESSAGE PERMANENTLY":
                    returnStr = Web.Localization.Global.ActionTitle.DelMsgPerm;
                    break;
                case "DELETE USER":
                    returnStr = Web.Localization.Global.ActionTitle.DelUsr;
                    break;
                case "FORWARD MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.FwdMsg;
                    break;
                case "FORWARD TO FAX NUMBER":
                    returnStr = Web.Localization.Global.ActionTitle.Fwd2Fax;
                    break;
                case "FORWARD TO USER(S)":
                    returnStr = Web.Localization.Global.ActionTitle.Fwd2User;
                    break;
                case "LOGIN":
                    returnStr = Web.Localization.Global.ActionTitle.Login;
                    break;
                case "LOGOUT":
                    returnStr = Web.Localization.Global.ActionTitle.Logout;
                    break;
                case "MANUAL RETRY TRANSMISSION":
                    returnStr = Web.Localization.Global.ActionTitle.ManualRetryXmit;
                    break;
                case "MARK AS READ":
                    returnStr = Web.Localization.Global.ActionTitle.MarkAsRead;
                    break;
                case "MARK AS UNREAD":
                    returnStr = Web.Localization.Global.ActionTitle.MarkAsUnread;
                    break;
                case "MOVE AGENT DIALING RULE SEQUENCE":
                    returnStr = Web.Localization.Global.ActionTitle.MoveSeqAgentDR;
                    break;
                case "MOVE DELIVERY TEMPLATE":
                    returnStr = Web.Localization.Global.ActionTitle.MoveTemplate;
                    break;
                case "MOVE DOMAIN":
                    returnStr = Web.Localization.Global.ActionTitle.MoveDmn;
                    break;
                case "MOVE DOMAIN CUSTOM DIALING RULE SEQUENCE":
                    returnStr = Web.Localization.Global.ActionTitle.MoveSeqDmnDR;
                    break;
                case "MOVE MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.MoveMsg;
                    break;
                case "MOVE TO TRASH":
                    returnStr = Web.Localization.Global.ActionTitle.MoveToTrash;
                    break;
                case "MOVE USER":
                    returnStr = Web.Localization.Global.ActionTitle.MoveUsr;
                    break;
                case "OPEN MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.OpenMsg;
                    break;
                case "PAUSE":
                    returnStr = Web.Localization.Global.ActionTitle.Pause;
                    break;
                case "PAUSE MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.PauseMsg;
                    break;
                case "PRINT":
                    returnStr = Web.Localization.Global.ActionTitle.Print;
                    break;
                case "PRINT LOCAL, PDF":
                    returnStr = Web.Localization.Global.ActionTitle.PrintLocalPDF;
                    break;
                case "PRINT LOCAL, TIF":
                    returnStr = Web.Localization.Global.ActionTitle.PrintLocalTif;
                    break;
                case "PRINT NETWORK":
                    returnStr = Web.Localization.Global.ActionTitle.PrintNetwork;
                    break;
                case "PURGE QUEUE":
                    returnStr = Web.Localization.Global.ActionTitle.PurgeQueue;
                    break;
                case "PURGE SCHEDULE":
                    returnStr = Web.Localization.Global.ActionTitle.PurgeSchedule;
                    break;
                case "PURGE TRANSACTION":
                    returnStr = Web.Localization.Global.ActionTitle.PurgeXsact;
                    break;
                case "READ":
                    returnStr = Web.Localization.Global.ActionTitle.Read;
                    break;
                case "REMOVE ADDRESS BOOK":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveAddrBook;
                    break;
                case "REMOVE AGENT":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveAgent;
                    break;
                case "REMOVE AGENT CHANNEL GROUP":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveChannelGrp;
                    break;
                case "REMOVE AGENT CUSTOM CONFIGURATION":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveAgentCustom;
                    break;
                case "REMOVE BLACK LIST ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveBLEntry;
                    break;
                case "REMOVE BLACK LIST EXEMPTION":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveBLExemp;
                    break;
                case "REMOVE BLACK LIST PUBLICATIONS":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveBLPubs;
                    break;
                case "REMOVE BLACK LIST SUBSCRIPTION":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveBLSubs;
                    break;
                case "REMOVE CONTACT ADDRESS":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveAddress;
                    break;
                case "REMOVE DELEGATEE":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveDelg;
                    break;
                case "REMOVE DELEGATION PROFILE":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveDelgPro;
                    break;
                case "REMOVE DELIVERY TEMPLATE":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveTemplate;
                    break;
                case "REMOVE DICTIONARY ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveDictEntry;
                    break;
                case "REMOVE DOMAIN":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveDmn;
                    break;
                case "REMOVE DOMAIN CUSTOM DIALING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveDmnDR;
                    break;
                case "REMOVE EXTERNAL DOMAIN MAPPING":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveExtDmnMap;
                    break;
                case "REMOVE INBOUND ROUTING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveIBRoute;
                    break;
                case "REMOVE MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveMsg;
                    break;
                case "REMOVE NETWORK PRINTER":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveNetworkPrinter;
                    break;
                case "REMOVE OUTBOUND ALTERNATE NETWORK ROUTING":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveOBAlternateRoute;
                    break;
                case "REMOVE OUTBOUND ROUTING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveOBRoute;
                    break;
                case "REMOVE PERSONAL FOLDER":
                    returnStr = Web.Localization.Global.ActionTitle.RemovePerFolder;
                    break;
                case "REMOVE STORAGE PATH":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveStoragePath;
                    break;
                case "REMOVE TRACKING":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveTrack;
                    break;
                case "REMOVE TRACKING DICTIONARY":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveTrackDict;
                    break;
                case "REMOVE TRACKING ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveTrackEntry;
                    break;
                case "REMOVE USER GROUP":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveUsrGrp;
                    break;
                case "REMOVE USER GROUP ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.RemoveUsrGrpEntry;
                    break;
                case "RENAME PERSONAL FOLDER":
                    returnStr = Web.Localization.Global.ActionTitle.RenamePerFolder;
                    break;
                case "RE-SCHEDULE QUEUE":
                    returnStr = Web.Localization.Global.ActionTitle.RescheduleQueue;
                    break;
                case "RE-SCHEDULE QUEUE (FORCE)":
                    returnStr = Web.Localization.Global.ActionTitle.RescheduleQueueForce;
                    break;
                case "RESEND":
                    returnStr = Web.Localization.Global.ActionTitle.Resend;
                    break;
                case "RESET MESSAGE PRIORITY":
                    returnStr = Web.Localization.Global.ActionTitle.ResetMsgPriority;
                    break;
                case "RESET QUEUE":
                    returnStr = Web.Localization.Global.ActionTitle.ResetQueue;
                    break;
                case "RESET QUEUE (FORCE)":
                    returnStr = Web.Localization.Global.ActionTitle.ResetQueueForce;
                    break;
                case "RESET SCHEDULE":
                    returnStr = Web.Localization.Global.ActionTitle.ResetSchedule;
                    break;
                case "RESUME":
                    returnStr = Web.Localization.Global.ActionTitle.Resume;
                    break;
                case "RESUME MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.ResumeMsg;
                    break;
                case "RESUME MESSAGE FROM HOLD":
                    returnStr = Web.Localization.Global.ActionTitle.ResumeMsgFrmHold;
                    break;
                case "RETRY FAILED DELIVERIES":
                    returnStr = Web.Localization.Global.ActionTitle.RetryFailDelivery;
                    break;
                case "ROUTE PARTIAL MESSAGE":
                    returnStr = Web.Localization.Global.ActionTitle.RoutePartialMsg;
                    break;
                case "SAVE":
                    returnStr = Web.Localization.Global.ActionTitle.Save;
                    break;
                case "SAVE AS PDF":
                    returnStr = Web.Localization.Global.ActionTitle.SavePDF;
                    break;
                case "SAVE AS TIF":
                    returnStr = Web.Localization.Global.ActionTitle.SaveTIF;
                    break;
                case "SEND":
                    returnStr = Web.Localization.Global.ActionTitle.Send;
                    break;
                // The singular PUBLICATION in the two SUBSCRIBE titles differs from the
                // PUBLICATIONS used by the CREATE, REMOVE and UPDATE titles, and each case matches
                // only its own spelling.
                case "SUBSCRIBE EXEMPTION TO BLACK LIST PUBLICATION":
                    returnStr = Web.Localization.Global.ActionTitle.SubExemptBLPub;
                    break;
                case "SUBSCRIBE TO BLACK LIST PUBLICATION":
                    returnStr = Web.Localization.Global.ActionTitle.SubBLPub;
                    break;
                case "SWAP AGENT DIALING RULE SEQUENCE":
                    returnStr = Web.Localization.Global.ActionTitle.SwapAgentDR;
                    break;
                case "SWAP DOMAIN CUSTOM DIALING RULE SEQUENCE":
                    returnStr = Web.Localization.Global.ActionTitle.SwapDomainDR;
                    break;
                case "SWAP OUTBOUND ALTERNATE NETWORK ROUTING SEQUENCE":
                    returnStr = Web.Localization.Global.ActionTitle.SwapOBAlternateRoute;
                    break;
                // The matched word is SYNCHRONIZING; "Synchronize" or "Sync" falls through and is
                // returned unchanged.
                case "SYNCHRONIZING":
                    returnStr = Web.Localization.Global.ActionTitle.Sync;
                    break;
                // TRACKING here is an action title and is separate from the TRACK group name
                // handled by ActionGrp.
                case "TRACKING":
                    returnStr = Web.Localization.Global.ActionTitle.Track;
                    break;
                case "TRANSMISSION":
                    returnStr = Web.Localization.Global.ActionTitle.Xmit;
                    break;
                case "TROUBLESHOOT: CLEAR ALL":
                    returnStr = Web.Localization.Global.ActionTitle.ClearAll;
                    break;
                case "TROUBLESHOOT: CLEAR ALL ACTION TRAIL":
                    returnStr = Web.Localization.Global.ActionTitle.ClearAllActionTrail;
                    break;
                case "TROUBLESHOOT: CLEAR ALL ERROR LOG":
                    returnStr = Web.Localization.Global.ActionTitle.ClearAllErrorLog;
                    break;
                case "TROUBLESHOOT: CLEAR ALL QUEUE":
                    returnStr = Web.Localization.Global.ActionTitle.ClearAllQueue;
                    break;
                case "TROUBLESHOOT: CLEAR ALL SCHEDULE":
                    returnStr = Web.Localization.Global.ActionTitle.ClearAllSchedule;
                    break;
                case "TROUBLESHOOT: CLEAR SINGLE ACTION TRAIL":
                    returnStr = Web.Localization.Global.ActionTitle.ClearSingleActionTrail;
                    break;
                case "TROUBLESHOOT: CLEAR SINGLE ERROR LOG":
                    returnStr = Web.Localization.Global.ActionTitle.ClearSingleErrorLog;
                    break;
                case "TROUBLESHOOT: CLEAR SINGLE QUEUE":
                    returnStr = Web.Localization.Global.ActionTitle.ClearSingleQueue;
                    break;
                case "TROUBLESHOOT: CLEAR SINGLE SCHEDULE":
                    returnStr = Web.Localization.Global.ActionTitle.ClearSingleSchedule;
                    break;
                case "UPDATE ADDRESS BOOK":
                    returnStr = Web.Localization.Global.ActionTitle.UpAddrBook;
                    break;
                case "UPDATE AGENT":
                    returnStr = Web.Localization.Global.ActionTitle.UpAgent;
                    break;
                case "UPDATE AGENT CHANNEL GROUP":
                    returnStr = Web.Localization.Global.ActionTitle.UpChannelGrp;
                    break;
                case "UPDATE AGENT CUSTOM CONFIGURATION":
                    returnStr = Web.Localization.Global.ActionTitle.UpAgentCustom;
                    break;
                case "UPDATE AUTO PURGE PROFILE":
                    returnStr = Web.Localization.Global.ActionTitle.UpAutoPurgePro;
                    break;
                case "UPDATE AUTO PURGE PROFILE INCL. CHILD":
                    returnStr = Web.Localization.Global.ActionTitle.UpAutoPurgeProInclChild;
                    break;
                case "UPDATE BLACK LIST ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.UpBLEntry;
                    break;
                case "UPDATE BLACK LIST EXEMPTION":
                    returnStr = Web.Localization.Global.ActionTitle.UpBLExemp;
                    break;
                case "UPDATE BLACK LIST PUBLICATIONS":
                    returnStr = Web.Localization.Global.ActionTitle.UpBLPub;
                    break;
                case "UPDATE BLACK LIST SUBSCRIPTION":
                    returnStr = Web.Localization.Global.ActionTitle.UpBLSub;
                    break;
                case "UPDATE CONTACT":
                    returnStr = Web.Localization.Global.ActionTitle.UpContact;
                    break;
                case "UPDATE CONTACT ADDRESS":
                    returnStr = Web.Localization.Global.ActionTitle.UpAddress;
                    break;
                case "UPDATE DELEGATION PROFILE":
                    returnStr = Web.Localization.Global.ActionTitle.UpDelgPro;
                    break;
                case "UPDATE DELIVERY TEMPLATE":
                    returnStr = Web.Localization.Global.ActionTitle.UpTemplate;
                    break;
                case "UPDATE DICTIONARY ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.UpDictEntry;
                    break;
                case "UPDATE DOCUMENT":
                    returnStr = Web.Localization.Global.ActionTitle.UpDoc;
                    break;
                case "UPDATE DOCUMENT FOLDER":
                    returnStr = Web.Localization.Global.ActionTitle.UpDocFolder;
                    break;
                case "UPDATE DOMAIN":
                    returnStr = Web.Localization.Global.ActionTitle.UpDmn;
                    break;
                case "UPDATE DOMAIN & SUB DOMAIN CONFIGURATION":
                    returnStr = Web.Localization.Global.ActionTitle.UpDmnCfg;
                    break;
                case "UPDATE DOMAIN & USER CONFIGURATION":
                    returnStr = Web.Localization.Global.ActionTitle.UpDmnUsrCfg;
                    break;
                case "UPDATE DOMAIN CUSTOM DIALING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.UpDmnDR;
                    break;
                case "UPDATE EXTERNAL AUTHENTICATION PROFILE":
                    returnStr = Web.Localization.Global.ActionTitle.UpExtAuthPro;
                    break;
                case "UPDATE EXTERNAL DOMAIN MAPPING":
                    returnStr = Web.Localization.Global.ActionTitle.UpExtDmnMap;
                    break;
                case "UPDATE GROUP CONTACT":
                    returnStr = Web.Localization.Global.ActionTitle.UpGrpContact;
                    break;
                case "UPDATE INBOUND ROUTING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.UpIBRoute;
                    break;
                case "UPDATE NETWORK PRINTER":
                    returnStr = Web.Localization.Global.ActionTitle.UpNetworkPrinter;
                    break;
                case "UPDATE OUTBOUND ALTERNATE NETWORK ROUTING":
                    returnStr = Web.Localization.Global.ActionTitle.UpOBAlternateRoute;
                    break;
                case "UPDATE OUTBOUND ROUTING RULE":
                    returnStr = Web.Localization.Global.ActionTitle.UpOBRoute;
                    break;
                case "UPDATE STORAGE PATH":
                    returnStr = Web.Localization.Global.ActionTitle.UpStoragePath;
                    break;
                case "UPDATE TRACK RECORD":
                    returnStr = Web.Localization.Global.ActionTitle.UpTrackRec;
                    break;
                case "UPDATE TRACKING":
                    returnStr = Web.Localization.Global.ActionTitle.UpTrack;
                    break;
                case "UPDATE TRACKING DICTIONARY":
                    returnStr = Web.Localization.Global.ActionTitle.UpTrackDict;
                    break;
                case "UPDATE TRACKING ENTRY":
                    returnStr = Web.Localization.Global.ActionTitle.UpTrackEntry;
                    break;
                case "UPDATE USER":
                    returnStr = Web.Localization.Global.ActionTitle.UpUsr;
                    break;
                case "UPDATE USER GROUP":
                    returnStr = Web.Localization.Global.ActionTitle.UpUsrGrp;
                    break;
                case "UPLOAD DOCUMENT":
                    returnStr = Web.Localization.Global.ActionTitle.UploadDoc;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Maps data-format codes 1 to 8, from FreeformText through RegularExpression, to Common
        /// resources. Other codes return their number as text, so DataFormat(0) returns "0".
        /// </summary>
        public static string DataFormat(int dataFormatID)
        {
            var returnStr = dataFormatID.ToString();

            switch (dataFormatID)
            {
                case 1:
                    returnStr = Web.Localization.Global.Common.FreeformText;
                    break;
                case 2:
                    returnStr = Web.Localization.Global.Common.Alphabetic;
                    break;
                case 3:
                    returnStr = Web.Localization.Global.Common.Alphanumeric;
                    break;
                case 4:
                    returnStr = Web.Localization.Global.Common.Numeric;
                    break;
                case 5:
                    returnStr = Web.Localization.Global.Common.IntegerNumber;
                    break;
                case 6:
                    returnStr = Web.Localization.Global.Common.DecimalNumber;
                    break;
                case 7:
                    returnStr = Web.Localization.Global.Common.CustomMask;
                    break;
                case 8:
                    returnStr = Web.Localization.Global.Common.RegularExpression;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Code 1 gives EntryTypeNormal and code 2 gives EntryTypeAutoNumber. Anything else, such
        /// as 3, returns "3".
        /// </summary>
        public static string EntryType(int entryTypeID)
        {
            var returnStr = entryTypeID.ToString();
            switch (entryTypeID)
            {
                case 1:
                    returnStr = Web.Localization.Global.Common.EntryTypeNormal;
                    break;
                case 2:
                    returnStr = Web.Localization.Global.Common.EntryTypeAutoNumber;
                    break;
            }

            return returnStr;
        }

        /// <summary>
        /// Returns early with the inactive text when the flag is false; true falls through to the
        /// active text.
        /// </summary>
        public static string UserStatus(bool isActiveUser)
        {
            if (!isActiveUser) { return Web.Localization.Global.Common.UserStatusInactive; }

            return Web.Localization.Global.Common.UserStatusActive;
        }

        /// <summary>
        /// true gives the Yes resource and false gives No, the same output as YesNo with the same
        /// flag.
        /// </summary>
        public static string ParseExternalAuth(bool isExternalAuth)
        {
            var returnStr = string.Empty;
            if (isExternalAuth)
            {
                returnStr = Web.Localization.Global.Common.Yes;
            }
            else
            {
                returnStr = Web.Localization.Global.Common.No;
            }

            return returnStr;
        }
        #endregion

        #region XML section
        /// <summary>
        /// Prefers the CultureXml resource string and reads Culture.xml from ~/Common/Xml only when
        /// that resource is null, empty or whitespace. The XML methods below follow the same
        /// resource-then-file order with their own property and file, and return the XML as text
        /// for the caller to parse.
        /// </summary>
        public static string CultureXml()
        {
            string cultureXml = Web.Localization.Global.Common.CultureXml;

            // IsNullOrWhiteSpace treats a resource holding only spaces or line breaks as absent,
            // so a blank entry falls back to the file instead of returning no XML.
            if (String.IsNullOrWhiteSpace(cultureXml))
            {
                // The path is written with backslashes; GetXmlString converts them to slashes
                // before MapPath resolves the "~".
                cultureXml = GetXmlString("~\\Common\\Xml\\Culture.xml");
            }

            return cultureXml;
        }

        /// <summary>
        /// Has no resource step: every call loads Culture-independent GridPageSize.xml from disk,
        /// so the page-size list is the same for every UI language and the file must exist.
        /// </summary>
        public static string GridPageSizeXml()
        {
            return Localize.GetXmlString("~\\Common\\Xml\\GridPageSize.xml");
        }

        public static string DateFormatXml()
        {
            string dateFormatXml = Web.Localization.Global.Common.DateFormatXml;

            if (String.IsNullOrWhiteSpace(dateFormatXml))
            {
                dateFormatXml = GetXmlString("~\\Common\\Xml\\DateFormat.xml");
            }

            return dateFormatXml;
        }

        /// <summary>
        /// The fallback file is RefreshInterval.xml, read only when the RefreshIntervalXml resource
        /// is blank.
        /// </summary>
        public static string RefreshIntervalXml()
        {
            string refreshFormatXml = Web.Localization.Global.Common.RefreshIntervalXml;

            if (String.IsNullOrWhiteSpace(refreshFormatXml))
            {
                refreshFormatXml = GetXmlString("~\\Common\\Xml\\RefreshInterval.xml");
            }

            return refreshFormatXml;
        }

        /// <summary>
        /// Reads the RenderResoXml resource and falls back to RenderResolution.xml, the same file
        /// that RenderResolutionXml falls back to. The two methods can still return different XML,
        /// because their resource properties differ.
        /// </summary>
        public static string RenderResoXml()
        {
            string renderResoXml = Web.Localization.Global.Common.RenderResoXml;

            if (String.IsNullOrWhiteSpace(renderResoXml))
            {
                renderResoXml = GetXmlString("~\\Common\\Xml\\RenderResolution.xml");
            }

            return renderResoXml;
        }

        public static string SenderFilterXml()
        {
            string senderFilterXml = Web.Localization.Global.Common.SenderFilterXml;

            if (String.IsNullOrWhiteSpace(senderFilterXml))
            {
                senderFilterXml = GetXmlString("~\\Common\\Xml\\SenderFilter.xml");
            }

            return senderFilterXml;
        }

        /// <summary>
        /// A missing Size.xml raises an error only when the SizeXml resource is also blank, because
        /// the file is not touched otherwise.
        /// </summary>
        public static string SizeXml()
        {
            string sizeXml = Web.Localization.Global.Common.SizeXml;

            if (String.IsNullOrWhiteSpace(sizeXml))
            {
                sizeXml = GetXmlString("~\\Common\\Xml\\Size.xml");
            }

            return sizeXml;
        }

        /// <summary>
        /// Works independently of DateFormatXml, so within one culture the date list can come from
        /// a resource while the time list comes from TimeFormat.xml, or the reverse.
        /// </summary>
        public static string TimeFormatXml()
        {
            string timeFormatXml = Web.Localization.Global.Common.TimeFormatXml;

            if (String.IsNullOrWhiteSpace(timeFormatXml))
            {
                timeFormatXml = GetXmlString("~\\Common\\Xml\\TimeFormat.xml");
            }

            return timeFormatXml;
        }

        /// <summary>
        /// Returns whatever the resource or TimeZone.xml holds; nothing here checks that the XML
        /// lists valid zones.
        /// </summary>
        public static string TimeZoneXml()
        {
            string timeZonXml = Web.Localization.Global.Common.TimeZoneXml;

            if (String.IsNullOrWhiteSpace(timeZonXml))
            {
                timeZonXml = GetXmlString("~\\Common\\Xml\\TimeZone.xml");
            }

            return timeZonXml;
        }

        /// <summary>
        /// Prefix dialing rules come from DialPrefixRuleXml or DialPrefixRule.xml.
        /// DialSuffixRuleXml follows the same order with its own resource and file.
        /// </summary>
        public static string DialPrefixRuleXml()
        {
            string dialPrefixRuleXml = Web.Localization.Global.Common.DialPrefixRuleXml;

            if (String.IsNullOrWhiteSpace(dialPrefixRuleXml))
            {
                dialPrefixRuleXml = GetXmlString("~\\Common\\Xml\\DialPrefixRule.xml");
            }

            return dialPrefixRuleXml;
        }

        public static string DialSuffixRuleXml()
        {
            string dialSuffixRuleXml = Web.Localization.Global.Common.DialSuffixRuleXml;

            if (String.IsNullOrWhiteSpace(dialSuffixRuleXml))
            {
                dialSuffixRuleXml = GetXmlString("~\\Common\\Xml\\DialSuffixRule.xml");
            }

            return dialSuffixRuleXml;
        }

        public static string BorderTextLocationXml()
        {
            string borderTextLocationXml = Web.Localization.Global.Common.BorderTextLocationXml;

            if (String.IsNullOrWhiteSpace(borderTextLocationXml))
            {
                borderTextLocationXml = GetXmlString("~\\Common\\Xml\\BorderTextLocation.xml");
            }

            return borderTextLocationXml;
        }

        /// <summary>
        /// The resource property is BarCodeSizeXml while the fallback file is written
        /// BarcodeSize.xml. MapPath keeps the case as given, so whether the file is found depends
        /// on the server's file system.
        /// </summary>
        public static string BarCodeSizeXml()
        {
            string barcodeSizeXml = Web.Localization.Global.Common.BarCodeSizeXml;

            if (String.IsNullOrWhiteSpace(barcodeSizeXml))
            {
                barcodeSizeXml = GetXmlString("~\\Common\\Xml\\BarcodeSize.xml");
            }

            return barcodeSizeXml;
        }

        /// <summary>
        /// The resource is DirSyncAuthXml but the fallback file is DirSyncAuthType.xml; neither
        /// name is derived from the other.
        /// </summary>
        public static string DirSyncAuthXml()
        {
            string dirSyncAuthXml = Web.Localization.Global.Common.DirSyncAuthXml;

            if (String.IsNullOrWhiteSpace(dirSyncAuthXml))
            {
                dirSyncAuthXml = GetXmlString("~\\Common\\Xml\\DirSyncAuthType.xml");
            }

            return dirSyncAuthXml;
        }

        public static string PageTypeXml()
        {
            string pageTypeXml = Web.Localization.Global.Common.PageTypeXml;

            if (String.IsNullOrWhiteSpace(pageTypeXml))
            {
                pageTypeXml = GetXmlString("~\\Common\\Xml\\PageType.xml");
            }

            return pageTypeXml;
        }

        public static string PaperKindXml()
        {
            string paperKindXml = Web.Localization.Global.Common.PaperKindXml;

            if (String.IsNullOrWhiteSpace(paperKindXml))
            {
                paperKindXml = GetXmlString("~\\Common\\Xml\\PaperKind.xml");
            }

            return paperKindXml;
        }

        /// <summary>
        /// FontSizeXml, FontNameXml and FontWeightXml each fall back to their own file, so one font
        /// list can come from resources while another comes from disk.
        /// </summary>
        public static string FontSizeXml()
        {
            string fontSizeXml = Web.Localization.Global.Common.FontSizeXml;

            if (String.IsNullOrWhiteSpace(fontSizeXml))
            {
                fontSizeXml = GetXmlString("~\\Common\\Xml\\FontSize.xml");
            }

            return fontSizeXml;
        }

        public static string FontNameXml()
        {
            string fontNameXml = Web.Localization.Global.Common.FontNameXml;

            if (String.IsNullOrWhiteSpace(fontNameXml))
            {
                fontNameXml = GetXmlString("~\\Common\\Xml\\FontName.xml");
            }

            return fontNameXml;
        }

        public static string FontWeightXml()
        {
            string fontWeightXml = Web.Localization.Global.Common.FontWeightXml;

            if (String.IsNullOrWhiteSpace(fontWeightXml))
            {
                fontWeightXml = GetXmlString("~\\Common\\Xml\\FontWeight.xml");
            }

            return fontWeightXml;
        }

        /// <summary>
        /// The local variable has the method's name; inside the body that name refers to the local
        /// string, which C# allows. YesNo(bool) takes its text from the separate Common.Yes and
        /// Common.No resources, not from this XML.
        /// </summary>
        public static string YesNoXml()
        {
            string YesNoXml = Web.Localization.Global.Common.YesNoXml;

            if (String.IsNullOrWhiteSpace(YesNoXml))
            {
                YesNoXml = GetXmlString("~\\Common\\Xml\\YesNo.xml");
            }


            return YesNoXml;
        }

        /// <summary>
        /// The resource property is spelled SyncModeXML, while the file is SyncMode.xml; the method
        /// name follows the property.
        /// </summary>
        public static string SyncModeXML()
        {
            string syncModeXml = Web.Localization.Global.Common.SyncModeXML;

            if (String.IsNullOrWhiteSpace(syncModeXml))
            {
                syncModeXml = GetXmlString("~\\Common\\Xml\\SyncMode.xml");
            }

            return syncModeXml;
        }

        /// <summary>
        /// Reads UsrNmFormatXml into a local named groupXml and falls back to UsrNmFormat.xml.
        /// </summary>
        public static string UsrNmFormatXml()
        {
            string groupXml = Web.Localization.Global.Common.UsrNmFormatXml;

            if (String.IsNullOrWhiteSpace(groupXml))
            {
                groupXml = GetXmlString("~\\Common\\Xml\\UsrNmFormat.xml");
            }

            return groupXml;
        }

        /// <summary>
        /// ParseExternalAuth renders a single flag with the Yes and No resources and does not read
        /// this XML, so edits here do not change that text.
        /// </summary>
        public static string ExtAuthXml()
        {
            string extAuthXml = Web.Localization.Global.Common.ExtAuthXml;

            if (String.IsNullOrWhiteSpace(extAuthXml))
            {
                extAuthXml = GetXmlString("~\\Common\\Xml\\ExtAuth.xml");
            }

            return extAuthXml;
        }

        public static string IBRouteHdlXml()
        {
            string ibRouteHdlXml = Web.Localization.Global.Common.IBRouteHdlXml;

            if (String.IsNullOrWhiteSpace(ibRouteHdlXml))
            {
                ibRouteHdlXml = GetXmlString("~\\Common\\Xml\\IBRouteHdl.xml");
            }

            return ibRouteHdlXml;
        }

        public static string DelUsrHdlXml()
        {
            string delUsrHdlXml = Web.Localization.Global.Common.DelUsrHdlXml;

            if (String.IsNullOrWhiteSpace(delUsrHdlXml))
            {
                delUsrHdlXml = GetXmlString("~\\Common\\Xml\\DelUsrHdl.xml");
            }

            return delUsrHdlXml;
        }

        /// <summary>
        /// ExtConnType and ExtConnTypeList take connection-type text from their own Common
        /// resources and do not consult this XML.
        /// </summary>
        public static string ExchVerXml()
        {
            string exchVerXml = Web.Localization.Global.Common.ExchVerXml;

            if (String.IsNullOrWhiteSpace(exchVerXml))
            {
                exchVerXml = GetXmlString("~\\Common\\Xml\\ExchVer.xml");
            }

            return exchVerXml;
        }

        /// <summary>
        /// Reads RawFaxDialRuleXml with RawFaxDialRule.xml as fallback. RawFaxRawFaxRuleXml uses a
        /// different resource and the RawFaxRule.xml file.
        /// </summary>
        public static string RawFaxDialRuleXml()
        {
            string rawFaxDialRuleXml = Web.Localization.Global.Common.RawFaxDialRuleXml;

            if (String.IsNullOrWhiteSpace(rawFaxDialRuleXml))
            {
                rawFaxDialRuleXml = GetXmlString("~\\Common\\Xml\\RawFaxDialRule.xml");
            }

            return rawFaxDialRuleXml;
        }

        public static string FaxFormatXml()
        {
            string faxFormatXml = Web.Localization.Global.Common.FaxFormatXml;

            if (String.IsNullOrWhiteSpace(faxFormatXml))
            {
                faxFormatXml = GetXmlString("~\\Common\\Xml\\FaxFormat.xml");
            }

            return faxFormatXml;
        }

        /// <summary>
        /// EmailBodyFormatXml is a separate list with its own resource and file, so the two formats
        /// can come from different sources.
        /// </summary>
        public static string EmailNotifyFormatXml()
        {
            string emailNtfyFormatXml = Web.Localization.Global.Common.EmailNotifyFormatXml;

            if (String.IsNullOrWhiteSpace(emailNtfyFormatXml))
            {
                emailNtfyFormatXml = GetXmlString("~\\Common\\Xml\\EmailNotifyFormat.xml");
            }

            return emailNtfyFormatXml;
        }

        public static string EmailBodyFormatXml()
        {
            string emailBodyFrormatXml = Web.Localization.Global.Common.EmailBodyFormatXml;

            if (String.IsNullOrWhiteSpace(emailBodyFrormatXml))
            {
                emailBodyFrormatXml = GetXmlString("~\\Common\\Xml\\EmailBodyFormat.xml");
            }

            return emailBodyFrormatXml;
        }

        /// <summary>
        /// Its fallback file, RenderResolution.xml, is shared with RenderResoXml, so when both
        /// resources are blank the two methods return the same text.
        /// </summary>
        public static string RenderResolutionXml()
        {
            string renderResolutionXml = Web.Localization.Global.Common.RenderResolutionXml;

            if (String.IsNullOrWhiteSpace(renderResolutionXml))
            {
                renderResolutionXml = GetXmlString("~\\Common\\Xml\\RenderResolution.xml");
            }

            return renderResolutionXml;
        }

        /// <summary>
        /// ActionTitles translates individual titles through the ActionTitle resources and does not
        /// use this list.
        /// </summary>
        public static string ActionsXml()
        {
            string actionsXml = Web.Localization.Global.Common.ActionsXml;

            if (String.IsNullOrWhiteSpace(actionsXml))
            {
                actionsXml = GetXmlString("~\\Common\\Xml\\Actions.xml");
            }

            return actionsXml;
        }

        /// <summary>
        /// AddressType and AddrTypeList render codes through their own switch tables, so an entry
        /// added only to this XML gets no text from them.
        /// </summary>
        public static string AddrTypeXml()
        {
            string addrTypeXml = Web.Localization.Global.Common.AddrTypeXml;

            if (String.IsNullOrWhiteSpace(addrTypeXml))
            {
                addrTypeXml = GetXmlString("~\\Common\\Xml\\AddrType.xml");
            }

            return addrTypeXml;
        }

        public static string CustDRTypeXml()
        {
            string custDRTypeXml = Web.Localization.Global.Common.CustDRTypeXml;

            if (String.IsNullOrWhiteSpace(custDRTypeXml))
            {
                custDRTypeXml = GetXmlString("~\\Common\\Xml\\CustDRType.xml");
            }

            return custDRTypeXml;
        }

        /// <summary>
        /// DataFormat(int) renders single codes from separate resources, so a change here does not
        /// alter that text.
        /// </summary>
        public static string DataFormatXml()
        {
            string dataFormatXml = Web.Localization.Global.Common.DataFormatXml;

            if (String.IsNullOrWhiteSpace(dataFormatXml))
            {
                dataFormatXml = GetXmlString("~\\Common\\Xml\\DataFormat.xml");
            }

            return dataFormatXml;
        }

        /// <summary>
        /// EntryType(int) keeps its own two-case table and does not read this XML.
        /// </summary>
        public static string EntryTypeXml()
        {
            string entryTypeXml = Web.Localization.Global.Common.EntryTypeXml;

            if (String.IsNullOrWhiteSpace(entryTypeXml))
            {
                entryTypeXml = GetXmlString("~\\Common\\Xml\\EntryType.xml");
            }

            return entryTypeXml;
        }

        public static string GreetingTypeXml()
        {
            string greetingTypeXml = Web.Localization.Global.Common.GreetingTypeXml;

            if (String.IsNullOrWhiteSpace(greetingTypeXml))
            {
                greetingTypeXml = GetXmlString("~\\Common\\Xml\\GreetingType.xml");
            }

            return greetingTypeXml;
        }

        public static string HeaderStyleXml()
        {
            string headerStyleXml = Web.Localization.Global.Common.HeaderStyleXml;

            if (String.IsNullOrWhiteSpace(headerStyleXml))
            {
                headerStyleXml = GetXmlString("~\\Common\\Xml\\HeaderStyle.xml");
            }

            return headerStyleXml;
        }

        /// <summary>
        /// MessageStatus maps status codes with its own switch, independent of this file.
        /// </summary>
        public static string MsgStateXml()
        {
            string msgStateXml = Web.Localization.Global.Common.MsgStateXml;

            if (String.IsNullOrWhiteSpace(msgStateXml))
            {
                msgStateXml = GetXmlString("~\\Common\\Xml\\MsgState.xml");
            }

            return msgStateXml;
        }

        /// <summary>
        /// Reads the OCRLangXml resource into a local named msgOCRLang, with OCRLang.xml as
        /// fallback.
        /// </summary>
        public static string OCRLangXml()
        {
            string msgOCRLang = Web.Localization.Global.Common.OCRLangXml;

            if (String.IsNullOrWhiteSpace(msgOCRLang))
            {
                msgOCRLang = GetXmlString("~\\Common\\Xml\\OCRLang.xml");
            }

            return msgOCRLang;
        }

        /// <summary>
        /// MessageType(int) separately splits codes into outbound and inbound text without reading
        /// this list.
        /// </summary>
        public static string MsgTypeXml()
        {
            string msgTypeXml = Web.Localization.Global.Common.MsgTypeXml;

            if (String.IsNullOrWhiteSpace(msgTypeXml))
            {
                msgTypeXml = GetXmlString("~\\Common\\Xml\\MsgType.xml");
            }

            return msgTypeXml;
        }

        /// <summary>
        /// PurgeOptionXml is a separate list with its own resource and file.
        /// </summary>
        public static string PurgeActionXml()
        {
            string purgeActionXml = Web.Localization.Global.Common.PurgeActionXml;

            if (String.IsNullOrWhiteSpace(purgeActionXml))
            {
                purgeActionXml = GetXmlString("~\\Common\\Xml\\PurgeAction.xml");
            }

            return purgeActionXml;
        }

        public static string PurgeOptionXml()
        {
            string purgeOptionXml = Web.Localization.Global.Common.PurgeOptionXml;

            if (String.IsNullOrWhiteSpace(purgeOptionXml))
            {
                purgeOptionXml = GetXmlString("~\\Common\\Xml\\PurgeOption.xml");
            }

            return purgeOptionXml;
        }

        /// <summary>
        /// Reads the RawFaxRuleXml resource and RawFaxRule.xml, a different pair from the one
        /// RawFaxDialRuleXml uses.
        /// </summary>
        public static string RawFaxRawFaxRuleXml()
        {
            string rawFaxRuleXml = Web.Localization.Global.Common.RawFaxRuleXml;

            if (String.IsNullOrWhiteSpace(rawFaxRuleXml))
            {
                rawFaxRuleXml = GetXmlString("~\\Common\\Xml\\RawFaxRule.xml");
            }

            return rawFaxRuleXml;
        }

        /// <summary>
        /// The local variable has the method's name, which C# allows; it holds the SendAsRawXml
        /// resource text or, when that is blank, the contents of SendAsRaw.xml.
        /// </summary>
        public static string SendAsRawXml()
        {
            string SendAsRawXml = Web.Localization.Global.Common.SendAsRawXml;

            if (String.IsNullOrWhiteSpace(SendAsRawXml))
            {
                SendAsRawXml = GetXmlString("~\\Common\\Xml\\SendAsRaw.xml");
            }

            return SendAsRawXml;
        }

        public static string XMitResXml()
        {
            string xmitResXml = Web.Localization.Global.Common.XMitResXml;

            if (String.IsNullOrWhiteSpace(xmitResXml))
            {
                xmitResXml = GetXmlString("~\\Common\\Xml\\XMitRes.xml");
            }

            return xmitResXml;
        }

        public static string SSLEnabledXml()
        {
            string sslEnabledXml = Web.Localization.Global.Common.SSLEnabledXml;

            if (String.IsNullOrWhiteSpace(sslEnabledXml))
            {
                sslEnabledXml = GetXmlString("~\\Common\\Xml\\SSLEnabled.xml");
            }

            return sslEnabledXml;
        }

        /// <summary>
        /// ActionUserXml is the parallel list with its own resource and file.
        /// </summary>
        public static string ActionMsgXml()
        {
            string actionMsgXml = Web.Localization.Global.Common.ActionMsgXml;

            if (String.IsNullOrWhiteSpace(actionMsgXml))
            {
                actionMsgXml = GetXmlString("~\\Common\\Xml\\ActionMsg.xml");
            }

            return actionMsgXml;
        }

        public static string ActionUserXml()
        {
            string actionUserXml = Web.Localization.Global.Common.ActionUserXml;

            if (String.IsNullOrWhiteSpace(actionUserXml))
            {
                actionUserXml = GetXmlString("~\\Common\\Xml\\ActionUser.xml");
            }

            return actionUserXml;
        }

        public static string HttpMethodXml()
        {
            string httpMethodXml = Web.Localization.Global.Common.HttpMethodXml;

            if (String.IsNullOrWhiteSpace(httpMethodXml))
            {
                httpMethodXml = GetXmlString("~\\Common\\Xml\\HttpMethod.xml");
            }

            return httpMethodXml;
        }

        public static string PrintWithXml()
        {
            string printWithXml = Web.Localization.Global.Common.PrintWithXml;

            if (String.IsNullOrWhiteSpace(printWithXml))
            {
                printWithXml = GetXmlString("~\\Common\\Xml\\PrintWith.xml");
            }

            return printWithXml;
        }

        /// <summary>
        /// Unlike the methods above, the first source is MessageResource under
        /// WelsaRix.Web.Localization.User.MessageResx, written with the full namespace rather than
        /// the Web alias. ActionButtonModel.xml is the fallback.
        /// </summary>
        public static string ActionButtonModelXml()
        {
            string actionButtonModelXml = WelsaRix.Web.Localization.User.MessageResx.MessageResource.ActionButtonModelXml;

            if (String.IsNullOrWhiteSpace(actionButtonModelXml))
            {
                actionButtonModelXml = GetXmlString("~\\Common\\Xml\\ActionButtonModel.xml");
            }

            return actionButtonModelXml;
        }

        /// <summary>
        /// Reads ActionButtonModelMsgViewerXml from ViewerResources in the same User.MessageResx
        /// namespace and falls back to ActionButtonModelMsgViewer.xml.
        /// </summary>
        public static string ActionButtonModelMsgViewerXml()
        {
            string actionButtonModelMsgViewer = WelsaRix.Web.Localization.User.MessageResx.ViewerResources.ActionButtonModelMsgViewerXml;

            if (String.IsNullOrWhiteSpace(actionButtonModelMsgViewer))
            {
                actionButtonModelMsgViewer = GetXmlString("~\\Common\\Xml\\ActionButtonModelMsgViewer.xml");
            }

            return actionButtonModelMsgViewer;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Loads an app-relative XML file and returns its markup as one string.
        /// HttpContext.Current.Server.MapPath turns the "~" path into a physical path, so this
        /// works only while a request context exists; where HttpContext.Current is null, the call
        /// throws NullReferenceException. A missing file makes Load throw, and malformed XML throws
        /// XmlException. No exception is caught here, so it reaches the XML method's caller.
        /// </summary>
        private static string GetXmlString(string path)
        {
            // The empty starting value is never returned by itself, since any load failure throws
            // before the return.
            var xmlString = string.Empty;
            // XmlDocument keeps PreserveWhitespace at its default of false, so indentation-only
            // whitespace between elements is dropped during Load and does not appear in the
            // returned string.
            var xmlDoc = new XmlDocument();
            // Replace('\\', '/') turns "~\\Common\\Xml\\Size.xml" into "~/Common/Xml/Size.xml",
            // the virtual-path form MapPath expects. MapPath then resolves "~" to the application
            // root.
            xmlDoc.Load(HttpContext.Current.Server.MapPath(path.Replace('\\', '/')));

            // StringWriter collects the output in memory, and the XmlTextWriter wrapping it uses
            // default formatting, so no indentation is added.
            var sw = new StringWriter();
            var xw = new XmlTextWriter(sw);
            // WriteTo writes the whole document to the writer, including any XML declaration node
            // read from the file.
            xmlDoc.WriteTo(xw);
            // Nothing is cached, so every call that reaches the file fallback reads and parses the
            // file again.
            xmlString = sw.ToString();

            return xmlString;
        }

        #endregion


    }
}
