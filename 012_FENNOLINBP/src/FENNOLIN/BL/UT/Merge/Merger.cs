/*
 * Expands delimited tokens in a template string into values fetched through a message-retrieval
 * provider, formatted as plain text or HTML. MergeInputs scans the text for pairs of the token's
 * delimiter. A single token goes through GetTokenValue and FormatData. A token run inside a
 * [table:], [bullet:] or [number:] block goes to FormatTable or FormatList, which split each value
 * on "||" into rows or items. GetTokenValue picks one part of a separated value, keeps excluded
 * tokens literal, converts date tokens from UTC into the token's time zone and culture, and builds
 * encrypted delivery-page links. HasMultiValues records the matched block prefix in a
 * thread-static field that MergeInputs reads right after, so the two calls must stay paired on one
 * thread.
 */
using FENNOLIN.BP;
using System;
using System.Globalization;
using System.Collections;
using System.Web;
using System.Text;
using FENNOLIN.Entity.Dir;
using log4net;
using FENNOLIN.BL;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Log;
using FENNOLIN.Secure;
using FENNOLIN.DL.DC;
using FENNOLIN.Img;
using System.Collections.Generic;
using FENNOLIN.BL.UT.Enums;
using FENNOLIN.BP.Helper;

namespace FENNOLIN.BL.UT.Merge
{
    /// <summary>
    /// All members are static; the only mutable state is the thread-static prefixStr.
    /// </summary>
    internal class Merger
    {
        #region Declarations
        private static readonly ILog log = LogManager.GetLogger(typeof(Merger));
        /// <summary>
        /// Prefixes are lowercase because HasMultiValues compares them against lowercased text, and
        /// the array order decides which prefix wins when several come before the same delimiter.
        /// </summary>
        private static string[] prefixList = new string[] { "[table:", "[bullet:", "[number:" };
        /// <summary>
        /// Per-thread record of the prefix HasMultiValues last matched; MergeInputs reads it
        /// immediately after that call to locate and dispatch the block, so merges running on other
        /// threads do not overwrite it.
        /// </summary>
        [ThreadStatic]
        private static string prefixStr = string.Empty;
        #endregion Declarations

        /// <summary>
        /// To merge all the inputs (tokens) for the given object which has new line 
        /// feed in the input.
        /// </summary>
        /// <param name="input">The input that need to merge.</param>
        /// <param name="userID">The given user.</param>
        /// <param name="fileMergeType">The type of format desired.</param>
        /// <returns>The value of the inputs.</returns>
        public static string MergeInputs(string input, long userID, FENNOLIN.BL.UT.Enums.FileMergeType fileMergeType, DbConnectionString connStr, TimeZoneInfo tzi)
        {
            // The user's culture later drives date and time formatting in GetTokenValue.
            CultureInfo culture = FENNOLIN.BP.UserHelper.GetUserCulture(userID, connStr);
            IDictionary tokenSet = new Hashtable();
            // The token set carries only the user ID under the USER key, so provider lookups
            // resolve against that user.
            tokenSet.Add(FENNOLIN.BP.TokenSet.USER, userID.ToString());
            // Tokens merged through this overload are always delimited by "$$"; the culture and
            // time zone travel with the Token into every value lookup.
            Token token = new Token("$$", tokenSet, culture, tzi);

            return MergeInputs(input, token, fileMergeType, connStr);
        }

