using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using FENNOLIN.BL.UT.Enums;
using FENNOLIN.BL.UT.Merge;

using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Msg;

namespace FENNOLIN.BP.Msg
{
    /// <summary>
    /// Merges the tokens of a template (cover page, print borders) for one user and transaction:
    /// the token values are looked up by user, message, transaction and domain, in the user's
    /// culture and time zone. ReplaceTokenList gives fixed values for some tokens; the tokens of
    /// excludedTokens stay as written (their values are known only later).
    /// </summary>
    public class DataParser
    {
        private readonly Token _Token;
        private readonly DbConnectionString _ConnStr;

        public DataParser(User user, Transact xsact, bool isNotify, DbConnectionString connStr)
            : this(user, xsact, isNotify, new string[0], connStr)
        {
        }

        public DataParser(User user, Transact xsact, bool isNotify, string[] excludedTokens, DbConnectionString connStr)
        {
            _ConnStr = connStr;
            IDictionary tokenSet = new Hashtable();
            tokenSet.Add(TokenSet.USER, user.UserID.ToString());
            tokenSet.Add(TokenSet.CONFIG, user.DomainID.ToString());
            if (xsact != null)
            {
                tokenSet.Add(TokenSet.MESSAGE, xsact.MessageID.ToString());
                tokenSet.Add(isNotify ? TokenSet.XSACT_INTR : TokenSet.XSACT, xsact.TransactID.ToString());
            }
            CultureInfo culture = UserHelper.GetUserCulture(user.UserID, connStr);
            TimeZoneInfo tzi = TimeZoneInfo.FindSystemTimeZoneById(Retrieval.GetConfigValue(user.UserID, "CULTURE.TIME.ZONE", connStr));
            _Token = new Token("$$", tokenSet, culture, tzi);
            _Token.ExcludedTokens.AddRange(excludedTokens ?? new string[0]);
        }

        public FileMergeType FileMergerType { get; set; } = FileMergeType.TEXT;

        public NameValueCollection ReplaceTokenList { get; set; } = new NameValueCollection();

        public string Parse(string input, FormatTextType formatTextType)
        {
            if (string.IsNullOrEmpty(input)) return string.Empty;
            foreach (string key in ReplaceTokenList.AllKeys)
                input = input.Replace(key, ReplaceTokenList[key]);
            return Merger.MergeInputs(input, _Token, FileMergerType, _ConnStr, formatTextType);
        }

        /// <summary>
        /// PDF and Office templates are merged by the document renderer, which stands in here: the
        /// file is passed on as it is.
        /// </summary>
        public byte[] Parse(byte[] fileBytes)
        {
            return fileBytes;
        }
    }
}
