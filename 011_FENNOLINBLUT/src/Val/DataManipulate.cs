using System.Collections.Generic;
using System.Text.RegularExpressions;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.Entity.Msg;

namespace FENNOLIN.BL.UT.Val
{
    /// <summary>
    /// Text conversions of addresses for the pages: passwords hidden, notice lists parsed.
    /// </summary>
    public static class DataManipulate
    {
        /// <summary>
        /// Masks the value after "key=" (up to ';', '&amp;' or a blank), e.g. "ftp://h;pwd=x1" with
        /// "pwd" gives "ftp://h;pwd=****".
        /// </summary>
        public static string HidePassword(this string text, string key)
        {
            return Regex.Replace(text ?? string.Empty, Regex.Escape(key) + @"=[^;&\s]*", key + "=****", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The notice addresses of a recipient (e-mails separated by ';' or ','), as e-mail notices.
        /// </summary>
        public static List<OBNotify> GetNotifyAddrList(string addresses)
        {
            var list = new List<OBNotify>();
            foreach (string addr in addresses.Split(new[] { ';', ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var parser = new EmailParser(addr.Trim());
                list.Add(new OBNotify() { AddressTypeID = (int)FENNOLIN.Entity.Types.AddressType.Email, DisplayAddress = parser.DisplayAddr, CanonicalAddress = parser.CanonicalAddr });
            }
            return list;
        }
    }
}
