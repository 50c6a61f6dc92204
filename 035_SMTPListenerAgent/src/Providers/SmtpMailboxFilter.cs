using System;
using System.Linq;
using System.Threading.Tasks;
using SmtpServer.Mail;
using SmtpServer.Storage;
using SmtpServer;

namespace SMTPListenerAgent.Providers
{
    /// <summary>
    /// This class is responsible for validating the sender's mailbox and checking if the domain is allowed to send messages through this listener
    /// </summary>
    public class SmtpMailboxFilter : IMailboxFilter
    {
        private string[] _allowedIncomingDomains = null;
        private string[] _allowedOutgoingDomains = null;

        private bool _enableIncomingDomainFiltering = false;
        private bool _enableOutgoingDomainFiltering = false;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Receives an array of allowed domains through configuration and sets up filtering.
        /// </summary>
        /// <param name="allowedIncomingDomains">An array of domain strings</param>
        /// <param name="allowedOutgoingDomains">An array of domain strings</param>
        /// <param name="enableIncomingDomainFiltering">True/False, based on configuration</param>
        /// <param name="enableOutgoingDomainFiltering">True/False, based on configuration</param>
        public SmtpMailboxFilter(string[] allowedIncomingDomains, string[] allowedOutgoingDomains, bool enableIncomingDomainFiltering, bool enableOutgoingDomainFiltering)
        {
            // The arrays are kept by reference. Entries are compared exactly against a lowercased
            // host, so an entry with uppercase letters never matches.
            _allowedIncomingDomains = allowedIncomingDomains;
            _allowedOutgoingDomains = allowedOutgoingDomains;

            _enableIncomingDomainFiltering = enableIncomingDomainFiltering;
            _enableOutgoingDomainFiltering = enableOutgoingDomainFiltering;
        }

        /// <summary>
        /// Checks whether the sender's domain is allowed to send messages to this listener.
        /// </summary>
        Task<bool> IMailboxFilter.CanAcceptFromAsync(ISessionContext context, IMailbox from, int size, System.Threading.CancellationToken cancellationToken)
        {
            // Filtering is checked before the domain list is touched, so the arrays may be null
            // while filtering is off.
            if (!_enableIncomingDomainFiltering)
                return Task.FromResult(true); //automatically passes SenderMailboxFilter

            string domain = from.Host.ToLower();
            // When incoming filtering is enabled, an empty list accepts every sender. A null list
            // throws here.
            if (_allowedIncomingDomains.Count() >= 1)
            {
                if (_allowedIncomingDomains.Contains(domain))
                    return Task.FromResult(true); //This domain can be accepted by this listener
            }
            else
            {
                return Task.FromResult(true); //This listener doesn't have a domain filtering
            }

            return Task.FromResult(false);
        }
        /// <summary>
        /// Checks whether the recipient's domain is allowed to receive messages from this listener.
        /// </summary>
        Task<bool> IMailboxFilter.CanDeliverToAsync(ISessionContext context, IMailbox to, IMailbox from, System.Threading.CancellationToken cancellationToken)
        {
            if (!_enableOutgoingDomainFiltering)
                return Task.FromResult(true); //automatically passes RecipientMailboxFilter

            string domain = to.Host.ToLower();
            // Unlike the incoming check, an empty outgoing list rejects every recipient when
            // filtering is on. The list must not be null while filtering is enabled.
            if (_allowedOutgoingDomains.Contains(domain))
                return Task.FromResult(true); //This domain can be accepted by this listener

            return Task.FromResult(false);
        }
    }
}
