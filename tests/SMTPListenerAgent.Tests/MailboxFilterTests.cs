/*
 * Drives SmtpMailboxFilter's sender and recipient checks with rows of a switch, a comma-separated
 * allow-list, a mailbox host and the expected verdict. The rows show that the two checks differ on
 * an empty allow-list: every sender is accepted, but every recipient is refused.
 */
using System.Threading;
using SmtpServer.Mail;
using SmtpServer.Storage;
using SMTPListenerAgent.Providers;
using Xunit;

namespace SMTPListenerAgent.Tests
{
    public class MailboxFilterTests
    {
        [Theory]
        [InlineData(false, "", "evil.test", true)]                 // filtering off: any sender
        [InlineData(true, "example.com,localhost", "localhost", true)]
        [InlineData(true, "example.com", "EXAMPLE.com", true)]     // sender host compared lower-cased
        [InlineData(true, "example.com", "evil.test", false)]
        [InlineData(true, "", "evil.test", true)]                  // empty allow-list: no filtering
        public void CanAcceptFrom(bool enabled, string allowed, string senderHost, bool expected)
        {
            // The constructor arguments go sender list, recipient list, sender switch, recipient
            // switch, and the recipient side is off here.
            IMailboxFilter filter = new SmtpMailboxFilter(Split(allowed), new string[0], enabled, false);

            // The session context is null and the size is 0, so only the sender's host is judged.
            Assert.Equal(expected, filter.CanAcceptFromAsync(null, new Mailbox("alice", senderHost), 0, CancellationToken.None).Result);
        }

        [Theory]
        [InlineData(false, "", "evil.test", true)]                 // filtering off: any recipient
        [InlineData(true, "example.com,localhost", "example.com", true)]
        [InlineData(true, "example.com", "Example.COM", true)]
        [InlineData(true, "example.com", "evil.test", false)]
        [InlineData(true, "", "example.com", false)]               // empty allow-list refuses every recipient
        public void CanDeliverTo(bool enabled, string allowed, string recipientHost, bool expected)
        {
            IMailboxFilter filter = new SmtpMailboxFilter(new string[0], Split(allowed), false, enabled);

            Assert.Equal(expected, filter.CanDeliverToAsync(null, new Mailbox("fax", recipientHost), new Mailbox("alice", "example.com"), CancellationToken.None).Result);
        }

        /// <summary>
        /// An empty string would split into one empty entry, so it becomes an empty list instead.
        /// </summary>
        private static string[] Split(string list) => list.Length == 0 ? new string[0] : list.Split(',');
    }
}
