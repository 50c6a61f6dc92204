// Stands in for Aspose.Words, a paid document renderer that is not used here: only the members
// that FENNOLIN.DocumentFactory calls. Paragraphs written with DocumentBuilder are laid out on
// Letter pages in a 12 pt serif font, wrapped to the margins, and saved as a bilevel CCITT
// Group 4 TIFF at the requested resolution. Loading a Word, HTML, ODT or RTF file is not
// rebuilt: those constructors throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;

namespace Aspose.Words
{
    public class License
    {
        public void SetLicense(Stream stream) { }
    }

    public enum SaveFormat { Tiff }

    public enum LoadFormat { Html, Mhtml, Odt, Rtf }

    public static class ConvertUtil
    {
        public static double InchToPoint(double inches) { return inches * 72.0; }
    }

    public class CompatibilityOptions
    {
        public bool SubFontBySize { get; set; }
    }

    public class PageSetup
    {
        public double LeftMargin { get; set; } = 72;
        public double RightMargin { get; set; } = 72;
        public double TopMargin { get; set; } = 72;
        public double BottomMargin { get; set; } = 72;
    }

    public class Section
    {
        public PageSetup PageSetup { get; } = new PageSetup();
    }

    /// <summary>A document of one section; enumerating it gives its sections.</summary>
    public class Document : IEnumerable
    {
        private const string NotRebuilt = "The Aspose.Words stand-in reads no Word, HTML, ODT or RTF file.";
        private readonly List<Section> sections = new List<Section> { new Section() };
        internal readonly List<string> Paragraphs = new List<string>();

        internal Document() { }
        public Document(string fileName) { throw new NotSupportedException(NotRebuilt); }
        public Document(string fileName, Loading.LoadOptions loadOptions) { throw new NotSupportedException(NotRebuilt); }
        public Document(Stream stream) { throw new NotSupportedException(NotRebuilt); }

        public CompatibilityOptions CompatibilityOptions { get; } = new CompatibilityOptions();

        public IEnumerator GetEnumerator() { return sections.GetEnumerator(); }

        /// <summary>
        /// Lays the paragraphs out top to bottom on 8.5 x 11 inch pages; a paragraph that does not
        /// fit below the last one starts a new page. An empty document gives one blank page.
        /// </summary>
        public void Save(Stream stream, Saving.ImageSaveOptions options)
        {
            float dpi = options.Resolution;
            PageSetup ps = sections[0].PageSetup;
            int width = (int)Math.Round(8.5 * dpi), height = 11 * (int)Math.Round(dpi);
            float left = (float)(ps.LeftMargin / 72 * dpi), top = (float)(ps.TopMargin / 72 * dpi);
            float textWidth = width - left - (float)(ps.RightMargin / 72 * dpi);
            float bottom = height - (float)(ps.BottomMargin / 72 * dpi);

            List<FaxPage> pages = new List<FaxPage>();
            using (Font font = new Font(FontFamily.GenericSerif, 12f * dpi / 72f, GraphicsUnit.Pixel))
            using (Bitmap probe = new Bitmap(1, 1))
            using (Graphics measure = Graphics.FromImage(probe))
            {
                Bitmap bmp = null;
                Graphics g = null;
                float y = top;
                foreach (string text in Paragraphs.Count == 0 ? new List<string> { string.Empty } : Paragraphs)
                {
                    // An empty paragraph still takes one line.
                    float h = measure.MeasureString(text.Length == 0 ? " " : text, font, (int)textWidth).Height;
                    if (g == null || (y + h > bottom && y > top))
                    {
                        if (g != null) { g.Dispose(); pages.Add(ToFaxPage(bmp)); bmp.Dispose(); }
                        bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                        g = Graphics.FromImage(bmp);
                        g.Clear(Color.White);
                        g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                        y = top;
                    }
                    g.DrawString(text, font, Brushes.Black, new RectangleF(left, y, textWidth, h));
                    y += h;
                }
                g.Dispose();
                pages.Add(ToFaxPage(bmp));
                bmp.Dispose();
            }
            FaxTiff.Write(stream, pages, dpi, dpi, Compression.CCITT_T6);
        }

        /// <summary>A pixel darker than mid grey becomes black.</summary>
        private static FaxPage ToFaxPage(Bitmap bmp)
        {
            FaxPage page = FaxPage.Blank(bmp.Width, bmp.Height);
            BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[bmp.Width];
            for (int y = 0; y < bmp.Height; y++)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, bmp.Width);
                for (int x = 0; x < bmp.Width; x++)
                {
                    int c = row[x];
                    if (((c >> 16) & 0xFF) + ((c >> 8) & 0xFF) + (c & 0xFF) < 384)
                        page.Rows[y * page.Stride + x / 8] |= (byte)(0x80 >> (x % 8));
                }
            }
            bmp.UnlockBits(data);
            return page;
        }
    }

    public class DocumentBuilder
    {
        public Document Document { get; } = new Document();

        public void Writeln(string text) { Document.Paragraphs.Add(text); }
    }
}

namespace Aspose.Words.Loading
{
    public class LoadOptions
    {
        public LoadFormat LoadFormat { get; set; }
        public System.Text.Encoding Encoding { get; set; }
    }
}

namespace Aspose.Words.Saving
{
    public enum ImageColorMode { BlackAndWhite }

    public enum TiffCompression { Ccitt4 }

    /// <summary>The output is always bilevel, Group 4; Resolution is in dots per inch.</summary>
    public class ImageSaveOptions
    {
        public ImageSaveOptions(SaveFormat saveFormat) { }
        public ImageColorMode ImageColorMode { get; set; }
        public float Resolution { get; set; } = 96;
        public bool UseAntiAliasing { get; set; }
        public bool UseHighQualityRendering { get; set; }
        public TiffCompression TiffCompression { get; set; }
    }
}
