// Stands in for Aspose.Email, a paid mail renderer that is not used here: only the members that
// FENNOLIN.DocumentFactory calls. Mail rendering is not rebuilt: loading a message throws
// NotSupportedException, so an .eml/.msg render fails and is reported by the caller.
using System;
using System.IO;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(Stream stream) { }
    }

    public class MailMessage
    {
        public static MailMessage Load(string fileName)
        {
            throw new NotSupportedException("The Aspose.Email stand-in reads no message.");
        }
    }
}

namespace Aspose.Email.Printing
{
    public enum MessageFormattingFlags { PrintEnvelopeInfo }

    public enum PrintFormat { Tiff }

    public class MailPrinter
    {
        public MessageFormattingFlags FormattingFlags { get; set; }
        public void Print(MailMessage message, Stream stream, PrintFormat format) { }
    }
}
