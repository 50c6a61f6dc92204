/*
 * Loads a stored TIFF through its storage record and FileManager. It then either copies the chosen
 * pages' raw strips into a new TIFF or renders each chosen page as a PDF page. The single-id
 * overloads all end in the first one, which reads the bytes and hands them to SelectPages. The
 * list overload loads each message whole as a TIFF and hands the files to Join, which merges them
 * with ToTiff and, for a PDF, reopens the merged TIFF for ToPdf. Each page count returned is taken
 * from the page selection before any conversion.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BitMiracle.LibTiff.Classic;
using FENNOLIN.BL.UT.Doc;

using FENNOLIN.DL.DC;
using FENNOLIN.Network.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace FENNOLIN.BP.Helper
{
    /// <summary>
    /// Builds the file of a message or transaction as delivered: the stored TIFF without the
    /// deselected pages (1-based), as a TIFF (pages as stored) or as a PDF with one page per
    /// image. The print texts (border, banner) are drawn by the print renderer, not here.
    /// </summary>
    internal static class RetrieveDeliverPages
    {
        public static byte[] ReturnPagesInBytes(long id, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, EncoderValue encoder, out int pagesCount, DbConnectionString connStr)
        {
            // A missing storage record ends the call with FileNotFoundException naming the kind
            // and id.
            Storage storage = Retrieval.GetMsgStorage(id, isMsg, connStr);
            if (storage == null)
                throw new FileNotFoundException(string.Format("No stored file for {0} {1}!", isMsg ? "message" : "transaction", id));

            byte[] bytes;
            // The file is read with the document store's own login, and the FileManager is
            // disposed before any page work starts.
            using (FileManager fileMgr = new FileManager(storage.DocStorage.LoginName, storage.DocStorage.LoginPwd))
            {
                FileMetaInfo info;
                // A failed read throws IOException carrying the FileManager's error text.
                if (!fileMgr.GetFileInfo(storage.FilePathWithDocStore, out info))
                    throw new IOException(fileMgr.Error);
                bytes = info.FileBytes;
            }
            return SelectPages(bytes, fileType, deselectPages, skipBroken, encoder, out pagesCount);
        }

        public static byte[] ReturnPagesInBytes(long id, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, EncoderValue encoder, PrintInfo pinfo, out int pagesCount, DbConnectionString connStr)
        {
            return ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, out pagesCount, connStr);
        }

        public static byte[] ReturnPagesInBytes(long id, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, EncoderValue encoder, NameValueCollection borderTexts, Font font, out int pagesCount, DbConnectionString connStr, long maxOutputBytes)
        {
            return ReturnPagesInBytes(id, isMsg, fileType, deselectPages, skipBroken, encoder, out pagesCount, connStr);
        }

        /// <summary>
        /// The messages one after the other in one file.
        /// </summary>
        public static byte[] ReturnPagesInBytes(List<long> msgList, DownloadFileType fileType, bool skipBroken, EncoderValue encoder, List<PrintInfo> pinfoList, out int pagesCount, DbConnectionString connStr)
        {
            // Each message is fetched as a TIFF with no pages deselected, whatever type is asked
            // for, so Join can merge them strip by strip and convert only once.
            List<byte[]> files = new List<byte[]>();
            foreach (long msgID in msgList)
            {
                int count;
                // The per-message count is discarded; Join recounts the pages of all files.
                files.Add(ReturnPagesInBytes(msgID, true, DownloadFileType.TIF, new List<int>(), skipBroken, encoder, out count, connStr));
            }
            return Join(files, fileType, out pagesCount);
        }

        /// <summary>
        /// Keeps the pages not in deselectPages (1-based), as stored (a TIFF page keeps its
        /// compression); a page that cannot be read is skipped when skipBroken, else the error is
        /// passed on.
        /// </summary>
        internal static byte[] SelectPages(byte[] tiff, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, EncoderValue encoder, out int pagesCount)
        {
            using (Tiff input = Tiff.ClientOpen("in", "r", new MemoryStream(tiff), new TiffStream()))
            {
                // Keeps the 0-based directory indexes whose 1-based number is not deselected.
                // Example: 5 pages with deselectPages [2, 5] keeps 0, 2, 3. A null list keeps
                // every page, and numbers outside the file are simply never matched.
                List<short> pages = Enumerable.Range(0, input.NumberOfDirectories()).Where(i => deselectPages == null || !deselectPages.Contains(i + 1)).Select(i => (short)i).ToList();
                // The count is that of selected pages, so pages later skipped as broken are still
                // counted.
                pagesCount = pages.Count;
                // For a TIFF the single input and its page list are wrapped as one-element arrays
                // to fit ToTiff.
                return fileType == DownloadFileType.PDF ? ToPdf(input, pages, skipBroken) : ToTiff(new[] { input }, new[] { pages }, skipBroken);
            }
        }

        private static byte[] Join(List<byte[]> files, DownloadFileType fileType, out int pagesCount)
        {
            // Zero-length files are left out before opening, so they add no pages.
            List<Tiff> inputs = files.Where(f => f.Length > 0).Select(f => Tiff.ClientOpen("in", "r", new MemoryStream(f), new TiffStream())).ToList();
            try
            {
                List<List<short>> pages = inputs.Select(t => Enumerable.Range(0, t.NumberOfDirectories()).Select(i => (short)i).ToList()).ToList();
                // Example: files of 3 and 2 pages give pagesCount 5.
                pagesCount = pages.Sum(p => p.Count);
                if (fileType == DownloadFileType.TIF) return ToTiff(inputs.ToArray(), pages.ToArray(), true);
                // A PDF is built from the merged TIFF, so ToPdf reads all pages from one file,
                // indexed 0 to pagesCount - 1.
                using (MemoryStream joined = new MemoryStream(ToTiff(inputs.ToArray(), pages.ToArray(), true)))
                using (Tiff all = Tiff.ClientOpen("in", "r", joined, new TiffStream()))
                    return ToPdf(all, Enumerable.Range(0, pagesCount).Select(i => (short)i).ToList(), true);
            }
            finally
            {
                // Runs even when a conversion throws, so every opened input is disposed.
                inputs.ForEach(t => t.Dispose());
            }
        }

        /// <summary>
        /// Only these tags are carried over to each output page; any other tag of the source page
        /// is not copied.
        /// </summary>
        private static readonly TiffTag[] CopiedTags = { TiffTag.IMAGEWIDTH, TiffTag.IMAGELENGTH, TiffTag.BITSPERSAMPLE, TiffTag.SAMPLESPERPIXEL, TiffTag.COMPRESSION,
            TiffTag.PHOTOMETRIC, TiffTag.FILLORDER, TiffTag.ROWSPERSTRIP, TiffTag.XRESOLUTION, TiffTag.YRESOLUTION, TiffTag.RESOLUTIONUNIT, TiffTag.GROUP3OPTIONS,
            TiffTag.GROUP4OPTIONS, TiffTag.PLANARCONFIG, TiffTag.PREDICTOR, TiffTag.ORIENTATION };

        /// <summary>
        /// Copies the chosen pages of the inputs into one TIFF, strip by strip without decoding.
        /// </summary>
        private static byte[] ToTiff(Tiff[] inputs, List<short>[] pages, bool skipBroken)
        {
            MemoryStream ms = new MemoryStream();
            using (Tiff output = Tiff.ClientOpen("out", "w", ms, new TiffStream()))
            {
                for (int n = 0; n < inputs.Length; n++)
                {
                    foreach (short page in pages[n])
                    {
                        try
                        {
                            Tiff input = inputs[n];
                            // Makes the chosen page current, so the tag and strip reads below come
                            // from it.
                            input.SetDirectory(page);
                            foreach (TiffTag tag in CopiedTags)
                            {
                                FieldValue[] v = input.GetField(tag);
                                // GetField gives null for a tag the page lacks, and that tag is
                                // then not set on the output.
                                if (v != null) output.SetField(tag, v.Select(x => x.Value).ToArray());
                            }
                            // Raw strips are copied unchanged, so the page keeps its compression
                            // and is never decoded.
                            for (int strip = 0; strip < input.NumberOfStrips(); strip++)
                            {
                                byte[] raw = new byte[input.RawStripSize(strip)];
                                int read = input.ReadRawStrip(strip, raw, 0, raw.Length);
                                // Only the bytes actually read are written, which may be fewer
                                // than the strip buffer size.
                                output.WriteRawStrip(strip, raw, read);
                            }
                            // Closes the current output page, so the next SetField starts a new
                            // directory.
                            output.WriteDirectory();
                        }
                        catch (Exception)
                        {
                            if (!skipBroken) throw;
                        }
                    }
                }
            }
            // ToArray is called after the Tiff is disposed, which flushes the output;
            // MemoryStream.ToArray still works on a closed stream.
            return ms.ToArray();
        }

        /// <summary>
        /// One PDF page per chosen TIFF page, sized by the page's resolution (fax 204x196 dpi when
        /// none is stored).
        /// </summary>
        private static byte[] ToPdf(Tiff input, List<short> pages, bool skipBroken)
        {
            using (PdfDocument doc = new PdfDocument())
            {
                foreach (short n in pages)
                {
                    try
                    {
                        input.SetDirectory(n);
                        int w = input.GetField(TiffTag.IMAGEWIDTH)[0].ToInt(), h = input.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                        FieldValue[] xr = input.GetField(TiffTag.XRESOLUTION), yr = input.GetField(TiffTag.YRESOLUTION);
                        // Example: a 1728 x 2200 page with no stored resolution uses 204 x 196
                        // dpi, which gives a page of about 609.9 x 808.2 points.
                        double dpiX = xr != null && xr[0].ToFloat() > 0 ? xr[0].ToFloat() : 204, dpiY = yr != null && yr[0].ToFloat() > 0 ? yr[0].ToFloat() : 196;
                        // One int per pixel, which ReadRGBAImageOriented fills with the top row
                        // first.
                        int[] raster = new int[w * h];
                        // An unreadable raster becomes an IOException naming the 1-based page,
                        // which skipBroken can then skip.
                        if (!input.ReadRGBAImageOriented(w, h, raster, Orientation.TOPLEFT)) throw new IOException("Unreadable page " + (n + 1));
                        using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
                        using (MemoryStream png = new MemoryStream())
                        {
                            // RGBA words come as ABGR; a 32 bpp bitmap wants ARGB.
                            for (int i = 0; i < raster.Length; i++)
                                raster[i] = (int)((raster[i] & 0xFF00FF00) | ((raster[i] & 0xFF) << 16) | ((raster[i] >> 16) & 0xFF));
                            BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                            // Copies the converted pixels straight into the bitmap's locked
                            // memory; the bitmap is then unlocked so it can be saved.
                            System.Runtime.InteropServices.Marshal.Copy(raster, 0, data.Scan0, raster.Length);
                            bmp.UnlockBits(data);
                            // PNG keeps the pixels lossless on the way into the PDF image.
                            bmp.Save(png, ImageFormat.Png);
                            // Rewinds the stream so XImage reads the PNG from its start.
                            png.Position = 0;
                            PdfPage page = doc.AddPage();
                            // Points are inches times 72, so the page keeps the image's physical
                            // size at its stored dpi.
                            page.Width = XUnit.FromPoint(w * 72.0 / dpiX);
                            page.Height = XUnit.FromPoint(h * 72.0 / dpiY);
                            using (XGraphics gfx = XGraphics.FromPdfPage(page))
                            using (XImage image = XImage.FromStream(png))
                                gfx.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
                        }
                    }
                    catch (Exception)
                    {
                        if (!skipBroken) throw;
                    }
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    // Pages skipped as broken are simply absent from the saved document.
                    doc.Save(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