        /// <summary>
        /// To merge all the inputs (tokens) for the given object which has new line 
        /// feed in the input.
        /// </summary>
        /// <param name="input">The input that need to merge.</param>
        /// <param name="token">The object token set </param>
        /// <param name="fileMergeType">The type of format desired.</param>
        /// <param name="connStr">The connection string</param>
        /// <param name="formatTextType">The type of format text (file name or message body).</param>
        /// <returns>The value of the inputs.</returns>
        public static string MergeInputs(string inputText, Token token, FENNOLIN.BL.UT.Enums.FileMergeType fileMergeType, DbConnectionString connStr, FormatTextType formatTextType = FormatTextType.Default)
        {
            string mergedStr = string.Empty;
            try
            {
                // The opening search uses the delimiter as given, while the closing search, the
                // skip length and the token extraction use its trimmed form.
                string delimiter = token.Delimiter;

                StringBuilder buffer = new StringBuilder();
                // Each pass consumes the text up to and including one token or block, appends the
                // result and keeps only the remainder in inputText, ending once no complete
                // delimiter pair is left. With "$$", "Hi $$USER.NAME$$!" gives indx 3, indx2 14,
                // token ID "USER.NAME", and "!" remains for the next pass.
                while (true)
                {
                    int indx = inputText.IndexOf(delimiter);
                    if (-1 == indx)
                    {
                        buffer.Append(inputText);
                        break;
                    }
                    // The closing search starts just past the opening delimiter so the same
                    // occurrence is not matched twice; with no closing delimiter the remaining
                    // text, unmatched opener included, is copied verbatim.
                    int indx2 = inputText.IndexOf(delimiter.Trim(), indx + delimiter.Trim().Length);
                    if (-1 == indx2)
                    {
                        buffer.Append(inputText);
                        break;
                    }

                    // A block prefix anywhere before the opening delimiter turns this pass into
                    // block handling, and the prefix and its ']' then replace the delimiter
                    // positions found above.
                    if (HasMultiValues(inputText, indx))
                    {
                        // The case-insensitive search reuses the prefixStr just set by
                        // HasMultiValues; the block body is the text after the prefix up to the
                        // first ']', so "[bullet: $$A$$ - $$B$$]" yields "$$A$$ - $$B$$".
                        indx = inputText.IndexOf(prefixStr, StringComparison.OrdinalIgnoreCase);
                        indx2 = inputText.IndexOf("]", indx);
                        string inputStr = inputText.Substring(indx, indx2 - indx).Remove(0, prefixStr.Length).Trim();

                        string mergedStrExt = inputStr;
                        switch (prefixStr.ToLowerInvariant().Trim())
                        {
                            case "[table:":
                                mergedStrExt = FormatTable(inputStr, delimiter, token, fileMergeType, connStr);
                                break;
                            case "[bullet:":
                                mergedStrExt = FormatList(true, inputStr, delimiter, token, fileMergeType, connStr);
                                break;
                            case "[number:":
                                mergedStrExt = FormatList(false, inputStr, delimiter, token, fileMergeType, connStr);
                                break;
                        }
                        // Text before the prefix is kept and the whole block, brackets included,
                        // is replaced by the formatted output; the next pass starts after the ']'.
                        buffer.Append(inputText.Substring(0, indx) + mergedStrExt.ToString());
                        inputText = inputText.Substring(indx2 + 1);
                    }
                    else
                    {
                        // The token ID is the text strictly between the two delimiters; its value
                        // is fetched and then shaped by FormatData for the requested output type.
                        string str = inputText.Substring(indx + delimiter.Trim().Length, indx2 - indx - delimiter.Trim().Length);
                        buffer.Append(inputText.Substring(0, indx) + FormatData(fileMergeType, GetTokenValue(str, token, connStr), formatTextType));
                        // The remainder begins just after the closing delimiter.
                        inputText = inputText.Substring(indx2 + delimiter.Trim().Length);
                    }
                }
                mergedStr = buffer.ToString();
            }
            catch (Exception)
            {
                throw;
            }

            return mergedStr;
        }

