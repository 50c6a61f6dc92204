// Stands in for Aspose.Pdf, a paid PDF renderer that is not used here: only the members that
// FENNOLIN.DocumentFactory calls. PDFsharp reads the PDF (page count, page sizes, rotation);
// SaveAsTIFFClassF writes one blank fax page per PDF page at that page's size. It draws no
// page content: rasterising PDF is the renderer's work and is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using BitMiracle.LibTiff.Classic;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf
{
    public class License
    {
        public void SetLicense(Stream stream) { }
    }

    public enum Rotation { None, on90, on180, on270 }

    public class Rectangle
    {
        public Rectangle(double width, double height) { Width = width; Height = height; }
        public double Width { get; private set; }
        public double Height { get; private set; }
    }

    public class Page
    {
        private readonly double width;
        private readonly double height;

        internal Page(double width, double height) { this.width = width; this.height = height; }

        public Rotation Rotate { get; set; }

        /// <summary>Page size in points; with considerRotation a quarter turn swaps width and height.</summary>
        public Rectangle GetPageRect(bool considerRotation)
        {
            bool turned = considerRotation && (Rotate == Rotation.on90 || Rotate == Rotation.on270);
            return turned ? new Rectangle(height, width) : new Rectangle(width, height);
        }
    }

    /// <summary>Pages numbered from 1.</summary>
    public class PageCollection
    {
        internal readonly List<Page> List = new List<Page>();
        public int Count { get { return List.Count; } }
        public Page this[int number] { get { return List[number - 1]; } }
    }

    public class Document
    {
        internal Document(Stream stream)
        {
            using (PdfDocument pdf = PdfReader.Open(stream, PdfDocumentOpenMode.Import))
            {
                foreach (PdfPage p in pdf.Pages)
                {
                    double w = p.MediaBox.Width, h = p.MediaBox.Height;
                    bool turned = p.Rotate % 180 != 0;
                    Pages.List.Add(new Page(turned ? h : w, turned ? w : h));
                }
            }
        }

        public PageCollection Pages { get; } = new PageCollection();
    }
}

namespace Aspose.Pdf.Devices
{
    public class Resolution
    {
        public Resolution(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public enum CompressionType { CCITT4 }

    public class TiffSettings
    {
        public float Brightness { get; set; }
        public CompressionType Compression { get; set; }
    }
}

namespace Aspose.Pdf.Annotations
{
    /// <summary>Callers import this namespace and use none of it; the type only makes it exist.</summary>
    internal class Annotation { }
}

namespace Aspose.Pdf.Facades
{
    using Aspose.Pdf.Devices;

    /// <summary>A run of text with its style; it carries only the text here.</summary>
    public class FormattedText
    {
        public FormattedText(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class PdfConverter : IDisposable
    {
        /// <summary>Width of a TIFF Class F fax page in pixels.</summary>
        private const int ClassFWidth = 1728;

        public Resolution Resolution { get; set; } = new Resolution(150, 150);
        public Document Document { get; private set; }

        public void BindPdf(string inputFile)
        {
            using (FileStream fs = File.OpenRead(inputFile)) BindPdf(fs);
        }

        public void BindPdf(Stream inputStream)
        {
            Document = new Document(inputStream);
        }

        public void DoConvert() { }

        /// <summary>
        /// One Group 3 page per PDF page, 1728 pixels wide, the height keeping the page's
        /// proportions at the vertical resolution, e.g. Letter at 204 x 196 dpi is 1728 x 2149.
        /// </summary>
        public void SaveAsTIFFClassF(Stream outputStream)
        {
            List<FaxPage> pages = new List<FaxPage>();
            for (int i = 1; i <= Document.Pages.Count; i++)
            {
                Rectangle rect = Document.Pages[i].GetPageRect(true);
                double scale = ClassFWidth / (rect.Width / 72.0 * Resolution.X);
                int height = (int)Math.Round(rect.Height / 72.0 * Resolution.Y * scale);
                pages.Add(FaxPage.Blank(ClassFWidth, height));
            }
            FaxTiff.Write(outputStream, pages, Resolution.X, Resolution.Y, Compression.CCITTFAX3);
        }

        public void Dispose() { }
    }
}
