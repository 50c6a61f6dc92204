/*
 * Decides whether a saved message passes SPF. It loads the .eml with MimeKit, takes the sender
 * domain from the first From address and the client IP from the Received header, then fetches that
 * domain's v=spf1 TXT record and walks its terms left to right in RecursiveCheck. The include,
 * redirect and mx terms recurse or fan out while sharing one ref counter, so DNS-costing terms
 * across all nested records are capped together at MaxDnsLookups. The outcome comes back through
 * ref pass and matchDetail. Any exception in loading, extraction or the top-level fetch is logged
 * and returned as false.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using DnsClient;
using DnsClient.Protocol;
using MimeKit;
using System.Text.RegularExpressions;

namespace SMTPListenerAgent.Validation
{
    public class SpfValidator
    {
        /// <summary>
        /// Serves two limits: the shared count of DNS-costing terms and, separately, the nesting
        /// depth of include and redirect recursion in RecursiveCheck.
        /// </summary>
        private const int MaxDnsLookups = 10; // RFC 7208 §4.6.4 — max DNS-querying mechanisms
        /// <summary>
        /// Checks if the sender's IP address is authorized by the SPF record of the sender domain.
        /// </summary>
        /// <param name="emlFilePath">Path to the received email</param>
        /// <returns>True if SPF authentication is successful for the sender domain.</returns>

        public static bool ValidateSpf(string emlFilePath)
        {
            try
            {
                MimeMessage message = MimeMessage.Load(emlFilePath);
                string senderDomain = ExtractSenderDomain(message);
                string senderIP = ExtractSenderIP(message);
                string spfRecord = RetrieveSpfRecord(senderDomain);

                // §4.6.4 — shared lookup counter across the whole evaluation,
                // nested include:/redirect= records included.
                int resolved = 0;
                bool pass = false;
                string matchDetail = string.Empty;
                // Depth and resolved both start at 0; the top-level TXT fetch above is not counted
                // against the limit.
                RecursiveCheck(senderIP, senderDomain, spfRecord, ref resolved, ref pass, ref matchDetail, 0);

                if (pass)
                    log.InfoFormat("SPF passed for {0} from IP {1} (matched: {2})", senderDomain, senderIP, matchDetail);
                else
                    log.WarnFormat("SPF failed for {0} from IP {1}", senderDomain, senderIP);
                return pass;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error checking SPF: {0}", ex.Message);
                return false;
            }
        }
        private static string ExtractSenderDomain(MimeMessage message)
        {
            string senderProviderByMime = message.From.Mailboxes.FirstOrDefault()?
                .Address.Split('@')
                .LastOrDefault();

            if (senderProviderByMime == null)
                throw new Exception("Error retrieving SPF record: sender domain incorrect.");

            return senderProviderByMime;
        }

        private static string ExtractSenderIP(MimeMessage message)
        {
            // The HeaderList indexer gives the value of the first Received header only, so later
            // Received headers are never examined.
            var receivedHeader = message.Headers["Received"];

            if (string.IsNullOrWhiteSpace(receivedHeader))
                throw new Exception("Received header non existent.");

            // The connecting address is the last bracketed literal of the "from" clause, after any client-given name.
            var byClause = Regex.Match(receivedHeader, @"\sby\s", RegexOptions.IgnoreCase);
            string fromClause = byClause.Success ? receivedHeader.Substring(0, byClause.Index) : receivedHeader;
            var match = Regex.Match(fromClause, @"\[([^\[\]]*)\]", RegexOptions.RightToLeft); //Extracts the IP address [SMTP Received IP]
            if (match.Success)
            {
                string ip = match.Groups[1].Value;
                // Strips the address-literal tag so "[IPv6:2001:db8::1]" yields "2001:db8::1",
                // which IPAddress.Parse in the range and A checks can read.
                if (ip.StartsWith("IPv6:", StringComparison.OrdinalIgnoreCase))
                    ip = ip.Substring(5);
                return ip; //IP address extracted
            }
            else
                throw new Exception("Failed to find sender's IP address.");
        }

        private static string RetrieveSpfRecord(string domain)
        {
            try
            {
                var lookup = new LookupClient();
                var txtRecords = lookup.Query(domain, QueryType.TXT, QueryClass.IN)
                    .Answers.TxtRecords();

                // This throw is caught and rewrapped below, giving "Error retrieving SPF record:
                // DNS does not have TXT records."
                if (txtRecords == null || !txtRecords.Any())
                    throw new Exception("DNS does not have TXT records.");

                log.DebugFormat("TXT records found for {0}", domain);

                foreach (var record in txtRecords)
                {
                    // A TXT record may carry several character strings; they are concatenated
                    // without separators before the prefix test.
                    string txtValue = string.Join("", record.Text);
                    // The first record starting with "v=spf1" wins, and other TXT records on the
                    // domain are skipped. The prefix test is case-sensitive.
                    if (txtValue.StartsWith("v=spf1")) 
                    {
                        return txtValue; 
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error retrieving SPF record: " + ex.Message);
            }

            // Reached only when TXT records exist but none starts with "v=spf1"; this throw sits
            // outside the try, so it is not rewrapped.
            throw new Exception("No SPF record found for the domain.");
        }

        // Evaluates the mechanisms of an SPF record in order. A matching
        // mechanism with the '+' qualifier sets `pass` and `matchDetail`; a
        // matching mechanism with another qualifier stops the evaluation and
        // `pass` stays false. For include:<domain> only a Pass of the included
        // record counts as a match (RFC 7208 §5.2).
        private static void RecursiveCheck(string senderIP, string senderDomain, string spfRecord, ref int resolved, ref bool pass, ref string matchDetail, int depth)
        {
            // Each include or redirect adds one level, so this guard cuts off deep nesting even
            // while the shared counter is under the limit. Returning leaves pass unchanged.
            if (depth > MaxDnsLookups)
            {
                log.WarnFormat("SPF: exceeded max DNS lookup depth ({0})", MaxDnsLookups);
                return;
            }

            string[] mechanisms = spfRecord.Split(' ');

            foreach (var mech in mechanisms)
            {
                if (pass) break;

                string token = mech.Trim();
                if (string.IsNullOrEmpty(token) || token == "v=spf1")
                    continue;

                // Strip qualifier; default is '+'. RFC 7208 §4.6.1.
                char q = '+';
                // For "-all" the qualifier becomes '-' and the token becomes "all"; "include:x"
                // has no sign and keeps the default '+'.
                if (token[0] == '+' || token[0] == '-' || token[0] == '~' || token[0] == '?')
                {
                    q = token[0];
                    token = token.Substring(1);
                }

                // ip4/ip6 literal and CIDR — no DNS cost.
                if (token.StartsWith("ip4:"))
                {
                    string ipBlock = token.Substring(4);
                    try
                    {
                        // Parse errors from a malformed block or sender IP are caught below and
                        // logged at debug level. Evaluation then moves on to the next term instead
                        // of failing.
                        if (IsIPv4InRange(senderIP, ipBlock))
                        {
                            // Any match ends evaluation. A '+' passes, and a '-' records the
                            // negative detail. A '~' or '?' leaves matchDetail empty. In every
                            // non-'+' case, pass stays false.
                            if (q == '+') { pass = true; matchDetail = "ip4:" + ipBlock; }
                            else if (q == '-') matchDetail = "-ip4:" + ipBlock;
                            break;
                        }
                    }
                    catch (Exception ex) { log.DebugFormat("Error in SPF check for ip4:{0}: {1}", ipBlock, ex.Message); }
                }
                else if (token.StartsWith("ip6:"))
                {
                    string ipBlock = token.Substring(4);
                    try
                    {
                        if (IsIPv6InRange(senderIP, ipBlock))
                        {
                            if (q == '+') { pass = true; matchDetail = "ip6:" + ipBlock; }
                            else if (q == '-') matchDetail = "-ip6:" + ipBlock;
                            break;
                        }
                    }
                    catch (Exception ex) { log.DebugFormat("Error in SPF check for ip6:{0}: {1}", ipBlock, ex.Message); }
                }
                // a[:<domain>]  — one DNS query (RFC 7208 §5.3)
                else if (token == "a" || token.StartsWith("a:"))
                {
                    // The counter is raised before the query runs, so the eleventh DNS-costing
                    // term returns at once with pass unchanged. No later term in this record is
                    // evaluated after that.
                    resolved++;
                    if (resolved > MaxDnsLookups)
                    {
                        log.Warn("SPF: exceeded max DNS lookups (10)");
                        return;
                    }
                    // A bare "a" targets senderDomain, which inside an include or redirect is the
                    // included domain, not the original sender's.
                    string aDomain = token == "a" ? senderDomain : token.Substring(2);
                    try
                    {
                        if (CheckARecords(senderIP, aDomain))
                        {
                            if (q == '+') { pass = true; matchDetail = "a:" + aDomain; }
                            else if (q == '-') matchDetail = "-a:" + aDomain;
                            break;
                        }
                    }
                    catch (Exception ex) { log.DebugFormat("Error in SPF check for a:{0}: {1}", aDomain, ex.Message); }
                }
                // mx[:<domain>]  — 1 + N A-lookups (RFC 7208 §5.4)
                else if (token == "mx" || token.StartsWith("mx:"))
                {
                    resolved++;
                    if (resolved > MaxDnsLookups)
                    {
                        log.Warn("SPF: exceeded max DNS lookups (10)");
                        return;
                    }
                    string mxDomain = token == "mx" ? senderDomain : token.Substring(3);
                    try
                    {
                        // The mx term itself costs one lookup, and CheckMxRecords adds one per MX
                        // host it tries. A domain with two MX hosts that both miss therefore costs
                        // three.
                        if (CheckMxRecords(senderIP, mxDomain, ref resolved))
                        {
                            if (q == '+') { pass = true; matchDetail = "mx:" + mxDomain; }
                            else if (q == '-') matchDetail = "-mx:" + mxDomain;
                            break;
                        }
                    }
                    catch (Exception ex) { log.DebugFormat("Error in SPF check for mx:{0}: {1}", mxDomain, ex.Message); }
                }
                // include:<target>  — 1 TXT lookup + recursion (RFC 7208 §5.2)
                else if (token.StartsWith("include:"))
                {
                    resolved++;
                    if (resolved > MaxDnsLookups)
                    {
                        log.Warn("SPF: exceeded max DNS lookups (10)");
                        return;
                    }
                    string target = token.Substring(8);
                    try
                    {
                        string includedRecord = RetrieveSpfRecord(target);
                        bool innerPass = false;
                        string innerDetail = string.Empty;
                        // The included record is judged with fresh pass and detail values, so only
                        // its pass counts as a match here. Its fails and soft fails just let the
                        // outer loop continue, and the counter stays shared.
                        RecursiveCheck(senderIP, target, includedRecord, ref resolved, ref innerPass, ref innerDetail, depth + 1);
                        if (innerPass)
                        {
                            if (q == '+') { pass = true; matchDetail = "include:" + target; }
                            else matchDetail = q + "include:" + target;
                            break;
                        }
                    }
                    catch (Exception ex) { log.DebugFormat("Error in SPF check for include:{0}: {1}", target, ex.Message); }
                }
                // redirect=<target>  — 1 TXT lookup, applies to default domain (RFC 7208 §6.1)
                else if (token.StartsWith("redirect="))
                {
                    resolved++;
                    if (resolved > MaxDnsLookups)
                    {
                        log.Warn("SPF: exceeded max DNS lookups (10)");
                        return;
                    }
                    string target = token.Substring(9);
                    try
                    {
                        string redirected = RetrieveSpfRecord(target);
                        // Unlike include, the outer pass and matchDetail are handed straight
                        // through, so the redirected record's outcome becomes this record's
                        // outcome.
                        RecursiveCheck(senderIP, target, redirected, ref resolved, ref pass, ref matchDetail, depth + 1);
                    }
                    catch (Exception ex) { log.DebugFormat("Error in SPF check for redirect={0}: {1}", target, ex.Message); }
                    // Returns even when the redirect lookup fails, so terms written after
                    // redirect= are never evaluated.
                    return;
                }
                // all — final default. No DNS cost (RFC 7208 §5.1).
                else if (token == "all")
                {
                    // "+all" or a bare "all" passes any sender that reached this term. "-all",
                    // "~all" and "?all" end evaluation with pass false and the qualifier kept in
                    // matchDetail.
                    if (q == '+') { pass = true; matchDetail = "+all"; break; }
                    else matchDetail = q + "all";
                    break;
                }
            }
        }
        private static bool CheckARecords(string senderIP, string domain)
        {
            var lookup = new LookupClient();
            IPAddress senderAddress = IPAddress.Parse(senderIP);

            // Check the correct record type based on the IP family
            if (senderAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) // IPv4
            {
                // 1. Query for "A" records (IPv4)
                var aQuery = lookup.Query(domain, QueryType.A, QueryClass.IN);
                var aRecords = aQuery.Answers.ARecords();

                if (aRecords.Any(record => record.Address.Equals(senderAddress)))
                    return true;
            }
            else if (senderAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6) // IPv6
            {
                // 2. Query for "AAAA" records (IPv6)
                var aaaaQuery = lookup.Query(domain, QueryType.AAAA, QueryClass.IN);
                var aaaaRecords = aaaaQuery.Answers.AaaaRecords();

                if (aaaaRecords.Any(record => record.Address.Equals(senderAddress)))
                    return true;
            }

            // Only the record type matching the sender's address family is queried, so an IPv4
            // sender is never compared against AAAA records. Any other family returns false
            // without a query.
            return false;
        }

        // RFC 7208 §5.4 — `mx[:<domain>]` resolves every MX host of <domain>, then
        // checks whether senderIP matches the A/AAAA address of any of the hosts.
        // The bounded A/AAAA sub-lookup happens under the same shared counter so
        // the combined total of MX + A queries stays capped at MaxDnsLookups.
        private static bool CheckMxRecords(string senderIP, string domain, ref int resolved)
        {
            var lookup = new LookupClient();
            var mxQuery = lookup.Query(domain, QueryType.MX, QueryClass.IN);
            var mxRecords = mxQuery.Answers.MxRecords();

            foreach (var record in mxRecords)
            {
                // Each MX host is counted before its address lookup, and past the limit this
                // returns false. Because resolved then stays above the limit, the next DNS-costing
                // term in RecursiveCheck returns at once.
                resolved++;
                if (resolved > MaxDnsLookups)
                {
                    log.Warn("SPF: exceeded max DNS lookups (10) during MX resolution");
                    return false;
                }

                // Exchange.Value is the MX host name as returned by DNS. It is checked against the
                // sender IP with one A or AAAA query.
                if (CheckARecords(senderIP, record.Exchange.Value))
                    return true;
            }

            return false;
        }

        private static bool IsIPv4InRange(string ipAddress, string ipRange)
        {
            IPAddress parsedIp = IPAddress.Parse(ipAddress);
            if (parsedIp.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                return false;

            string[] parts = ipRange.Split('/');
            IPAddress rangeIp = IPAddress.Parse(parts[0]);
            // Without a "/n" suffix the block is a single address, /32; an IPv6 sender never
            // reaches this point.
            int prefixLength = parts.Length > 1 ? int.Parse(parts[1]) : 32;

            byte[] rangeBytes = rangeIp.GetAddressBytes();
            byte[] maskBytes = new byte[4];

            // Calculate subnet mask
            for (int i = 0; i < 4; i++)
            {
                // Builds the mask byte by byte. For /20 the bytes are 255 and 255, then 255 << 4
                // cast to byte, which is 240, then 255 << 8 cast to byte, which is 0. The result
                // is 255.255.240.0.
                if (prefixLength >= 8)
                {
                    maskBytes[i] = 255;
                    prefixLength -= 8;
                }
                else
                {
                    maskBytes[i] = (byte)(255 << (8 - prefixLength));
                    prefixLength = 0;
                }
            }

            byte[] ipBytes = parsedIp.GetAddressBytes();
            for (int i = 0; i < 4; i++)
            {
                if ((ipBytes[i] & maskBytes[i]) != (rangeBytes[i] & maskBytes[i]))
                    return false;
            }

            return true;
        }

        private static bool IsIPv6InRange(string ipAddress, string ipRange)
        {
            IPAddress parsedIp = IPAddress.Parse(ipAddress);
            if (parsedIp.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
                return false;

            string[] parts = ipRange.Split('/');
            IPAddress rangeIp = IPAddress.Parse(parts[0]);
            // Without a suffix the block is a single /128 address; an IPv4 sender never reaches
            // this point.
            int prefixLength = parts.Length > 1 ? int.Parse(parts[1]) : 128;

            byte[] ipBytes = parsedIp.GetAddressBytes();
            byte[] rangeBytes = rangeIp.GetAddressBytes();

            // Whole bytes are compared exactly while at least 8 prefix bits remain. For /36, bytes
            // 0 to 3 must be equal, and byte 4 is compared under mask 240.
            for (int i = 0; i < 16; i++)
            {
                if (prefixLength >= 8)
                {
                    if (ipBytes[i] != rangeBytes[i])
                        return false;
                    prefixLength -= 8;
                }
                else
                {
                    // A prefix that ends on a byte boundary, such as /32, reaches zero here, so
                    // comparison stops after the full bytes and ignores the rest of the address.
                    if (prefixLength <= 0)
                        break;
                    byte mask = (byte)(255 << (8 - prefixLength));
                    if ((ipBytes[i] & mask) != (rangeBytes[i] & mask))
                        return false;
                    prefixLength = 0;
                }
            }
            return true;
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
