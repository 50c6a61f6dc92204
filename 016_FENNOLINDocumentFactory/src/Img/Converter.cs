// Stand-in for the TIFF-to-PDF converter (FENNOLIN.Img.Img2PDF) of the report API's export and SL's report, declared nowhere in the sources:
// every TIFF frame becomes one PDF page of the frame's size (PDFsharp).
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace FENNOLIN.Img.Img2PDF
{
    public class Converter
    {
        public Stream ConverTiffToPDF(Stream tiffStream)
        {
            PdfDocument document = new PdfDocument();
            using (Image tiff = Image.FromStream(tiffStream))
            {
                int frames = tiff.GetFrameCount(FrameDimension.Page);
                for (int i = 0; i < frames; i++)
                {
                    tiff.SelectActiveFrame(FrameDimension.Page, i);
                    MemoryStream png = new MemoryStream();
                    tiff.Save(png, ImageFormat.Png);
                    png.Position = 0;
                    using (XImage image = XImage.FromStream(png))
                    {
                        PdfPage page = document.AddPage();
                        page.Width = XUnit.FromPoint(tiff.Width * 72.0 / Dpi(tiff.HorizontalResolution));
                        page.Height = XUnit.FromPoint(tiff.Height * 72.0 / Dpi(tiff.VerticalResolution));
                        using (XGraphics gfx = XGraphics.FromPdfPage(page))
                        {
                            gfx.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
                        }
                    }
                }
            }
            MemoryStream pdf = new MemoryStream();
            document.Save(pdf, false);
            pdf.Position = 0;
            return pdf;
        }

        // A frame without a resolution tag is taken as 72 dpi (one pixel a point).
        private static double Dpi(float resolution)
        {
            return resolution > 0 ? resolution : 72.0;
        }
    }
}
