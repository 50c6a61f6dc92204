/*
 * Places one CcittFrame on a new page appended to the document, keeping every strip
 * CCITT-compressed. For each strip in order, EmitFrame builds an image XObject through
 * BuildImageXObject and has RegisterXObject list it in the page's /XObject resources. It then
 * writes a single content stream that stacks the strips from the top across the full page width.
 * The image therefore fills the whole page.
 */
using System;
using System.Globalization;
using PdfSharp;
using PdfSharp.Pdf;

namespace FENNOLIN.DocumentFactory.Ccitt
{
    internal static class CcittPdfEmitter
    {
        public static PdfPage EmitFrame(PdfDocument doc, CcittFrame frame,
                                        PageSize pageSize, PageOrientation orientation)
        {
            if (doc == null) throw new ArgumentNullException("doc");
            if (frame == null) throw new ArgumentNullException("frame");

            PdfPage page = new PdfPage();
            page.Size = pageSize;
            page.Orientation = orientation;
            doc.Pages.Add(page);

            double pdfWidth = page.Width.Point;
            double pdfHeight = page.Height.Point;

            System.Text.StringBuilder content = new System.Text.StringBuilder();
            int firstRow = 0;
            for (int i = 0; i < frame.Strips.Count; i++)
            {
                CcittStrip strip = frame.Strips[i];

                PdfDictionary image = BuildImageXObject(doc, frame, strip);
                // Adding the dictionary as a document object gives it the reference that
                // RegisterXObject stores in the page resources.
                doc.Internals.AddObject(image);

                string name = "/GartevioCcitt" + i.ToString(CultureInfo.InvariantCulture);
                RegisterXObject(doc, page, name, image);

                // PDF y runs upward, so offsets are measured from the bottom: on a 792-point page
                // with a 2200-row frame, a 1000-row strip at row 0 is 360 points tall with bottom
                // 432.
                double heightPts = pdfHeight * strip.Rows / frame.Height;
                double topPts = pdfHeight * firstRow / frame.Height;
                double bottomPts = pdfHeight - topPts - heightPts;

                // cm scales the image's unit square to page width by strip height at bottomPts; q
                // and Q keep it from reaching the next strip.
                content.AppendFormat(CultureInfo.InvariantCulture,
                    "q {0:0.####} 0 0 {1:0.####} 0 {2:0.####} cm {3} Do Q\n",
                    pdfWidth, heightPts, bottomPts, name);

                firstRow += strip.Rows;
            }

            page.Contents.AppendContent().CreateStream(
                System.Text.Encoding.ASCII.GetBytes(content.ToString()));

            return page;
        }

        private static PdfDictionary BuildImageXObject(PdfDocument doc, CcittFrame frame, CcittStrip strip)
        {
            PdfDictionary image = new PdfDictionary(doc);
            image.Elements.SetName("/Type", "/XObject");
            image.Elements.SetName("/Subtype", "/Image");
            image.Elements.SetInteger("/Width", frame.Width);
            image.Elements.SetInteger("/Height", strip.Rows);
            image.Elements.SetName("/ColorSpace", "/DeviceGray");
            image.Elements.SetInteger("/BitsPerComponent", 1);
            image.Elements.SetName("/Filter", "/CCITTFaxDecode");

            PdfDictionary parms = new PdfDictionary(doc);
            // Columns and Rows describe only this strip, so each strip decodes as its own CCITT
            // stream.
            parms.Elements.SetInteger("/K", frame.K);
            parms.Elements.SetInteger("/Columns", frame.Width);
            parms.Elements.SetInteger("/Rows", strip.Rows);
            parms.Elements["/BlackIs1"] = new PdfBoolean(frame.BlackIs1);
            parms.Elements["/EncodedByteAlign"] = new PdfBoolean(frame.EncodedByteAlign);
            image.Elements["/DecodeParms"] = parms;

            image.CreateStream(strip.Data);
            return image;
        }
        /// <summary>
        /// Creates the page's /XObject dictionary on the first strip and reuses it for later ones.
        /// </summary>
        private static void RegisterXObject(PdfDocument doc, PdfPage page,
                                            string resourceName, PdfDictionary image)
        {
            PdfDictionary xObjects = page.Resources.Elements.GetDictionary("/XObject");
            if (xObjects == null)
            {
                xObjects = new PdfDictionary(doc);
                page.Resources.Elements["/XObject"] = xObjects;
            }
            xObjects.Elements[resourceName] = image.Reference;
        }
    }
}