        /// <summary>
        /// Builds a bulleted or numbered list in which the literal text after each token acts as a
        /// joiner: item j is the j-th "||" part of each token's value followed by that token's
        /// trailing text.
        /// </summary>
        public static string FormatList(bool bulletList, string multiValuesStr, string delimiterToken, Token token, FileMergeType fileMergeType, DbConnectionString connStr)
        {
            StringBuilder formatMergedStr = new StringBuilder();

            // Split total tokens into single token groups.
            string[] tokenGroups = multiValuesStr.Split(new string[] { delimiterToken }, StringSplitOptions.None);

            // Get merged value list & token list.
            string[] mergedValueList = new string[(tokenGroups.Length - 1) / 2];
            string[] tokenList = new string[(tokenGroups.Length - 1) / 2];
            int index = 0;
            bool nextIncrement = false;
            // Splitting "$$A$$ - $$B$$" on "$$" gives ["", "A", " - ", "B", ""]; odd indexes are
            // token IDs whose values fill mergedValueList, even indexes after the first are
            // trimmed joiners ("-" and ""), and index advances after each joiner so both arrays
            // stay aligned at (5 - 1) / 2 = 2 entries.
            for (int i = 0; i < tokenGroups.Length; i++)
            {
                if (i != 0)
                {
                    if ((i % 2) == 0)
                    {
                        nextIncrement = true;
                        tokenList[index] = tokenGroups[i].Trim();
                    }
                    else
                    {
                        nextIncrement = false;
                        mergedValueList[index] = FormatData(fileMergeType, GetTokenValue(tokenGroups[i].Trim(), token, connStr));
                    }

                    if (nextIncrement)
                    {
                        index++;
                    }
                }
            }

            // Format merged value list based on seperator.
            string[] formatedMergedValueList = null;
            // The first token's value fixes the item count: later tokens with fewer parts
            // contribute empty text and extra parts are dropped. With A = "x||y" and B = "1||2"
            // the items become "x-1" and "y-2".
            for (int i = 0; i < mergedValueList.Length; i++)
            {
                string[] mergedVals = mergedValueList[i].Split(new string[] { "||" }, StringSplitOptions.None);
                if (i == 0)
                {
                    formatedMergedValueList = new string[mergedVals.Length];
                }
                for (int j = 0; j < formatedMergedValueList.Length; j++)
                {
                    formatedMergedValueList[j] = string.Format("{0}{1}{2}", formatedMergedValueList[j], j < mergedVals.Length ? mergedVals[j].Trim() : string.Empty, tokenList[i]);
                }
            }

            // Format value list based file merge type (html or text).
            if (fileMergeType == FileMergeType.HTML)
            {
                // HTML output wraps each item in <li> inside <ul> for bullets or <ol> for numbers.
                formatMergedStr.Append(bulletList ? "<ul>" : "<ol>");
                foreach (string formatedMergedValue in formatedMergedValueList)
                {
                    formatMergedStr.AppendFormat("<li>{0}</li>", formatedMergedValue.Trim());
                }
                formatMergedStr.Append(bulletList ? "</ul>" : "</ol>");
            }
            else
            {
                // Plain text starts each line with "*" or a 1-based number such as "2.", and a
                // blank line closes the list.
                index = 1;
                foreach (string formatedMergedValue in formatedMergedValueList)
                {
                    formatMergedStr.AppendFormat("{0} {1}", bulletList ? "*" : string.Format("{0}.", index.ToString()), formatedMergedValue.Trim());
                    formatMergedStr.AppendLine();
                    index++;
                }
                formatMergedStr.AppendLine();
            }

            return formatMergedStr.ToString();
        }

