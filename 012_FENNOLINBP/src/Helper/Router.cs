/*
 * Chooses fax routes. For inbound faxes it builds token values from the transaction, barcodes and
 * OCR text, and returns the matching inbound routes that share the first matched priority. For
 * outbound faxes it picks one route through preset channel groups, rule matching, prior attempts,
 * load balancing and reuse of an agent used for the same destination, then builds and saves the
 * dial string. Both directions test conditions with IsMatched and time windows with IsRestricted.
 * GetDialString separates number from extension, applies the first matching custom dialing rule,
 * and adds prefixes and suffixes from agent and user settings. No provider is kept in a field:
 * each method that needs one creates it from the stored connection string, and outbound work reads
 * _UserID and _Culture, which only the three-argument constructor sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.BL.UT;
using FENNOLIN.BL.UT.Enums;
using FENNOLIN.BL.UT.Merge;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Msg;
using log4net;

namespace FENNOLIN.BP.Helper
{
    internal class Router
    {
        /// <summary>
        /// Zero when built with the inbound constructor; used as the user key for fax settings,
        /// config values and OB data sources.
        /// </summary>
        private long _UserID;
        private DbConnectionString _ConnStr;
        /// <summary>
        /// Culture for merged token formatting; stays "en-US" unless the three-argument constructor
        /// sets it.
        /// </summary>
        private string _Culture = "en-US";
        private static readonly ILog log = LogManager.GetLogger(typeof(Router));

        /// <summary>
        /// For OB routing
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="connStr"></param>
        public Router(long userID, string culture, DbConnectionString connStr)
        {
            _UserID = userID;
            _Culture = culture;
            _ConnStr = connStr;
        }

        /// <summary>
        /// For IB routing and loopback checking
        /// </summary>
        /// <param name="connStr"></param>
        public Router(DbConnectionString connStr)
        {
            // Leaves _UserID at 0 and _Culture at "en-US", so GetIBTokenList reads the time zone
            // setting for user 0.
            _ConnStr = connStr;
        }

        /// <summary>
        /// Used in Loopback Checking if loopbackChecking = true; otherwise it is for IB Routing.
        /// </summary>
        /// <param name="xsact"></param>
        /// <param name="loopbackChecking"></param>
        /// <returns></returns>
        public List<IBRoute> GetIBRouteList(Transact xsact, List<BarCode> bcList, bool loopbackChecking, DateTime recvDate, NameValueCollection ocrResult)
        {
            log.Debug("[GetIBRouteList]Begin");

            List<IBRoute> routeList = new List<IBRoute>();

            // Token values are computed once before the loop, and every route condition below is
            // evaluated against this same collection.
            NameValueCollection ibTokenList = GetIBTokenList(xsact, bcList, loopbackChecking, ocrResult);

            IFaxRetrieval faxRetr = ProviderBL.CreateFaxRetrProvider(_ConnStr);

            log.Debug("[GetINboundRouteList]Begin");
            List<IBRoute> ibRoutes = faxRetr.GetInboundRouteObjList(loopbackChecking);
            log.Debug("[GetINboundRouteList]End");

            log.DebugFormat("[GetIBRouteList]Total IBRoutes: {0}", ibRoutes.Count);

            // Zero means no route has matched yet. Once a route matches, its priority is stored
            // here and the loop stops at the first later route whose priority differs, so the
            // result holds the first match plus any other matches sharing its priority. A matched
            // route with priority 0 leaves this at 0, and the stop never triggers.
            int prevPriority = 0;

            foreach (IBRoute ibRoute in ibRoutes)
            {
                bool isMatched = false;

                if ((prevPriority > 0) && (prevPriority != ibRoute.Priority))
                {
                    break;
                }

                //PART 1: Check whether a time restriction is required.
                if (ibRoute.IsRestrict)
                {
                    string validDaytoEval = ibRoute.ValidDay.Trim();

                    if (!string.IsNullOrWhiteSpace(validDaytoEval))
                    {
                        string validBeginTime = ibRoute.ValidBeginTime;
                        string validEndTime = ibRoute.ValidEndTime;

                        // IsRestricted returns true unless the received time falls inside the
                        // window on a listed weekday, so a restricted route is skipped on every
                        // day not in its list.
                        if (IsRestricted(validDaytoEval, validBeginTime, validEndTime, recvDate))
                        {
                            continue;
                        }
                    }
                }

                //PART 2: Check if catch-all condition is set to "*".
                string routeByStr = ibRoute.RouteByString.Trim();

                // A catch-all route matches without evaluating any tokens, even when no token
                // value or barcode exists.
                if (routeByStr.Equals("*"))
                {
                    isMatched = true;
                    prevPriority = ibRoute.Priority;
                }
                else if (IsMatched(bcList.Count, routeByStr, ibTokenList))
                {
                    prevPriority = ibRoute.Priority;
                    isMatched = true;
                }

                if (isMatched)
                {
                    routeList.Add(ibRoute);
                }
            }

            log.Debug("[GetIBRouteList]End");

            return routeList;
        }

        /// <summary>
        /// Builds the key/value collection that route rules are evaluated against. Each route-type
        /// key is merged as a token template for this transaction and then adjusted by key type.
        /// Loopback mode keeps only non-blank ROUTE_DIGITS values, while routing mode keeps every
        /// key, blank or not.
        /// </summary>
        private NameValueCollection GetIBTokenList(Transact xsact, List<BarCode> bcList, bool loopbackChecking, NameValueCollection ocrResult)
        {
            NameValueCollection tokenResults = new NameValueCollection();

            IFaxRetrieval faxRetrBL = ProviderBL.CreateFaxRetrProvider(_ConnStr);
            IDictionary dataSources = faxRetrBL.GetIBRouteTypeList();

            //Label the message as transaction object.
            IDictionary fieldNameValueMapper = new Hashtable();
            // Only the transaction ID is supplied to the token here, unlike GetOBTokenList, which
            // also maps user, message and domain.
            fieldNameValueMapper.Add(TokenSet.XSACT, xsact.TransactID.ToString());

            // The time zone ID comes from the CULTURE.TIME.ZONE config value for _UserID, and
            // FindSystemTimeZoneById throws if the system does not know that ID.
            Token token = new Token("$$", fieldNameValueMapper, new CultureInfo(_Culture), TimeZoneInfo.FindSystemTimeZoneById(Retrieval.GetConfigValue(_UserID, "CULTURE.TIME.ZONE", _ConnStr)));

            foreach (DictionaryEntry dataSource in dataSources)
            {
                string tokenVal = Merger.MergeInputs(dataSource.Key.ToString().Trim(), token, FileMergeType.TEXT, _ConnStr, FormatTextType.Default);

                string resultStr = tokenVal;
                if (loopbackChecking)
                {
                    // Blanking the non-ROUTE_DIGITS keys makes the add check below drop them in
                    // loopback mode.
                    if (!dataSource.Key.ToString().Trim().ToUpperInvariant().Contains("ROUTE_DIGITS"))
                    {
                        resultStr = string.Empty;
                    }
                }
                else
                {
                    // Key tests are case-insensitive substring checks in a fixed order, so a key
                    // containing both BARCODE and OCR is handled as a barcode key.
                    if (dataSource.Key.ToString().Trim().ToUpperInvariant().Contains("BARCODE"))
                    {
                        if (bcList.Count > 0)
                        {
                            foreach (BarCode bc in bcList)
                            {
                                // Barcode values are joined with '|' after the merged value. For
                                // example, merged "" with barcodes A and B gives "A|B", and merged
                                // "X" gives "X|A|B".
                                resultStr = string.Format("{0}{1}", (string.IsNullOrWhiteSpace(resultStr) ? string.Empty : string.Format("{0}|", resultStr)), bc.BarCodeValue);
                            }
                        }
                    }
                    else if (dataSource.Key.ToString().Trim().ToUpperInvariant().Contains("MESSAGE.EXCH_UM_RECIPIENT"))
                    {
                        // The merged value is read as ';'-separated attributes, and the first
                        // fax-recipient attribute wins; if none is found, the whole merged value
                        // stays.
                        string[] attributeSet = tokenVal.Split(';');

                        foreach (string attribute in attributeSet)
                        {
                            if (attribute.Trim().ToLowerInvariant().StartsWith("msexchumfaxrecipient"))
                            {
                                // Takes the text after the first '=' (anything after a second '='
                                // is dropped), strips trailing '>', turns "%40" into "@" and
                                // removes "smtp:".
                                resultStr = attribute.Split('=')[1].TrimEnd('>').Trim().Replace("%40", "@").Replace("smtp:", string.Empty);
                                break;
                            }
                        }
                    }
                    else if (dataSource.Key.ToString().Trim().ToUpperInvariant().Contains("OCR"))
                    {
                        if (ocrResult != null)
                        {
                            StringBuilder sb = new StringBuilder();
                            for (int i = 0; i < ocrResult.Count; i++)
                            {
                                // Each OCR value is trimmed and put on its own line; a null OCR
                                // result leaves the merged token value in place.
                                sb.AppendLine(ocrResult.Get(i).Trim());
                            }
                            resultStr = sb.ToString();
                        }
                    }
                }

                //Only add if it is loopback checking and something is found or is Routing where all info found is used.
                if ((!loopbackChecking) || (loopbackChecking && !string.IsNullOrWhiteSpace(resultStr)))
                {
                    // In routing mode blank values are added too, so rules can still see the key.
                    // NameValueCollection.Add on an existing key appends the value comma-separated
                    // rather than replacing it.
                    tokenResults.Add(dataSource.Key.ToString().Trim(), resultStr);
                }
            }

            return tokenResults;
        }

        /// <summary>
        /// Method to get OBRoute for Background Process.
        /// </summary>
        /// <param name="xsact"></param>
        /// <param name="msgBL"></param>
        /// <param name="xmitID"></param>
        /// <returns></returns>
        public OBRoute DoOBRouting(ref Transact xsact, IMessageBL msgBL, long xmitID)
        {
            // Resolves the outbound route for a transaction and, for fax servers, rebuilds and
            // saves its dial string. A preset channel group with a load-balanced agent bypasses
            // rule routing; otherwise GetOBRoute runs with the preset's current attempt count.
            IFaxRetrieval faxRetrBL = ProviderBL.CreateFaxRetrProvider(_ConnStr);

            RouteResult currAgent = faxRetrBL.GetPresetAgentByXsact(xsact.TransactID);

            int currAttempts = 0;
            // Both values stay -1 when the transaction has no preset agent, which sends it to rule
            // routing below.
            int presetType = -1;
            int presetVal = -1;

            if (currAgent != null)
            {
                currAttempts = currAgent.CurrAttemptCount;

                presetVal = currAgent.PresetValue;
                presetType = currAgent.PresetType;
            }

            OBRoute obRoute = null;

            if (presetType == ((int)RoutePresetType.Group))
            {
                //-- search load balance on preset routing & return
                RouteResult lbResult = faxRetrBL.GetLoadBalanceByChannelGrp(presetVal);

                // An agent ID of 0 or less means the group offered no agent.
                if ((lbResult != null) && (lbResult.AgentID > 0))
                {
                    log.Debug("Same Agent used from a Channel Group!");

                    obRoute = new OBRoute()
                    {
                        AgentID = lbResult.AgentID,
                        ServerIP = lbResult.ServerIP,
                        PortID = lbResult.PortNo.ToString(),
                        PortAssignMethod = "PORTGROUP",
                        BoardID = lbResult.BoardID
                    };
                }
                else
                {
                    // If there's no agent from the Channel Group then go to the OB Route
                    presetVal = -1;
                }
            }

            // GetOBRoute runs only when presetVal is 0 or less. With a positive preset value the
            // route built above is kept, and a preset type other than Group leaves it null.
            obRoute = (presetVal <= 0) ? GetOBRoute(xsact, currAttempts, xmitID) : obRoute;

            //-- Save New DialString with Agent's Dial Rule, based on NEW OBRoute Override Values
            if (obRoute != null)
            {
                // A positive OBRouteID triggers a reload of that route, so its stored override
                // flag decides whether the message priority is reset.
                if (obRoute.OBRouteID > 0)
                {
                    OBRoute obr = faxRetrBL.GetOutboundRouteByID(obRoute.OBRouteID);

                    if (obr.OverridePriorityEnable.Value)
                        msgBL.ResetPriority(xsact.MessageID, obr.Priority.Value);
                }

                // A null server type counts as 0, and PortID must convert to an integer of at
                // least 0; a non-numeric PortID throws.
                if (((obRoute.ServerType ?? 0) == ((int)ServerType.Fax)) && Convert.ToInt32(obRoute.PortID) > -1)
                {
                    // Any address type other than phone is dialled as raw fax, which changes how
                    // GetDialString extracts the number and which custom rules it loads.
                    xsact.FaxDialString = GetDialString((xsact.AddressTypeID != ((int)AddressType.phone)), xsact.CanonicalAddr, obRoute, xsact.DomainID);

                    // FaxDialString on the caller's transaction is set either way, but only a
                    // non-empty result is written back through UpdateDialString.
                    if (!string.IsNullOrEmpty(xsact.FaxDialString))
                    {
                        msgBL.UpdateDialString(xsact);
                    }
                }
            }

            return obRoute;
        }

        /// <summary>
        /// Method to get dial string.
        /// </summary>
        /// <param name="isRawFax"></param>
        /// <param name="routeDigits"></param>
        /// <param name="obRoute"></param>
        /// <param name="domainID"></param>
        /// <returns></returns>
        public string GetDialString(bool isRawFax, string routeDigits, OBRoute obRoute, long domainID)
        {
            // Collects the agent's dialing rule for the board and port, the user's prefix and
            // suffix rules, and the raw-fax custom rule mode. It separates number from extension
            // and hands everything to GetFinalDialString.
            IFaxRetrieval faxRetrBL = ProviderBL.CreateFaxRetrProvider(_ConnStr);

            string dialString = routeDigits;
            string ipPhoneExt = string.Empty;

            DialingRule dialingRule = faxRetrBL.GetDialingRule(obRoute.AgentID.Value, obRoute.BoardID, Convert.ToInt32(obRoute.PortID));

            // Dial Prefix Rule/Suffix Rule/Prefix/Suffix
            List<UserConfig> usrCfgs = ProviderBL.CreateUsrRetrProvider(_ConnStr).GetFaxSetting(_UserID);

            // Enum.Parse throws if the configured text is not a DialRule name.
            DialRule dialPrefixRule = (DialRule)Enum.Parse(typeof(DialRule), UserHelper.LookupUserConfig(usrCfgs, "FAX.SEND.DIAL.PREFIX.RULE"));
            DialRule dialSuffixRule = (DialRule)Enum.Parse(typeof(DialRule), UserHelper.LookupUserConfig(usrCfgs, "FAX.SEND.DIAL.SUFFIX.RULE"));

            string dmnPrefix = UserHelper.LookupUserConfig(usrCfgs, "FAX.SEND.DIAL.PREFIX");
            string dmnSuffix = UserHelper.LookupUserConfig(usrCfgs, "FAX.SEND.DIAL.SUFFIX");

            // Raw-fax custom rule mode: 0 or less runs no custom rules, 2 adds affixes before the
            // rules run, and any other positive value runs the rules first.
            int rfCustomDialRule = Convert.ToInt32(Retrieval.GetConfigValue(_UserID, "FAX.SEND.RAW.DIAL.RULE.ON", _ConnStr).Trim());

            string cleansedAddr = dialString;
            var drList = Enumerable.Empty<dynamic>();

            if (isRawFax)
            {
                // For raw fax, the extension starts at the first separator character; see
                // ExtractAddress.
                ExtractAddress(dialString, out cleansedAddr, out ipPhoneExt);
                // Raw-fax custom rules are looked up by domain, and phone rules below by agent,
                // board and port.
                drList = faxRetrBL.GetActiveCustomDRByDomain(domainID);

                if (drList.Count() > 0)
                {
                    dialString = cleansedAddr;
                }
            }
            else
            {
                //-- Extract Number and Extension format
                TelcoParser telcoParser = new TelcoParser(dialString);

                // If the parser rejects the address, cleansedAddr stays the raw routeDigits and
                // the extension stays empty.
                if (telcoParser.IsValid)
                {
                    cleansedAddr = telcoParser.CleansedAddr;
                    dialString = telcoParser.CleansedAddr;
                    ipPhoneExt = telcoParser.Extension;
                }

                drList = faxRetrBL.GetActiveCustomDRDtByAgent(obRoute.AgentID.Value, obRoute.BoardID, Convert.ToInt32(obRoute.PortID));
            }

            dialString = GetFinalDialString(drList, dialingRule, isRawFax, dialPrefixRule, dialSuffixRule, ipPhoneExt, cleansedAddr, dmnPrefix, dmnSuffix, rfCustomDialRule);

            return dialString;
        }

        /// <summary>
        /// Builds the final string from the cleansed number. Raw fax uses the agent's raw affixes
        /// together with the custom rule mode. Phone numbers take either the first matching custom
        /// rule with the custom affixes, or a domestic or international form with the matching
        /// affixes. The extension enters only through AppendPrefixNSuffix, after the suffix.
        /// </summary>
        private string GetFinalDialString(IEnumerable<dynamic> dt, DialingRule dialingRule, bool isRawFax,
                                            DialRule dialPrefixRule, DialRule dialSuffixRule, string extension, string cleansedAddr,
                                            string dmnPrefix, string dmnSuffix, int rfCustomDialRule)
        {
            string workDS = cleansedAddr;

            string agentPrefix = string.Empty;
            string agentSuffix = string.Empty;
            bool isCustom = false;

            if (isRawFax)
            {
                agentPrefix = dialingRule.RawDialPrefix;
                agentSuffix = dialingRule.RawDialSuffix;

                if (rfCustomDialRule > 0)
                {
                    if (rfCustomDialRule == 2)
                    {
                        workDS = AppendPrefixNSuffix(workDS, extension, dialPrefixRule, dialSuffixRule, agentPrefix, agentSuffix, dmnPrefix, dmnSuffix);
                    }

                    // In mode 2 the rules work on the affixed string built just above.
                    workDS = DoCustomDialingRules(dt, isRawFax, workDS, out isCustom);
                }

                // Modes other than 2 add affixes after any rule result. For example, mode 0 with
                // agent prefix "9", address "123" and no suffix or extension gives "9123".
                if (rfCustomDialRule != 2)
                {
                    workDS = AppendPrefixNSuffix(workDS, extension, dialPrefixRule, dialSuffixRule, agentPrefix, agentSuffix, dmnPrefix, dmnSuffix);
                }
            }
            else
            {
                // Custom rules see the number without the extension; when none match, workDS is
                // recomputed below from cleansedAddr.
                workDS = DoCustomDialingRules(dt, isRawFax, cleansedAddr, out isCustom);

                if (isCustom)
                {
                    // A matching rule keeps its own output and gets the custom affixes instead of
                    // the domestic or international ones.
                    agentPrefix = dialingRule.CustomDialPrefix;
                    agentSuffix = dialingRule.CustomDialSuffix;
                }
                else
                {
                    // Example: country code "1", area code "555" and address "15551234567" give
                    // "1234567" with domestic affixes, while "4412345" is kept whole with
                    // international affixes. An empty country code matches every address.
                    if (cleansedAddr.StartsWith(dialingRule.CountryCode.Trim()))
                    {
                        string noCountryCode = cleansedAddr.Substring(dialingRule.CountryCode.Trim().Length).Trim();

                        if (noCountryCode.StartsWith(dialingRule.AreaCode.Trim()))
                        {
                            workDS = noCountryCode.Substring(dialingRule.AreaCode.Trim().Length).Trim();
                        }
                        else
                        {
                            workDS = noCountryCode.Trim();
                        }

                        agentPrefix = dialingRule.DomesticDialPrefix;
                        agentSuffix = dialingRule.DomesticDialSuffix;
                    }
                    else
                    {
                        workDS = cleansedAddr;
                        agentPrefix = dialingRule.IntlDialPrefix;
                        agentSuffix = dialingRule.IntlDialSuffix;
                    }
                }

                workDS = AppendPrefixNSuffix(workDS, extension, dialPrefixRule, dialSuffixRule, agentPrefix, agentSuffix, dmnPrefix, dmnSuffix);
            }

            return workDS;
        }

        /// <summary>
        /// Applies the first matching custom dialing rule, in the order given, to cleansedAddr and
        /// reports whether one matched; with no match the address is returned unchanged. Each row
        /// is read as a dictionary with xDialString, xReplaceWith and xAppendWith, and a non-empty
        /// append value switches the rule from replace to append mode.
        /// </summary>
        private string DoCustomDialingRules(IEnumerable<dynamic> dt, bool isRawFax, string cleansedAddr, out bool isCustom)
        {
            isCustom = false;

            string workDS = cleansedAddr;

            bool matched = false;

            foreach (dynamic dr in dt)
            {
                IDictionary<string, object> drDict = dr;

                string dialStringToEval = drDict["xDialString"].ToString().Trim();
                string replaceStr = drDict["xReplaceWith"].ToString().Trim();
                string appendStr = drDict["xAppendWith"].ToString().Trim();
                bool isAppend = !string.IsNullOrEmpty(appendStr);

                // 1. If "*" - for ANY/Singleton condition then cleansedAddr will FULLY replaced xReplaceWith if exists un-append mode.
                if (dialStringToEval.Equals("*"))
                {
                    matched = true;
                    workDS = isAppend ? string.Format("{0}{1}", appendStr, cleansedAddr.Trim()) : replaceStr;
                }
                else if (dialStringToEval.Contains("*") && (dialStringToEval.Length - 1) <= cleansedAddr.Length)
                {
                    // Begin with '*' and Not End with '*' condition
                    if (dialStringToEval.StartsWith("*") && !dialStringToEval.EndsWith("*"))
                    {
                        // Example: pattern "*99", address "12399" and replace "00" give "12300".
                        // In append mode the append text goes in front of the whole address.
                        string cmpToStr = cleansedAddr.Substring(cleansedAddr.Length - dialStringToEval.Replace("*", "").Length);

                        if (cmpToStr.Equals(dialStringToEval.Replace("*", "")))
                        {
                            matched = true;
                            workDS = isAppend ? string.Format("{0}{1}", appendStr, cleansedAddr.Trim()) : string.Format("{0}{1}", cleansedAddr.Substring(0, cleansedAddr.Length - dialStringToEval.Replace("*", "").Length), replaceStr);
                        }
                    } // End with '*' and Not Begin with '*' condition
                    else if (dialStringToEval.EndsWith("*") && !dialStringToEval.StartsWith("*"))
                    {
                        // Example: pattern "00*", address "00123" and replace "9" give "9123". In
                        // append mode the append text goes after the whole address.
                        string cmpToStr = cleansedAddr.Substring(0, dialStringToEval.Replace("*", "").Length);

                        if (cmpToStr.Equals(dialStringToEval.Replace("*", "")))
                        {
                            matched = true;

                            workDS = isAppend ? string.Format("{0}{1}", cleansedAddr.Trim(), appendStr) : string.Format("{0}{1}", replaceStr, cleansedAddr.Substring((dialStringToEval.Replace("*", "")).Length));
                        }
                    }
                    else if ((dialStringToEval.StartsWith("*") && dialStringToEval.EndsWith("*"))
                              && (cleansedAddr.IndexOf(dialStringToEval.Replace("*", "").Trim(), 0) != -1))
                    {
                        matched = true;

                        // Append mode wraps the address in the append text on both sides, and
                        // replace mode substitutes every occurrence of the inner text.
                        workDS = isAppend ? string.Format("{0}{1}{2}", appendStr, cleansedAddr.Trim(), appendStr) : cleansedAddr.Replace(dialStringToEval.Replace("*", ""), replaceStr).Trim();
                    }
                } //-- 2. Begin With Condition with replace(remove)/append option
                else if (cleansedAddr.StartsWith(dialStringToEval))
                {
                    matched = true;
                    // Example: pattern "011", address "01144" and an empty replace give "44". An
                    // empty pattern starts every address, so it matches too.
                    workDS = isAppend ? string.Format("{0}{1}", cleansedAddr.Trim(), appendStr) : string.Format("{0}{1}", replaceStr, cleansedAddr.Remove(0, dialStringToEval.Length));
                }

                // Stopping at the first match makes rule order decide the winner, and later rules
                // never see the rewritten string.
                if (matched) break;
            }

            isCustom = matched;

            return workDS;
        }

        /// <summary>
        /// Result is prefix, number, suffix, then extension. For example, prefix "9", number "123",
        /// suffix "#" and extension ";5" give "9123#;5".
        /// </summary>
        private string AppendPrefixNSuffix(string dialString, string extension,
                                           DialRule dialPrefixRule, DialRule dialSuffixRule,
                                           string agentPrefix, string agentSuffix,
                                           string dmnPrefix, string dmnSuffix)
        {
            string prefix = GetAffix(dialPrefixRule, agentPrefix, dmnPrefix);
            string suffix = GetAffix(dialSuffixRule, agentSuffix, dmnSuffix);

            return (prefix + dialString + suffix + extension);
        }

        /// <summary>
        /// Picks the affix by rule: agent, domain, or both concatenated in the named order. none,
        /// or any value not listed, gives an empty string. Example: agentthendomain with agent "9"
        /// and domain "1" gives "91".
        /// </summary>
        private string GetAffix(DialRule dialRule, string agentAffix, string dmnAffix)
        {
            string strAffix = string.Empty;

            switch (dialRule)
            {
                case DialRule.agent:
                    strAffix = agentAffix;
                    break;

                case DialRule.domain:
                    strAffix = dmnAffix;
                    break;

                case DialRule.agentthendomain:
                    strAffix = string.Format("{0}{1}", agentAffix, dmnAffix);
                    break;

                case DialRule.domainthenagent:
                    strAffix = string.Format("{0}{1}", dmnAffix, agentAffix);
                    break;

                case DialRule.none:
                    break;
            }

            return strAffix;
        }

        /// <summary>
        /// Splits a raw fax address at the earliest of the characters i, I, ';', ':', ',' and
        /// '&amp;'. The text before it becomes the number, and the rest, separator included,
        /// becomes the extension. Each ExtractAddressFailed call tests one character as the
        /// earliest by rotating the six indexes, so the chain stops at the character that appears
        /// first.
        /// </summary>
        private void ExtractAddress(string dialString, out string cleansedStr, out string extension)
        {
            // With no separator the result is the address with every '+' removed. When a separator
            // is found, the number comes from the original string and keeps any '+'. Example:
            // "12345;99" gives "12345" and ";99".
            cleansedStr = dialString.Replace("+", string.Empty).Trim();
            extension = string.Empty;

            if (dialString.Contains("i") || dialString.Contains("I") || dialString.Contains(";") || dialString.Contains(":") || dialString.Contains(",") || dialString.Contains("&"))
            {
                int indexI = dialString.IndexOf("i");
                int indexCapsI = dialString.IndexOf("I");
                int indexSemCol = dialString.IndexOf(";");
                int indexCol = dialString.IndexOf(":");
                int indexComma = dialString.IndexOf(",");
                int indexAmp = dialString.IndexOf("&");

                if (ExtractAddressFailed(dialString, indexI, indexCapsI, indexSemCol, indexCol, indexComma, indexAmp, out cleansedStr, out extension))
                {
                    if (ExtractAddressFailed(dialString, indexCapsI, indexSemCol, indexCol, indexComma, indexAmp, indexI, out cleansedStr, out extension))
                    {
                        if (ExtractAddressFailed(dialString, indexSemCol, indexCol, indexComma, indexAmp, indexI, indexCapsI, out cleansedStr, out extension))
                        {
                            if (ExtractAddressFailed(dialString, indexCol, indexComma, indexAmp, indexI, indexCapsI, indexSemCol, out cleansedStr, out extension))
                            {
                                if (ExtractAddressFailed(dialString, indexComma, indexAmp, indexI, indexCapsI, indexSemCol, indexCol, out cleansedStr, out extension))
                                {
                                    ExtractAddressFailed(dialString, indexAmp, indexI, indexCapsI, indexSemCol, indexCol, indexComma, out cleansedStr, out extension);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false, and fills the outputs, only when index1 is present and smaller than every
        /// other present index. Otherwise it returns true with the whole string and no extension,
        /// so the next call in the chain can try another character.
        /// </summary>
        private bool ExtractAddressFailed(string dialString, int index1, int index2, int index3, int index4, int index5, int index6, out string cleansedStr, out string extension)
        {
            bool isFailed = true;
            cleansedStr = dialString;
            extension = string.Empty;

            if (index1 != -1)
            {
                if (((index1 < index2) && (index2 != -1)) || (index2 == -1))
                {
                    if (((index1 < index3) && (index3 != -1)) || (index3 == -1))
                    {
                        if (((index1 < index4) && (index4 != -1)) || (index4 == -1))
                        {
                            if (((index1 < index5) && (index5 != -1)) || (index5 == -1))
                            {
                                if (((index1 < index6) && (index6 != -1)) || (index6 == -1))
                                {
                                    isFailed = false;
                                    cleansedStr = dialString.Substring(0, index1).Trim();
                                    extension = dialString.Substring(index1).Trim();
                                }
                            }
                        }
                    }
                }
            }

            return isFailed;
        }

        /// <summary>
        /// Process OBRoute for both OutXmitBackgroundProcessor()
        /// </summary>
        /// <param name="xsact"></param>
        /// <param name="attemptCount"></param>
        /// <returns></returns>
        private OBRoute GetOBRoute(Transact xsact, int attemptCount, long xmitID)
        {
            IFaxRetrieval faxRetrBL = ProviderBL.CreateFaxRetrProvider(_ConnStr);

            List<OBRoute> routeList = faxRetrBL.GetActiveOutboundRouteList();
            NameValueCollection obTokenList = GetOBTokenList(xsact);

            OBRoute matchedRoute = null;

            //-- Begin OB Route iteration
            foreach (OBRoute route in routeList)
            {
                //-- 01. Date Restriction
                if ((!route.IsRestrict.Value) || (string.IsNullOrWhiteSpace(route.ValidDay.Trim())) ||
                    (!IsRestricted(route.ValidDay.Trim(), route.ValidBeginTime.Trim(), route.ValidEndTime.Trim(), xsact.CrDate)))
                {
                    //-- 02. Check if catch-all condition is set to "*".
                    string routeByStr = route.RouteByString;

                    // This path passes a barcode count of 0 to IsMatched and compares
                    // RouteByString with "*" as stored, without trimming.
                    if (routeByStr.Equals("*"))
                    {
                        matchedRoute = route;
                    }
                    else if (IsMatched(0, routeByStr, obTokenList))
                    {
                        matchedRoute = route;
                    }

                    // 03. Should not iterate when finding matched route.
                    if (matchedRoute != null) break;
                }
            } //-- Done with all OB Route against both predefined as well as Custom TokenLists

            // DUPLICATE DESTINATION ROUTING
            // Check if there's an existing Xsact mapped with the same destination when no route matched.
            if (matchedRoute == null)
            {
                // The lookup uses the cleansed fax address and xmitID. A result with a positive
                // agent ID yields a route carrying only agent, server, board and port. Its
                // OBRouteID stays at its default and fails the > 0 test in DoOBRouting.
                RouteResult dupResult = faxRetrBL.GetDuplicateFaxAddress(xsact.FaxCleansedAddr, xmitID);

                if (dupResult != null && dupResult.AgentID > 0)
                {
                    matchedRoute = new OBRoute()
                    {
                        AgentID = dupResult.AgentID,
                        ServerIP = dupResult.ServerIP,
                        BoardID = dupResult.BoardID,
                        PortID = dupResult.PortNo.ToString()
                    };
                }
            }
            else
            {
                //-- Reuse the settings of a prior attempt on the matched route.
                if (attemptCount > 0 && faxRetrBL.HasOBRouteAttemptCount(matchedRoute.OBRouteID))
                {
                    // Only retries, where attemptCount is above 0, on routes that track attempt
                    // counts reuse the server, port, agent and remote credential settings recorded
                    // for this transaction and route.
                    OBRouteAttempt attempt = faxRetrBL.GetOutboundRouteAttemptByXsact(xsact.TransactID, matchedRoute.OBRouteID);

                    if (attempt != null)
                    {
                        matchedRoute.ServerIP = attempt.ServerIP;
                        matchedRoute.ServerType = attempt.ServerType;
                        matchedRoute.BoardID = attempt.BoardID;
                        matchedRoute.PortID = attempt.PortID;
                        matchedRoute.AgentID = attempt.AgentID;
                        matchedRoute.PortAssignMethod = attempt.PortAssignMethod;
                        matchedRoute.RemoteUsername1 = attempt.RemoteUsername1;
                        matchedRoute.RemoteUsername2 = attempt.RemoteUsername2;
                        matchedRoute.RemotePassword1 = attempt.RemotePassword1;
                        matchedRoute.RemotePassword2 = attempt.RemotePassword2;
                    }
                }

                // LBR & LBI setting version 7.27
                if ((matchedRoute.ServerType ?? 0) == ((int)ServerType.Fax))
                {
                    RouteResult lbResult = null;
                    // PORT assignment with port 9999 goes to per-agent load balancing; any other
                    // case passes PortID as a channel group ID.
                    if (matchedRoute.PortAssignMethod.Trim().ToUpperInvariant().Equals("PORT") && Convert.ToInt32(matchedRoute.PortID) == 9999)
                    {
                        lbResult = faxRetrBL.GetLoadBalanceByAgent((int)matchedRoute.AgentID);
                    }
                    else
                    {
                        lbResult = faxRetrBL.GetLoadBalanceByChannelGrp(Convert.ToInt32(matchedRoute.PortID));
                    }

                    if ((lbResult != null) && (lbResult.AgentID > 0))
                    {
                        bool isPoolingOn = lbResult.IsPoolingOn;

                        matchedRoute.ServerIP = lbResult.ServerIP;
                        matchedRoute.AgentID = lbResult.AgentID;
                        matchedRoute.PortID = lbResult.PortNo.ToString();
                        matchedRoute.BoardID = lbResult.BoardID;

                        // With pooling on, an agent already used for the same destination wins
                        // over the load-balanced one. The replacement carries only agent, server,
                        // board and port, so the matched route's ID, server type and assign method
                        // are dropped.
                        if (isPoolingOn)
                        {
                            RouteResult dupResult = faxRetrBL.GetDuplicateFaxAddress(xsact.FaxCleansedAddr, xmitID);

                            if (dupResult != null && dupResult.AgentID > 0)
                            {
                                matchedRoute = new OBRoute()
                                {
                                    AgentID = dupResult.AgentID,
                                    ServerIP = dupResult.ServerIP,
                                    BoardID = dupResult.BoardID,
                                    PortID = dupResult.PortNo.ToString()
                                };
                            }
                        }
                    }
                }
            }

            return matchedRoute;
        }

        /// <summary>
        /// Builds the OB token collection. Each data source key is cut to the text through its last
        /// "$$" and merged with the transaction, user, message and domain IDs. Keys that repeat
        /// after cutting are skipped, so only the first occurrence is evaluated.
        /// </summary>
        private NameValueCollection GetOBTokenList(Transact xsact)
        {
            IDictionary dataSources = FENNOLIN.BL.Data.DataRetrieval.GetGeneralDataSources(_UserID, FENNOLIN.BL.Data.RetrieveTypes.OBRouteTypes, null);

            IDictionary fieldNameValueMapper = new Hashtable();
            fieldNameValueMapper.Add(TokenSet.XSACT, xsact.TransactID.ToString());
            fieldNameValueMapper.Add(TokenSet.USER, _UserID.ToString());
            fieldNameValueMapper.Add(TokenSet.MESSAGE, xsact.MessageID.ToString());
            // The CONFIG token set is keyed by the transaction's domain ID.
            fieldNameValueMapper.Add(TokenSet.CONFIG, xsact.DomainID.ToString());

            NameValueCollection tokenResults = new NameValueCollection();

            Token token = new Token("$$", fieldNameValueMapper, new CultureInfo(_Culture), TimeZoneInfo.FindSystemTimeZoneById(Retrieval.GetConfigValue(_UserID, "CULTURE.TIME.ZONE", _ConnStr)));

            //-- Begin evaluating by token eval
            foreach (DictionaryEntry dataSource in dataSources)
            {
                // Example: a key "$$A.B$$ label" becomes "$$A.B$$".
                string customParam = dataSource.Key.ToString().Substring(0, dataSource.Key.ToString().Trim().LastIndexOf("$$") + 2).Trim();

                bool isFound = false;

                //-- Remove duplicate custom tokens.
                for (int i = 0; i < tokenResults.Count; i++)
                {
                    if (tokenResults.GetKey(i).Trim().Equals(customParam))
                    {
                        isFound = true;
                        break;
                    }
                }

                if (!isFound)
                {
                    tokenResults.Add(customParam, Merger.MergeInputs(customParam, token, FileMergeType.TEXT, _ConnStr, FormatTextType.Default));
                }
            }

            return tokenResults;
        }

        /// <summary>
        /// Evaluates the parsed rules left to right with no precedence. Each result is combined
        /// with the running result by the previous rule's operator: AND means both, and any other
        /// non-empty operator means either. Example: A OR B AND C is evaluated as (A or B) and C.
        /// With no parsed rules the result is false.
        /// </summary>
        private bool IsMatched(int bcCount, string routeByStr, NameValueCollection tokenList)
        {
            bool isMatched = false;

            RouteParser routeParser = new RouteParser(routeByStr, tokenList);

            if (routeParser.RouteRules.Count > 0)
            {
                bool isPrevMatched = false;
                string prevOperator = string.Empty;

                foreach (RouteRule rule in routeParser.RouteRules)
                {
                    // A blank token value on a route that tests the barcode token for "*" forces
                    // the running result to false when no barcodes were read, whatever earlier
                    // rules gave; later rules still combine with it.
                    if (String.IsNullOrWhiteSpace(rule.TokenValue) && routeByStr.ToUpperInvariant().Contains("$$MESSAGE.XSACT.BARCODE$$ = *") && bcCount == 0)
                    {
                        isMatched = false;
                    }
                    else
                    {
                        bool isCurrentMatched = false;

                        // Patterns starting "^>" or "^<" compare as integers: the '^' and the
                        // operator are removed and trailing '$' is trimmed. Token value "7"
                        // therefore matches "^>5$" because 7 > 5. Both sides must convert to
                        // integers.
                        if (rule.TokenPattern.Trim().StartsWith("^>") || (rule.TokenPattern.Trim().StartsWith("^<")))
                        {
                            string opr = rule.TokenPattern.Trim().Remove(0, 1);
                            int origDownedCount = Convert.ToInt32(rule.TokenValue);
                            int compareDownedCount = Convert.ToInt32(opr.Remove(0, 1).Trim().TrimEnd('$').Trim());

                            if (opr.StartsWith(">"))
                            {
                                isCurrentMatched = origDownedCount > compareDownedCount;
                            }
                            else
                            {
                                isCurrentMatched = origDownedCount < compareDownedCount;
                            }
                        }
                        else
                        {
                            // Any other pattern is a regular expression tested against the token
                            // value, and an invalid pattern makes the Regex constructor throw
                            // ArgumentException.
                            Regex condition = new Regex(rule.TokenPattern);
                            isCurrentMatched = condition.IsMatch(rule.TokenValue);
                        }

                        if (string.IsNullOrWhiteSpace(prevOperator))
                        {
                            isMatched = isCurrentMatched;
                        }
                        else if (prevOperator.ToUpperInvariant().Equals("AND"))
                        {
                            isMatched = isPrevMatched && isCurrentMatched;
                        }
                        else
                        {
                            isMatched = isPrevMatched || isCurrentMatched;
                        }
                    }

                    isPrevMatched = isMatched;
                    prevOperator = rule.TokenOperator;
                }
            }

            return isMatched;
        }

        /// <summary>
        /// Returns false, meaning the route may be used, only when recvDate's weekday number (0
        /// Sunday to 6 Saturday) is in the comma list and recvDate lies strictly between the begin
        /// and end times on that day; any other day returns true. Blank times default to 00:00 and
        /// 23:59. Example: list "1,3" with window 09:00 to 17:00 gives false for a Monday at 10:30
        /// and true for a Tuesday.
        /// </summary>
        private bool IsRestricted(string validDay, string validBeginTime, string validEndTime, DateTime recvDate)
        {
            bool isRestricted = true;

            string[] restrictedDays = validDay.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string restrictedDay in restrictedDays)
            {
                // Each list entry must convert to an integer, or Convert.ToInt32 throws.
                if (Convert.ToInt32(recvDate.DayOfWeek) == Convert.ToInt32(restrictedDay))
                {
                    // The bounds are built by formatting recvDate's date with the current culture
                    // and parsing it back with a time, so they fall on recvDate's calendar day. A
                    // time exactly on either bound counts as outside the window.
                    DateTime rangeBegin = Convert.ToDateTime(string.Format("{0} {1}", recvDate.ToShortDateString(), (string.IsNullOrWhiteSpace(validBeginTime) ? "00:00" : validBeginTime)));
                    DateTime rangeEnd = Convert.ToDateTime(string.Format("{0} {1}", recvDate.ToShortDateString(), (string.IsNullOrWhiteSpace(validEndTime) ? "23:59" : validEndTime)));

                    if ((DateTime.Compare(recvDate, rangeBegin) > 0) && (DateTime.Compare(recvDate, rangeEnd) < 0))
                    {
                        isRestricted = false;
                        break;
                    }
                    else
                    {
                        isRestricted = true;
                    }
                }
            }

            return isRestricted;
        }
    }
}
