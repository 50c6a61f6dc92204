// Stands in for ARSoft.Tools.Net's DNS resolver (ARSoft.Tools.Net.Dns): the TXT, address and MX
// lookups the SPF check needs, answered by DnsClient through the machine's name servers.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DnsClient;

namespace ARSoft.Tools.Net.Dns
{
    /// <summary>Lookups used by the SPF check; a failed query throws.</summary>
    public interface IDnsResolver
    {
        List<string> ResolveTxt(string name);
        List<IPAddress> ResolveHost(string name);
        List<string> ResolveMx(string name);
    }

    /// <summary>Resolver over the system's name servers; Default is the one a new SpfValidator uses.</summary>
    public class DnsStubResolver : IDnsResolver
    {
        public static IDnsResolver Default { get; set; } = new DnsStubResolver();

        private readonly LookupClient _client = new LookupClient();

        public List<string> ResolveTxt(string name)
        {
            return Query(name, QueryType.TXT).Answers.TxtRecords().Select(t => string.Concat(t.Text)).ToList();
        }

        public List<IPAddress> ResolveHost(string name)
        {
            var answers = Query(name, QueryType.A).Answers.ARecords().Select(a => a.Address).ToList();
            answers.AddRange(Query(name, QueryType.AAAA).Answers.AaaaRecords().Select(a => a.Address));
            return answers;
        }

        public List<string> ResolveMx(string name)
        {
            return Query(name, QueryType.MX).Answers.MxRecords().OrderBy(m => m.Preference).Select(m => m.Exchange.Value.TrimEnd('.')).ToList();
        }

        private IDnsQueryResponse Query(string name, QueryType type)
        {
            var response = _client.Query(name, type);
            if (response.HasError && response.Header.ResponseCode != DnsHeaderResponseCode.NotExistentDomain)
            {
                throw new DnsResponseException(response.ErrorMessage);
            }
            return response;
        }
    }
}
