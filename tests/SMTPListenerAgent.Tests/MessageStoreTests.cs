/*
 * Tests SmtpMessageStore on its own and then inside a running SmtpServer on loopback. Each test
 * gets its own temporary inbox, created in the constructor and deleted with its contents in
 * Dispose, because xUnit makes a new instance for each test. The direct tests check that a message
 * lands byte for byte in one new .eml file, and that an unwritable inbox gives a failure reply
 * rather than an exception. The session test checks that a foreign sender is refused while an
 * accepted message keeps its recipients and attachment.
 */
using System;
using System.Buffers;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SmtpServer;
using SmtpServer.ComponentModel;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using SMTPListenerAgent.Providers;
using Xunit;

namespace SMTPListenerAgent.Tests
{
    public class MessageStoreTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps runs from sharing a directory.
        /// </summary>
        private readonly string _inbox = Path.Combine(Path.GetTempPath(), "smtplistener-test-" + Guid.NewGuid().ToString("N"));

        public MessageStoreTests() { Directory.CreateDirectory(_inbox); }
        public void Dispose() { Directory.Delete(_inbox, true); }

        [Fact]
        public void SaveAsync_WritesMessageBytesToNewEmlInInbox()
        {
            byte[] eml = Encoding.ASCII.GetBytes("From: a@example.com\r\nTo: b@example.com\r\nSubject: x\r\n\r\nbody\r\n");

            // Context and transaction are null, so only the message buffer is used.
            SmtpResponse response = new SmtpMessageStore(_inbox)
                .SaveAsync(null, null, new ReadOnlySequence<byte>(eml), CancellationToken.None).Result;

            Assert.Same(SmtpResponse.Ok, response);
            string file = Assert.Single(Directory.GetFiles(_inbox));
            // Thirty-six hex digits and hyphens is a GUID in its default form, so each message
            // gets its own file name.
            Assert.Matches(@"^[0-9a-f-]{36}\.eml$", Path.GetFileName(file));
            Assert.Equal(eml, File.ReadAllBytes(file));
        }

        [Fact]
        public void SaveAsync_AnswersFailureWhenTheInboxCannotBeWritten()
        {
            byte[] eml = Encoding.ASCII.GetBytes("From: a@example.com\r\nTo: b@example.com\r\nSubject: x\r\n\r\nbody\r\n");

            // This subdirectory is never created, so the write cannot succeed.
            SmtpResponse response = new SmtpMessageStore(Path.Combine(_inbox, "missing"))
                .SaveAsync(null, null, new ReadOnlySequence<byte>(eml), CancellationToken.None).Result;

            Assert.NotEqual(SmtpReplyCode.Ok, response.ReplyCode);
        }

        // The listener's job over loopback: the store, filter and authenticator registered as
        // SMTPListener.SetupSmtpServer registers them; one message to two recipients with an
        // attachment is stored, a sender from a domain outside the allow-list is refused.
        [Fact]
        public void SmtpSession_StoresAcceptedMessage_RefusesFilteredSender()
        {
            // Binding to port 0 lets the system pick a free port, which is read back and released
            // for the server.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var options = new SmtpServerOptionsBuilder().ServerName("localhost")
                .CommandWaitTimeout(TimeSpan.FromSeconds(10)).Port(port).Build();
            var services = new ServiceProvider();
            services.Add((IMessageStore)new SmtpMessageStore(_inbox));
            services.Add((IMailboxFilter)new SmtpMailboxFilter(new[] { "example.com" }, new[] { "example.com" }, true, true));
            services.Add((SmtpServer.Authentication.IUserAuthenticator)new SmtpUserAuthenticator("u", "p"));
            var server = new SmtpServer.SmtpServer(options, services);
            var cts = new CancellationTokenSource();
            var running = server.StartAsync(cts.Token);
            try
            {
                using (var client = new SmtpClient("127.0.0.1", port))
                {
                    var mail = new MailMessage("alice@example.com", "fax1@example.com", "Fax", "Please fax the attachment.");
                    mail.To.Add("fax2@example.com");
                    mail.Attachments.Add(new Attachment(new MemoryStream(Encoding.ASCII.GetBytes("%PDF-1.4")), "page.pdf", "application/pdf"));
                    client.Send(mail);

                    // The refused sender makes SmtpClient throw, and nothing more reaches the
                    // inbox.
                    Assert.Throws<SmtpException>(() => client.Send("mallory@evil.test", "fax1@example.com", "Fax", "x"));
                }

                // Exactly one file is expected, the accepted message, with both recipients in its
                // To header.
                var stored = MimeKit.MimeMessage.Load(Assert.Single(Directory.GetFiles(_inbox)));
                Assert.Equal(new[] { "fax1@example.com", "fax2@example.com" }, stored.To.Mailboxes.Select(m => m.Address));
                Assert.Equal("page.pdf", ((MimeKit.MimePart)Assert.Single(stored.Attachments)).FileName);
            }
            finally
            {
                // This runs even when an assertion fails, so the port is freed, and the wait is
                // capped at five seconds.
                server.Shutdown();
                running.Wait(5000);
            }
        }
    }
}
