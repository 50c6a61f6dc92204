using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FENNOLIN.BL.UT.Doc;

using FENNOLIN.DL.DC;
using FENNOLIN.Network.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace FENNOLIN.BP.Helper
{
    /// <summary>
    /// Builds the file of a message or transaction as delivered: the stored TIFF without the
    /// deselected pages (1-based), as a TIFF in the user's compression or as a PDF with one page
    /// per image. The print texts (border, banner) are drawn by the print renderer, not here.
    /// </summary>
    internal static class RetrieveDeliverPages
    {
        public static byte[] ReturnPagesInBytes(long id, bool isMsg, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, EncoderValue encoder, out int pagesCount, DbConnectionString connStr)
        {
            Storage storage = Retrieval.GetMsgStorage(id, isMsg, connStr);
            if (storage == null)
                throw new FileNotFoundException(string.Format("No stored file for {0} {1}!", isMsg ? "message" : "transaction", id));

            byte[] bytes;
            using (FileManager fileMgr = new FileManager(storage.DocStorage.LoginName, storage.DocStorage.LoginPwd))
            {
                FileMetaInfo info;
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
            List<Image> frames = new List<Image>();
            try
            {
                foreach (long msgID in msgList)
                {
                    int count;
                    frames.AddRange(LoadFrames(ReturnPagesInBytes(msgID, true, DownloadFileType.TIF, new List<int>(), skipBroken, encoder, out count, connStr), skipBroken));
                }
                pagesCount = frames.Count;
                return fileType == DownloadFileType.PDF ? ToPdf(frames) : ToTiff(frames, encoder);
            }
            finally
            {
                frames.ForEach(f => f.Dispose());
            }
        }

        /// <summary>
        /// Keeps the pages not in deselectPages (1-based); a page that cannot be read is skipped
        /// when skipBroken, else the error is passed on.
        /// </summary>
        internal static byte[] SelectPages(byte[] tiff, DownloadFileType fileType, List<int> deselectPages, bool skipBroken, EncoderValue encoder, out int pagesCount)
        {
            List<Image> frames = LoadFrames(tiff, skipBroken);
            try
            {
                List<Image> kept = frames.Where((f, i) => deselectPages == null || !deselectPages.Contains(i + 1)).ToList();
                pagesCount = kept.Count;
                return fileType == DownloadFileType.PDF ? ToPdf(kept) : ToTiff(kept, encoder);
            }
            finally
            {
                frames.ForEach(f => f.Dispose());
            }
        }

        private static List<Image> LoadFrames(byte[] tiff, bool skipBroken)
        {
            List<Image> frames = new List<Image>();
            using (Image img = Image.FromStream(new MemoryStream(tiff)))
            {
                int count = img.GetFrameCount(FrameDimension.Page);
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        img.SelectActiveFrame(FrameDimension.Page, i);
                        frames.Add(new Bitmap(img));
                    }
                    catch (Exception)
                    {
                        if (!skipBroken) throw;
                    }
                }
            }
            return frames;
        }

        private static byte[] ToTiff(List<Image> frames, EncoderValue encoder)
        {
            if (frames.Count == 0) return new byte[0];
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/tiff");
            bool bilevel = encoder == EncoderValue.CompressionCCITT3 || encoder == EncoderValue.CompressionCCITT4;
            List<Image> pages = frames.Select(f => bilevel ? (Image)ToBilevel(f) : f).ToList();
            using (MemoryStream ms = new MemoryStream())
            using (EncoderParameters p = new EncoderParameters(2))
            {
                p.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)(bilevel ? encoder : EncoderValue.CompressionLZW));
                p.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                pages[0].Save(ms, codec, p);
                p.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                for (int i = 1; i < pages.Count; i++)
                    pages[0].SaveAdd(pages[i], p);
                p.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.Flush);
                pages[0].SaveAdd(p);
                if (bilevel) pages.ForEach(pg => pg.Dispose());
                return ms.ToArray();
            }
        }

        private static Bitmap ToBilevel(Image img)
        {
            Bitmap src = new Bitmap(img);
            return src.Clone(new Rectangle(0, 0, src.Width, src.Height), PixelFormat.Format1bppIndexed);
        }

        private static byte[] ToPdf(List<Image> frames)
        {
            using (PdfDocument doc = new PdfDocument())
            {
                foreach (Image frame in frames)
                {
                    using (MemoryStream png = new MemoryStream())
                    {
                        frame.Save(png, ImageFormat.Png);
                        png.Position = 0;
                        PdfPage page = doc.AddPage();
                        double dpiX = frame.HorizontalResolution > 0 ? frame.HorizontalResolution : 204, dpiY = frame.VerticalResolution > 0 ? frame.VerticalResolution : 196;
                        page.Width = XUnit.FromPoint(frame.Width * 72.0 / dpiX);
                        page.Height = XUnit.FromPoint(frame.Height * 72.0 / dpiY);
                        using (XGraphics gfx = XGraphics.FromPdfPage(page))
                        using (XImage image = XImage.FromStream(png))
                            gfx.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
                    }
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    doc.Save(ms);
                    return ms.ToArray();
                }
            }
        }
    }
}