        /// <summary>
        /// Builds a table from a comma-separated block body whose entries are either
        /// "Header=$$TOKEN$$" or just "$$TOKEN$$"; each entry becomes a column and the "||" parts
        /// of its value become rows.
        /// </summary>
        public static string FormatTable(string multiValuesStr, string delimiterToken, Token token, FENNOLIN.BL.UT.Enums.FileMergeType fileMergeType, DbConnectionString connStr)
        {
            StringBuilder formatMergedStr = new StringBuilder();

            // Split total tokens into single token groups.
            string[] tokenGroups = multiValuesStr.Split(new char[] { ',' });

            // Get column headers.
            string[] tokenList = new string[tokenGroups.Length];
            string[] mergedValueList = new string[tokenGroups.Length];
            // A single '=' anywhere in the body turns on the header row for every column, and
            // columns without a header then show an empty heading.
            bool hasColumnHeaders = multiValuesStr.Contains("=");
            for (int i = 0; i < tokenGroups.Length; i++)
            {
                string[] tokens = tokenGroups[i].Split(new char[] { '=' });
                // An entry with exactly one '=' gives a header and a token; any other entry is
                // taken whole as the token with an empty header. Delimiters are stripped before
                // lookup, so "$$B$$" is looked up as "B".
                tokenList[i] = tokens.Length == 2 ? tokens[0].Trim() : string.Empty;
                string str = tokens.Length == 2 ? tokens[1].Trim() : tokenGroups[i].Trim();
                mergedValueList[i] = FormatData(fileMergeType, GetTokenValue(str.Replace(delimiterToken, "").Trim(), token, connStr));
            }

            // The row count is the largest number of "||" parts in any column, so shorter columns
            // leave null cells that are written as empty text below.
            int maxRows = 0;
            foreach (string mergedValue in mergedValueList)
            {
                maxRows = Math.Max(maxRows, mergedValue.Trim().Split(new string[] { "||" }, StringSplitOptions.None).Length);
            }

            string[,] formatedMergedValueList = null;
            // Cells are stored as [row, column]; "Name=$$A$$, Qty=$$B$$" with A = "x||y" and B =
            // "3" gives rows [x, 3] and [y, null].
            for (int i = 0; i < mergedValueList.Length; i++)
            {
                string[] mergedColumnValue = mergedValueList[i].Trim().Split(new string[] { "||" }, StringSplitOptions.None);
                if (i == 0) // Initialize 2D array with maximum size of table.
                {
                    formatedMergedValueList = new string[maxRows, mergedValueList.Length];
                }

                for (int j = 0; j < mergedColumnValue.Length; j++)
                {
                    formatedMergedValueList[j, i] = mergedColumnValue[j].Trim();
                }
            }

            // Format table based file merge type (html or text).
            if (fileMergeType == FileMergeType.HTML)
            {
                // Inline border styles sit on the table and on every header and data cell, so the
                // grid shows without any stylesheet.
                formatMergedStr.Append("<table style=\"border:1px solid black; border-collapse:collapse; width:100%\">");
                if (hasColumnHeaders)
                {
                    formatMergedStr.Append("<tr>");
                    foreach (string header in tokenList)
                    {
                        formatMergedStr.AppendFormat("<th style=\"border:1px solid black\">{0}</th>", header.Trim());
                    }
                    formatMergedStr.Append("</tr>");
                }

                for (int i = 0; i < formatedMergedValueList.GetLength(0); i++)
                {
                    formatMergedStr.Append("<tr>");
                    for (int j = 0; j < formatedMergedValueList.GetLength(1); j++)
                    {
                        formatMergedStr.AppendFormat("<td style=\"border:1px solid black\">{0}</td>", (formatedMergedValueList[i, j] ?? string.Empty).Trim());
                    }
                    formatMergedStr.Append("</tr>");
                }
                formatMergedStr.Append("</table>");
            }
            else
            {
                // Plain text renders pipe-separated rows such as "|Name|Qty|", "|x|3|" and "|y||",
                // followed by a blank line.
                if (hasColumnHeaders)
                {
                    foreach (string header in tokenList)
                    {
                        formatMergedStr.AppendFormat("|{0}", header.Trim());
                    }
                    formatMergedStr.Append("|");
                    formatMergedStr.AppendLine();
                }
                for (int i = 0; i < formatedMergedValueList.GetLength(0); i++)
                {
                    for (int j = 0; j < formatedMergedValueList.GetLength(1); j++)
                    {
                        formatMergedStr.AppendFormat("|{0}", (formatedMergedValueList[i, j] ?? string.Empty).Trim());
                    }
                    formatMergedStr.Append("|");
                    formatMergedStr.AppendLine();
                }
                formatMergedStr.AppendLine();
            }

            return formatMergedStr.ToString();
        }

        #region Private functions
        /// <summary>
        /// Looks only at the text before the opening delimiter, lowercased, testing each prefix in
        /// list order; on a match it stores that prefix in prefixStr, and when none matches
        /// prefixStr keeps its earlier value, which MergeInputs then does not read.
        /// </summary>
        private static bool HasMultiValues(string inputText, int startDelimIndex)
        {
            bool isMultiTokenList = false;
            foreach (string prefix in prefixList)
            {
                isMultiTokenList = inputText.Substring(0, startDelimIndex).ToLowerInvariant().Contains(prefix.Trim());
                if (isMultiTokenList)
                {
                    prefixStr = prefix;
                    break;
                }
            }

            return isMultiTokenList;
        }

