using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using FENNOLIN.Network.Print;

namespace FENNOLIN.BP.Helper
{
    /// <summary>
    /// Prints on a network printer with the printer's own account (through NetworkPrint): a fax
    /// image, or an HTML banner page as its text. Returns the printed page counts.
    /// </summary>
    internal class Print : IDisposable
    {
        private readonly NetworkPrint _Print;
        private readonly string _PrinterName;

        public Print(string printerName, string pageSize, string verticalMargin, string horizontalMargin, string serverName, string domain, string userName, string password)
        {
            _PrinterName = printerName;
            _Print = new NetworkPrint(domain, userName, password, serverName);
            int v, h;
            if (int.TryParse(verticalMargin, out v)) { _Print.MarginTop = v; _Print.MarginBottom = v; }
            if (int.TryParse(horizontalMargin, out h)) { _Print.MarginLeft = h; _Print.MarginRight = h; }
        }

        public int PrintStream(Stream stream, string docName)
        {
            return _Print.PrintImage(stream, _PrinterName, docName);
        }

        public int PrintHtml(string html, string docName)
        {
            string text = Regex.Replace(Regex.Replace(html ?? string.Empty, @"<br\s*/?>|</p>", Environment.NewLine, RegexOptions.IgnoreCase), "<[^>]+>", string.Empty);
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(System.Net.WebUtility.HtmlDecode(text))))
                return _Print.PrintText(stream, _PrinterName);
        }

        public void Dispose()
        {
            _Print.Dispose();
        }
    }

    /// <summary>
    /// Stands in for the OCR engine (not available here): recognizes no text, so an inbound fax
    /// is routed without OCR tokens. doOCR returns the text by page number.
    /// </summary>
    internal class OCR
    {
        public string language { get; set; }

        public string ServerPath { get; set; }

        public System.Collections.Specialized.NameValueCollection doOCR(byte[] inputFile)
        {
            return new System.Collections.Specialized.NameValueCollection();
        }
    }
}
