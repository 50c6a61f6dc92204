using System;
using System.IO;
using System.Reflection;
using MimeKit;
using MimeKit.Cryptography;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using SMTPListenerAgent.Validation;
using Xunit;

namespace SMTPListenerAgent.Tests
{
    public class ValidatorTests : IDisposable
    {
        private readonly string _eml = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".eml");

        public void Dispose() { File.Delete(_eml); }

        // SpfValidator looks records up through a LookupClient of its own; the SPF record is fed to
        // its evaluation step (RecursiveCheck) directly, with mechanisms that need no DNS query.
        [Theory]
        [InlineData("v=spf1 ip4:192.0.2.0/24 -all", "192.0.2.77", true, "ip4:192.0.2.0/24")]
        [InlineData("v=spf1 ip4:198.51.100.0/20 -all", "198.51.111.1", true, "ip4:198.51.100.0/20")]   // mask inside a byte
        [InlineData("v=spf1 ip4:198.51.100.0/20 -all", "198.51.112.1", false, "-all")]
        [InlineData("v=spf1 -ip4:192.0.2.5 +all", "192.0.2.5", false, "-ip4:192.0.2.5")]               // first match decides
        [InlineData("v=spf1 ip4:192.0.2.0/24 ~all", "203.0.113.9", false, "~all")]
        [InlineData("v=spf1  ip6:2001:db8::/32 -all", "2001:db8:1::25", true, "ip6:2001:db8::/32")]
        [InlineData("v=spf1 ip6:2001:db8::/32 -all", "192.0.2.1", false, "-all")]                       // IPv4 sender, IPv6 block
        [InlineData("v=spf1 +all", "203.0.113.9", true, "+all")]
        public void Spf_RecordVerdict(string record, string senderIp, bool expected, string expectedDetail)
        {
            object[] args = { senderIp, "example.com", record, 0, false, string.Empty, 0 };

            typeof(SpfValidator).GetMethod("RecursiveCheck", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

            Assert.Equal(expected, (bool)args[4]);
            Assert.Equal(expectedDetail, (string)args[5]);
        }

        // The connecting address is the last bracketed literal before "by"; a client's address
        // literal as its name comes first, and an IPv6 literal carries the "IPv6:" tag.
        [Theory]
        [InlineData("from client.example.com (client.example.com [192.0.2.44]) by mx.local with ESMTP", "192.0.2.44")]
        [InlineData("from [10.0.0.1] (client.example.com [192.0.2.44]) by mx.local with ESMTP", "192.0.2.44")]
        [InlineData("from client.example.com (client.example.com [IPv6:2001:db8::25]) by mx.local with ESMTP", "2001:db8::25")]
        public void Spf_SenderIpIsTheConnectingAddressOfTheReceivedHeader(string received, string expected)
        {
            File.WriteAllText(_eml, "Received: " + received + "\r\nFrom: alice@example.com\r\nTo: fax@example.com\r\nSubject: x\r\n\r\nbody\r\n");

            object ip = typeof(SpfValidator).GetMethod("ExtractSenderIP", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { MimeMessage.Load(_eml) });

            Assert.Equal(expected, ip);
        }

        [Fact]
        public void Spf_MessageWithoutReceivedHeader_Fails()
        {
            File.WriteAllText(_eml, "From: alice@example.com\r\nTo: fax@example.com\r\nSubject: x\r\n\r\nbody\r\n");

            Assert.False(SpfValidator.ValidateSpf(_eml));
        }

        [Fact]
        public void Dkim_MessageWithoutSignature_Fails()
        {
            File.WriteAllText(_eml, "From: alice@example.com\r\nTo: fax@example.com\r\nSubject: x\r\n\r\nbody\r\n");

            Assert.False(DkimValidator.ValidateDkim(_eml));
        }

        // The key locator fetches keys by dns/txt only; a signature naming another query method is
        // refused before any lookup.
        [Fact]
        public void Dkim_SignatureWithUnsupportedQueryMethod_Fails()
        {
            var keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            var signer = new DkimSigner(keys.GenerateKeyPair().Private, "example.com", "sel") { QueryMethod = "https/json" };
            var message = new MimeMessage();
            message.From.Add(MailboxAddress.Parse("alice@example.com"));
            message.To.Add(MailboxAddress.Parse("fax@example.com"));
            message.Subject = "x";
            message.Body = new TextPart("plain") { Text = "body" };
            signer.Sign(message, new[] { HeaderId.From, HeaderId.To, HeaderId.Subject });
            message.WriteTo(_eml);

            Assert.False(DkimValidator.ValidateDkim(_eml));
        }
    }
}