        /// <summary>
        /// TokenParser splits the ID into name, separator, index and format; the provider returns
        /// the raw value for the name using the token's delimiter and set values; the value is then
        /// narrowed, kept literal or reformatted. A blank raw value is returned unchanged, and any
        /// exception is logged to both the error store and log4net, returning whatever value had
        /// been reached.
        /// </summary>
        private static string GetTokenValue(string tokenID, Token token, DbConnectionString connStr)
        {
            string tokenVal = string.Empty;
            try
            {
                TokenParser parser = new TokenParser(tokenID);

                tokenVal = ProviderBL.CreateMsgRetrProvider(connStr).GetTokenValue(parser.TokenName.Trim(), token.Delimiter, token.TokenSetValues);
                
                if (!string.IsNullOrWhiteSpace(tokenVal))
                {
                    // A value containing the separator is split and the part at TokenIndex is
                    // taken when the index parses, is below the part count and is not -1;
                    // otherwise the whole value stays. With separator ";" and index 1, "a;b;c"
                    // gives "b".
                    if (tokenVal.Trim().Contains(parser.TokenSeparator))
                    {
                        string[] splitWords = tokenVal.Split(new string[] { parser.TokenSeparator }, StringSplitOptions.None);
                        int i = 0;
                        if (!int.TryParse(parser.TokenIndex, out i))
                        {
                            i = -1;
                        }
                        if ((0 != splitWords.Length) && ((i < splitWords.Length) && (-1 != i)))
                        {
                            tokenVal = splitWords[i].Trim();
                        }
                    }

                    // The flag stays true when no excluded token matches. Names are compared
                    // without delimiters and ignoring case, and a match replaces the value with
                    // the excluded token text itself, which then skips date and URL handling.
                    bool inExcludedToken = true;
                    foreach (string excludedToken in token.ExcludedTokens)
                    {
                        if (parser.TokenName.ToUpperInvariant().Trim().Equals(excludedToken.Replace(token.Delimiter.Trim(), string.Empty).Trim().ToUpperInvariant()))
                        {
                            tokenVal = excludedToken.Trim();
                            inExcludedToken = false;
                            break;
                        }
                    }
                    log.DebugFormat("[GetTokenValue|405]{0} | {1}", tokenVal, inExcludedToken);

                    if (inExcludedToken)
                    {
                        foreach (string dateToken in token.DateTimeTokens)
                        {
                            if (parser.TokenName.Trim().Equals(dateToken.Trim()))
                            {
                                try
                                {
                                    // A trailing "A" or "P" gets an "M" appended, so "10:30 P"
                                    // parses as "10:30 PM".
                                    if (tokenVal.ToUpperInvariant().Trim().EndsWith("A") || tokenVal.ToUpperInvariant().Trim().EndsWith("P"))
                                    {
                                        tokenVal = string.Format("{0}M", tokenVal);
                                    }
                                    // The raw value is read as UTC and moved into the token's time
                                    // zone before formatting.
                                    DateTime dateTime = TimeZoneInfo.ConvertTimeFromUtc(Convert.ToDateTime(tokenVal), token.TimezoneInfo);
                                    if (!string.IsNullOrWhiteSpace(parser.TokenFormat))
                                    {
                                        tokenVal = dateTime.ToString(parser.TokenFormat, token.Culture);
                                    }
                                    else
                                    {
                                        // Without an explicit format, the culture's first
                                        // short-date ('d') and long-time ('T') patterns are used;
                                        // DATE_TIME is tested first because such a name also
                                        // contains DATE and TIME, and a name with none of them
                                        // keeps the converted value unformatted as text.
                                        string dateFormat = token.Culture.DateTimeFormat.GetAllDateTimePatterns('d')[0];
                                        string timeFormat = token.Culture.DateTimeFormat.GetAllDateTimePatterns('T')[0];
                                        if (parser.TokenName.ToUpperInvariant().Contains("DATE_TIME"))
                                        {
                                            tokenVal = dateTime.ToString(string.Format(string.Format("{0} {1}", dateFormat, timeFormat)), token.Culture);
                                        }
                                        else if (parser.TokenName.ToUpperInvariant().Contains("DATE"))
                                        {
                                            tokenVal = dateTime.ToString(dateFormat, token.Culture);
                                        }
                                        else if (parser.TokenName.ToUpperInvariant().Contains("TIME"))
                                        {
                                            tokenVal = dateTime.ToString(timeFormat, token.Culture);
                                        }
                                    }
                                    // Only the first matching date token is applied; a parse or
                                    // conversion failure is logged and leaves the value as it was,
                                    // apart from any added "M".
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    LoggerManager.LogError(connStr, ex, ErrorGroup.General, ErrorLevel.Error);
                                    break;
                                }
                            }
                        }

                        // Default delivery page url.
                        if (parser.TokenName.Equals("$$MESSAGE.DELIVERYPAGE.URL$$".Replace("$$", "")))
                        {
                            // Only the delivery-page token, compared without its "$$" marks,
                            // becomes a link, and only when its value is non-blank and not
                            // excluded.
                            tokenVal = GetDeliveryPageUrl(parser, tokenVal);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(connStr, ex, ErrorGroup.Token, ErrorLevel.Error);
                log.ErrorFormat("[GetTokenValue|450]Error: {0}", ex.ToString());
            }

            return tokenVal;
        }

        /// <summary>
        /// Encrypt the parameters for the delivery page.
        /// </summary>
        /// <param name="parser">$$MESSAGE.DELIVERYPAGE.URL$$.</param>
        /// <param name="tokenVal">Transmission ID</param>
        /// <returns>Delivery page URL.</returns>
        private static string GetDeliveryPageUrl(TokenParser parser, string tokenVal)
        {
            // Defaults apply unless TokenFormat supplies query-style pairs such as
            // "page=2&width=500"; keys match regardless of case and other keys are ignored.
            string page = "0";
            string width = "300";
            log.DebugFormat("[GetDeliveryPageUrl]Before parsed: {0}", tokenVal);
            if (!string.IsNullOrWhiteSpace(parser.TokenFormat))
            {
                var splt = parser.TokenFormat.Split('&');
                if (splt.Length > 0)
                {
                    foreach (var item in splt)
                    {
                        var splt2 = item.Split('=');
                        if (splt2.Length > 0)
                        {
                            if (splt2[0].Trim().ToLowerInvariant().Equals("page"))
                            {
                                page = splt2[1].Trim();
                            }
                            else if (splt2[0].Trim().ToLowerInvariant().Equals("width"))
                            {
                                width = splt2[1].Trim();
                            }
                        }
                    }
                }
            }

            // Value, page and width are packed into one query string, encrypted, and URL-encoded
            // so the cipher text survives as the data parameter of a relative link. Value "123"
            // with format "page=2" packs "id=123&page=2&width=300".
            var encryptStr = string.Format("id={0}&page={1}&width={2}", tokenVal, page, width);
            string inputHyperlink = string.Format("deliverypage.aspx?data={0}", HttpUtility.UrlEncode(FENNOLIN.Secure.InfoSecure.GARTEVIOEncrypt(encryptStr)));
            log.DebugFormat("[GetDeliveryPageUrl]After parsed: {0}", inputHyperlink);

            return inputHyperlink;
        }

        /// <summary>
        /// Applies the same index selection, exclusion and date conversion as GetTokenValue to a
        /// value the caller already holds, with no provider lookup, delivery-page handling or
        /// logging of its own. The blank-value check comes only before the date step, so separator
        /// selection and exclusion run on any value.
        /// </summary>
        public static string FormatToken(string tokenVal, Token token, TokenParser parser, DbConnectionString connStr)
        {
            if (tokenVal.Trim().Contains(parser.TokenSeparator))
            {
                string[] splitWords = tokenVal.Split(new string[] { parser.TokenSeparator }, StringSplitOptions.None);
                int i = 0;
                if (!int.TryParse(parser.TokenIndex, out i))
                {
                    i = -1;
                }
                if ((0 != splitWords.Length) && ((i < splitWords.Length) && (-1 != i)))
                {
                    tokenVal = splitWords[i].Trim();
                }
            }

            bool inExcludedToken = true;
            foreach (string excludedToken in token.ExcludedTokens)
            {
                if (parser.TokenName.ToUpperInvariant().Trim().Equals(excludedToken.Replace(token.Delimiter.Trim(), string.Empty).Trim().ToUpperInvariant()))
                {
                    tokenVal = excludedToken.Trim();
                    inExcludedToken = false;
                    break;
                }
            }

            // Date conversion follows the GetTokenValue rules: add "M" after a trailing A or P,
            // convert from UTC into the token's zone, then apply TokenFormat or the culture's
            // first 'd' and 'T' patterns.
            if (inExcludedToken && !string.IsNullOrWhiteSpace(tokenVal))
            {
                foreach (string dateToken in token.DateTimeTokens)
                {
                    if (parser.TokenName.Trim().Equals(dateToken.Trim()))
                    {
                        try
                        {
                            if (tokenVal.ToUpperInvariant().Trim().EndsWith("A") ||
                                tokenVal.ToUpperInvariant().Trim().EndsWith("P"))
                            {
                                tokenVal = string.Format("{0}M", tokenVal);
                            }
                            DateTime dateTime = TimeZoneInfo.ConvertTimeFromUtc(
                                                        Convert.ToDateTime(tokenVal),
                                                        token.TimezoneInfo);
                            if (!string.IsNullOrWhiteSpace(parser.TokenFormat))
                            {
                                tokenVal = dateTime.ToString(parser.TokenFormat, token.Culture);
                            }
                            else
                            {
                                string dateFormat =
                                    token.Culture.DateTimeFormat.GetAllDateTimePatterns('d')[0];
                                string timeFormat =
                                    token.Culture.DateTimeFormat.GetAllDateTimePatterns('T')[0];
                                if (parser.TokenName.ToUpperInvariant().Contains("DATE_TIME"))
                                {
                                    tokenVal =
                                        dateTime.ToString(
                                            string.Format(string.Format("{0} {1}", dateFormat, timeFormat)),
                                            token.Culture);
                                }
                                else if (
                                    parser.TokenName.ToUpperInvariant().Contains("DATE"))
                                {
                                    tokenVal = dateTime.ToString(dateFormat, token.Culture);
                                }
                                else if (
                                    parser.TokenName.ToUpperInvariant().Contains("TIME"))
                                {
                                    tokenVal = dateTime.ToString(timeFormat, token.Culture);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed conversion is logged and the value is returned unconverted.
                            LoggerManager.LogError(connStr, ex, ErrorGroup.General, ErrorLevel.Error);
                        }
                        break;
                    }
                }
            }

            return tokenVal;
        }

        /// <summary>
        /// Process the data based on file type(html or non html).
        /// </summary>
        /// <param name="type">The file type</param>
        /// <param name="data">The data to process.</param>
        /// <returns>The formatted data having \r \n filtered.</returns>
        private static string FormatData(FENNOLIN.BL.UT.Enums.FileMergeType type, string data, FENNOLIN.BL.UT.Enums.FormatTextType formatTextType = FormatTextType.Default)
        {
            string str = data;
            // TEXT and any other type pass the data through unchanged.
            switch (type)
            {
                case FENNOLIN.BL.UT.Enums.FileMergeType.TEXT:
                    {
                        break;
                    }
                case FENNOLIN.BL.UT.Enums.FileMergeType.HTML:
                    {
                        // HTML data gets a UTF-8 meta tag after a literal "<html>" tag, then a few
                        // entities are decoded and line breaks become <br/>; "\r\n" is replaced
                        // before "\n" so a Windows line end yields one <br/> with no stray
                        // carriage return.
                        str = str.Replace("<html>", "<html><meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\"/>").Trim();

                        str = str.Replace("&amp;", "&")
                                 .Replace("&#32;", " ")
                                 .Replace("&lt;", "<")
                                 .Replace("&gt;", ">")
                                 .Replace("\r\n", "<br/>")
                                 .Replace("\n", "<br/>").Trim();
                    }
                    break;
            }

            log.DebugFormat(string.Format("FormatData > Format Type: {0}, Data: {1}", formatTextType, str));
            // For file names the already formatted value also goes through
            // Helper.ReplaceInvalidFileNameChar; other text types keep it as is.
            if (formatTextType == FormatTextType.FileName)
            {
                str = Helper.ReplaceInvalidFileNameChar(str);
            }

            log.DebugFormat("FormatData > After Formatted, Data: " + str);
            return str;
        }
        #endregion Private functions
    }
}
