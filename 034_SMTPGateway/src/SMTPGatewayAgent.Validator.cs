/*
 * Finds the sending IPv4 address and checks it with SPF against the sender's domain. The last
 * dotted quad found in the Received header replaces the supplied address. The domain is the text
 * after the first '@', so "a@b@c" gives "b".
 */
using ARSoft.Tools.Net.Dns;
using ARSoft.Tools.Net.Spf;
using System.Net;
using System.Text.RegularExpressions;

namespace SMTPGateway
{
    public class Validator
    {
        public static SpfQualifier SPFValidator(string ipAddress, string senderEmail, string receivedHeader)
        {

            var rege = new Regex(@"(.|\n  )*([^\d](\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}))+", RegexOptions.Multiline);
            var match = rege.Matches(receivedHeader);
            if (match.Count > 0)
            {
                // Group 3 is the bare address without the non-digit before it; the last match's
                // final capture wins.
                var tt = match[match.Count - 1].Groups[3];
                ipAddress = tt.Captures[tt.Captures.Count - 1].Value;
            }

            var parts = senderEmail.Split('@');
            // Without an '@' the result is None, before any address is parsed.
            if (parts.Length < 2)
                return SpfQualifier.None;
            var domain = parts[1];

            // Parse throws if no usable address was supplied or found.
            var ip = IPAddress.Parse(ipAddress);

            var r = new SpfValidator().CheckHost(ip, domain, senderEmail, true);

            return r.Result;
        }
    }
}
