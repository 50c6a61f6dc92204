// Stands in for the document conversion server that the render agent drives (a renderer process
// that is not rebuilt here). Every engine hands on to RenderAdhoc (016), which draws the document
// as fax TIFF pages; pages are counted, measured and merged with BitMiracle.LibTiff.NET.
using System;
using System.IO;
using System.Threading.Tasks;
using BitMiracle.LibTiff.Classic;

namespace FENNOLIN.DocumentFactory
{
    public class Render
    {
        private static readonly TiffTag[] CopiedTags =
        {
            TiffTag.SUBFILETYPE, TiffTag.IMAGEWIDTH, TiffTag.IMAGELENGTH, TiffTag.BITSPERSAMPLE,
            TiffTag.SAMPLESPERPIXEL, TiffTag.COMPRESSION, TiffTag.GROUP3OPTIONS, TiffTag.GROUP4OPTIONS,
            TiffTag.PHOTOMETRIC, TiffTag.FILLORDER, TiffTag.ROWSPERSTRIP, TiffTag.XRESOLUTION,
            TiffTag.YRESOLUTION, TiffTag.RESOLUTIONUNIT
        };

        public string PDFRenderEngine { get; set; } = "Aspose";
        public string DOCRenderEngine { get; set; } = "Aspose";
        public string XLSRenderEngine { get; set; } = "Aspose";

        /// <summary>
        /// Kept for the server: RenderAdhoc renders at its own fax settings, and TiffMgr brings the
        /// pages to the job's output type, resolution and paper size when it joins them.
        /// </summary>
        public TIFEncodingModes TIFEncodingMode { get; set; } = TIFEncodingModes.CCITT4;
        public OutputResolutions OutputResolution { get; set; } = OutputResolutions.Fine;
        public PageTypes PageType { get; set; } = PageTypes.A4;

        /// <summary>
        /// Seconds one conversion may take; 0 waits without limit.
        /// </summary>
        public int JobTimeout { get; set; }

        /// <summary>
        /// Why the last conversion gave no TIFF; null after one that did.
        /// </summary>
        public string LastFailure { get; private set; }

        /// <summary>
        /// Paper size of the first page of the last conversion: Letter, A4 or Legal.
        /// </summary>
        public PageTypes DetectPageSize { get; private set; } = PageTypes.A4;

        /// <summary>
        /// Conversions run in this process, so there is no server process to start.
        /// </summary>
        public void StartServerProcess()
        {
        }

        /// <summary>
        /// Converts one document into a fax TIFF at output and returns its page count; 0 when no
        /// TIFF was made (LastFailure says why).
        /// </summary>
        public int ConvertDoc(string input, string output)
        {
            LastFailure = null;
            byte[] tif = null;
            try
            {
                Task task = Task.Run(() => new RenderAdhoc().Render(input, out tif));
                if (!task.Wait(JobTimeout > 0 ? JobTimeout * 1000 : -1))
                {
                    LastFailure = string.Format("Conversion timed out after {0} s: {1}", JobTimeout, input);
                    return 0;
                }
            }
            catch (AggregateException ex)
            {
                LastFailure = ex.InnerException.Message;
                return 0;
            }
            if (tif == null || tif.Length == 0)
            {
                LastFailure = string.Format("No renderer for {0}: {1}", Path.GetExtension(input), input);
                return 0;
            }
            File.WriteAllBytes(output, tif);
            using (Tiff t = Tiff.ClientOpen("out", "r", new MemoryStream(tif), new TiffStream()))
            {
                DetectPageSize = PaperOf(t);
                return t.NumberOfDirectories();
            }
        }

        /// <summary>
        /// Converts the documents in order into one fax TIFF and returns its page count.
        /// </summary>
        public int ConvertDocs(string[] inputs, string output)
        {
            string[] parts = new string[inputs.Length];
            int pageCount = 0;
            for (int i = 0; i < inputs.Length; i++)
            {
                parts[i] = string.Format("{0}.{1}.tif", output, i);
                int pages = ConvertDoc(inputs[i], parts[i]);
                if (pages == 0) return 0;
                pageCount += pages;
            }
            MergeTiff(parts, output);
            return pageCount;
        }

        /// <summary>
        /// Writes every page of the input TIFFs, in order, into one multi-page TIFF, keeping each
        /// page's encoded strips; the inputs are deleted afterwards.
        /// </summary>
        public void MergeTiff(string[] inputs, string output)
        {
            MemoryStream ms = new MemoryStream();
            using (Tiff dst = Tiff.ClientOpen("out", "w", ms, new TiffStream()))
            {
                foreach (string input in inputs)
                {
                    using (Tiff src = Tiff.ClientOpen("in", "r", new MemoryStream(File.ReadAllBytes(input)), new TiffStream()))
                    {
                        for (short dir = 0; dir < src.NumberOfDirectories(); dir++)
                        {
                            src.SetDirectory(dir);
                            foreach (TiffTag tag in CopiedTags)
                            {
                                FieldValue[] v = src.GetField(tag);
                                if (v != null) dst.SetField(tag, v[0].Value);
                            }
                            for (int strip = 0; strip < src.NumberOfStrips(); strip++)
                            {
                                byte[] raw = new byte[src.RawStripSize(strip)];
                                int read = src.ReadRawStrip(strip, raw, 0, raw.Length);
                                dst.WriteRawStrip(strip, raw, read);
                            }
                            dst.WriteDirectory();
                        }
                    }
                }
            }
            File.WriteAllBytes(output, ms.ToArray());
            foreach (string input in inputs) File.Delete(input);
        }

        /// <summary>
        /// The paper whose side ratio is nearest the page's: Letter 11/8.5, A4 297/210, Legal 14/8.5.
        /// </summary>
        private static PageTypes PaperOf(Tiff t)
        {
            t.SetDirectory(0);
            double w = t.GetField(TiffTag.IMAGEWIDTH)[0].ToDouble();
            double h = t.GetField(TiffTag.IMAGELENGTH)[0].ToDouble();
            FieldValue[] xRes = t.GetField(TiffTag.XRESOLUTION);
            FieldValue[] yRes = t.GetField(TiffTag.YRESOLUTION);
            if (xRes != null && yRes != null && xRes[0].ToFloat() > 0 && yRes[0].ToFloat() > 0)
            {
                w /= xRes[0].ToFloat();
                h /= yRes[0].ToFloat();
            }
            double ratio = Math.Max(w, h) / Math.Min(w, h);
            double letter = Math.Abs(ratio - 11 / 8.5), a4 = Math.Abs(ratio - 297 / 210.0), legal = Math.Abs(ratio - 14 / 8.5);
            if (a4 <= letter && a4 <= legal) return PageTypes.A4;
            return letter <= legal ? PageTypes.Letter : PageTypes.Legal;
        }
    }
}
