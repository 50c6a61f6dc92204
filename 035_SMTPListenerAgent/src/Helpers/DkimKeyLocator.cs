/*
 * Resolves DKIM public keys for MimeKit's signature check by querying the TXT record named
 * selector._domainkey.domain with DnsClient and turning its value into a BouncyCastle key through
 * the base class's GetPublicKey. LocatePublicKey looks for "dns/txt" in the colon-separated method
 * list and hands off to DnsLookup. The async variant runs that same synchronous path on the thread
 * pool. Parsed keys are kept per TXT name, so later messages with the same selector and domain
 * skip DNS.
 */
using DnsClient;
using MimeKit.Cryptography;
using Org.BouncyCastle.Crypto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SMTPListenerAgent.Helpers
{//This class uses DNS lookups to find DKIM keys based on selector and domain
 //It provides both synchronous and asynchronous methods to locate the public key, and includes caching to avoid redundant DNS queries for the same selector and domain combination.
    class DkimKeyLocator : DkimPublicKeyLocatorBase
    {
        /// <summary>
        /// Keyed by the full TXT name; this class only ever adds entries, so a key stays cached for
        /// the lifetime of the locator.
        /// </summary>
        readonly Dictionary<string, AsymmetricKeyParameter> cache;
        readonly LookupClient lookupClient;

        public DkimKeyLocator()
        {
            cache = new Dictionary<string, AsymmetricKeyParameter>();
            lookupClient = new LookupClient();
        }
        AsymmetricKeyParameter DnsLookup(string domain, string selector, CancellationToken cancellationToken)
        {
          string txtDomain = selector + "._domainkey." + domain;

          AsymmetricKeyParameter publicKey;

          if (cache.TryGetValue(txtDomain, out publicKey))
            return publicKey;

          // do the dns query
          var answer = lookupClient.Query(txtDomain, QueryType.TXT, QueryClass.IN).Answers.TxtRecords();

          if (answer == null || !answer.Any())
          {
            throw new Exception(string.Format("No DKIM TXT record found for {0}", txtDomain));
          }

          // Only the first TXT record is used, and its character strings are joined without
          // separators, since long key values are split across several strings.
          var txtValue = string.Join("", answer.First().Text);

          log.DebugFormat("DKIM TXT record for {0}: {1}", txtDomain, txtValue);

          publicKey = GetPublicKey(txtValue);

          // The key is cached only after GetPublicKey returns, so a record that fails to parse is
          // queried again next time.
          cache.Add(txtDomain, publicKey);

          return publicKey;
        }

        public override AsymmetricKeyParameter LocatePublicKey(string methods, string domain, string selector, CancellationToken cancellationToken = default(CancellationToken))
        {
            // An empty list, or one without an exact "dns/txt" entry, falls through to the
            // NotSupportedException below.
            string[] values = methods.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string method in values)
            {
                if (method == "dns/txt")
                    return DnsLookup(domain, selector, cancellationToken);
            }

            throw new NotSupportedException(string.Format("{0} does not include any supported lookup methods.", methods));
        }

        public override Task<AsymmetricKeyParameter> LocatePublicKeyAsync(string methods, string domain, string selector, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.Run(() => { return LocatePublicKey(methods, domain, selector, cancellationToken); }, cancellationToken);
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
