using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace FENNOLIN.DocumentFactory
{
    /// <summary>
    /// Renderer licence data and the token replacement on PDF and DOCX cover pages.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// A cover page token, e.g. $$MESSAGE.XSACT_PAGE_COUNT$$.
        /// </summary>
        private static readonly Regex TokenPattern = new Regex(@"\$\$[A-Za-z0-9_.]+\$\$");

        /// <summary>
        /// The licence data handed to each renderer. No licence data ships with this build, so
        /// the stream is empty.
        /// </summary>
        public static Stream RestoreLicense()
        {
            return new MemoryStream();
        }

        /// <summary>
        /// Replaces each token of the list in the text shown on every page of the PDF. A token is
        /// found only where it stands whole in one string of a page's content stream.
        /// </summary>
        /// <param name="hasToken">True when the document held a $$...$$ token before replacement.</param>
        /// <returns>The new PDF, or null when the bytes could not be read or written as a PDF.</returns>
        public byte[] PDFCoverPage(byte[] fileBytes, List<KeyValuePair<string, string>> replaceList, out bool hasToken)
        {
            hasToken = false;
            // Latin-1 maps every byte to one char and back, so the rest of the stream survives.
            Encoding latin1 = Encoding.GetEncoding(28591);
            try
            {
                using (MemoryStream input = new MemoryStream(fileBytes))
                using (PdfDocument pdf = PdfReader.Open(input, PdfDocumentOpenMode.Modify))
                {
                    foreach (PdfPage page in pdf.Pages)
                    {
                        for (int i = 0; i < page.Contents.Elements.Count; i++)
                        {
                            PdfDictionary.PdfStream stream = page.Contents.Elements.GetDictionary(i).Stream;
                            stream.TryUnfilter();
                            string content = latin1.GetString(stream.Value);
                            hasToken |= TokenPattern.IsMatch(content);
                            // Inside a PDF string a backslash and the parentheses must be escaped.
                            string replaced = Replace(content, replaceList,
                                v => v.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)"));
                            if (replaced != content) stream.Value = latin1.GetBytes(replaced);
                        }
                    }
                    MemoryStream output = new MemoryStream();
                    pdf.Save(output);
                    return output.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Replaces each token of the list in the paragraphs of the DOCX body. A paragraph whose
        /// text changes is put whole into its first run, so a token split over runs is found too.
        /// </summary>
        /// <param name="hasToken">True when the document held a $$...$$ token before replacement.</param>
        /// <returns>The new DOCX, or null when the bytes could not be read as a DOCX.</returns>
        public byte[] DOCXCoverPage(byte[] fileBytes, List<KeyValuePair<string, string>> replaceList, out bool hasToken)
        {
            hasToken = false;
            try
            {
                MemoryStream ms = new MemoryStream();
                ms.Write(fileBytes, 0, fileBytes.Length);
                using (WordprocessingDocument doc = WordprocessingDocument.Open(ms, true))
                {
                    foreach (Paragraph para in doc.MainDocumentPart.Document.Descendants<Paragraph>())
                    {
                        List<Text> texts = para.Descendants<Text>().ToList();
                        string joined = string.Concat(texts.Select(t => t.Text));
                        hasToken |= TokenPattern.IsMatch(joined);
                        string replaced = Replace(joined, replaceList, v => v);
                        if (replaced == joined) continue;
                        texts[0].Text = replaced;
                        texts[0].Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve;
                        for (int i = 1; i < texts.Count; i++) texts[i].Text = string.Empty;
                    }
                }
                return ms.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Replace(string text, List<KeyValuePair<string, string>> replaceList, Func<string, string> escape)
        {
            foreach (KeyValuePair<string, string> token in replaceList)
            {
                if (!string.IsNullOrEmpty(token.Key))
                    text = text.Replace(token.Key, escape(token.Value ?? string.Empty));
            }
            return text;
        }
    }
}
