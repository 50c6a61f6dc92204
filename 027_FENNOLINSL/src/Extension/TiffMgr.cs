/*
 * Converts images into multi-page bitonal TIFF output. Each page can be turned from landscape to
 * portrait, stretched to a 1728-pixel-wide page whose height comes from the paper size and
 * resolution, cut to 1 bit per pixel by a randomised threshold, and appended to one TIFF file or
 * memory stream. Write-only properties set paper size, resolution and compression for the instance
 * conversions. Every writer saves its first page with MultiFrame, appends the rest with
 * FrameDimensionPage and finishes with Flush, all through the same first-page bitmap. The static
 * AnnotatePage instead stamps text on a first page and returns a CCITT4-encoded bitmap.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using FENNOLIN.Network;
using FENNOLIN.Entity.Job;
using FENNOLIN.Img.Util;

namespace FENNOLIN.SL.Extension
{
    /// <summary>
    /// A new instance starts at 204 x 196 dpi, A4 paper and RLE compression. Set the OutputType,
    /// PaperSize and Resolution properties before calling a conversion, because each conversion
    /// reads these fields when it runs.
    /// </summary>
    public class TiffMgr
    {
        /// <summary>
        /// These two values are the resolution in dots per inch. The scaling methods multiply the
        /// paper size in inches by them to get a target page size in pixels, and also stamp them on
        /// the scaled bitmap as its resolution.
        /// </summary>
        private float _hRes = 204;
        private float _vRes = 196;
        private PixelFormat _Format;

        /// <summary>
        /// Paper sizes are in inches, width first. ScaleImage and ScaleAnnotatedImage multiply them
        /// by the dpi fields.
        /// </summary>
        private SizeF letterSize = new SizeF(8.5f, 11.0f);
        private SizeF legalSize = new SizeF(8.5f, 14f);
        private SizeF A4Size = new SizeF(8.27f, 11.69f);
        /// <summary>
        /// This is the paper size the scaling methods use. The constructor sets it to A4, and only
        /// the PaperSize setter changes it afterwards.
        /// </summary>
        private SizeF _RenderPaperSize;

        private RenderOutputType _OutputType;
        private RenderPaperSize _PaperSize;
        private RenderResolution _Resolution;

        /// <summary>
        /// This compression is passed to the encoder in every instance conversion. The static
        /// AnnotatePage does not read it and always writes CCITT4.
        /// </summary>
        private System.Drawing.Imaging.EncoderValue _Compression = EncoderValue.CompressionRle;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(TiffMgr));

        public TiffMgr()
        {
            // A4 is the default until PaperSize is set to another recognised value.
            _RenderPaperSize = A4Size;
        }

        /// <summary>
        /// Only G3 and G4 change the compression, to CCITT3 and CCITT4. Any other value is stored
        /// but leaves the previous compression, RLE by default, in place.
        /// </summary>
        public RenderOutputType OutputType
        {
            set
            {
                this._OutputType = value;
                if (_OutputType == RenderOutputType.G3)
                {
                    this._Compression = System.Drawing.Imaging.EncoderValue.CompressionCCITT3;
                }
                else if (_OutputType == RenderOutputType.G4)
                {
                    this._Compression = System.Drawing.Imaging.EncoderValue.CompressionCCITT4;
                }

            }
        }

        /// <summary>
        /// Each of A4, LEGAL and LETTER selects its matching size in inches. Any other value is
        /// stored but leaves the current paper size unchanged.
        /// </summary>
        public RenderPaperSize PaperSize
        {
            set
            {
                this._PaperSize = value;
                if (_PaperSize == RenderPaperSize.A4)
                {
                    _RenderPaperSize = A4Size;
                }
                else if (_PaperSize == RenderPaperSize.LEGAL)
                {
                    _RenderPaperSize = legalSize;
                }
                else if (_PaperSize == RenderPaperSize.LETTER)
                {
                    _RenderPaperSize = letterSize;
                }
            }
        }

        public RenderResolution Resolution
        {
            set
            {
                this._Resolution = value;
                // Only STANDARD (low) changes anything. It halves the vertical resolution to 98 dpi. Any
                // other value leaves the current resolution as it is, so once STANDARD has been set,
                // this setter cannot return to 196 dpi.
                if (_Resolution == RenderResolution.STANDARD)
                {
                    _hRes = 204;
                    _vRes = 98;
                }
            }
        }

        /// <summary>
        /// Writes every page of input to the file at output as one multi-page TIFF. Each page goes
        /// through the same steps: optional rotation, ScaleImage, then ConvertToBitonal. The input
        /// itself is never disposed here, because the method works on a copy.
        /// </summary>
        public void ConvertTiff(System.Drawing.Image input, string output, Boolean rotate)
        {
            log.Debug("Convert Tiff Begins");
            Bitmap originBmp = null;
            Bitmap resizedClone = null;
            try
            {
                // The method works on a copy, so the finally block below can dispose originBmp
                // without touching the caller's image. An input that is not a Bitmap is first
                // redrawn into a new Bitmap.
                originBmp = input is Bitmap ? (Bitmap)input.Clone() : new System.Drawing.Bitmap(input);

                int pgCount = originBmp.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);

                // The first frame is saved with MultiFrame, which opens a multi-page TIFF that
                // later frames can be appended to.
                EncoderParameters ep = new EncoderParameters(2);
                ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (Int32)_Compression);
                ep.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.MultiFrame);

                // Frames after the first are appended with FrameDimensionPage, each as a new page,
                // using the same compression.
                EncoderParameters epAdd = new EncoderParameters(2);
                epAdd.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (Int32)_Compression);
                epAdd.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.FrameDimensionPage);

                // Flush closes the multi-page file once the last page has been added. Without it
                // the file is left unfinished.
                EncoderParameters epClose = new EncoderParameters(1);
                epClose.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.Flush);

                // This returns null if no encoder with the image/tiff MIME type is installed.
                ImageCodecInfo info = GetTiffInfo();
                for (int i = 0; i < pgCount; i++)
                {
                    Bitmap resizedBitmap = null;
                    Bitmap resultBmp = null;
                    Bitmap bitonalImage = null;
                    try
                    {
                        // Page i is made the active frame before the clone, so the steps that
                        // follow work on that page.
                        originBmp.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, i);
                        resizedBitmap = (Bitmap)originBmp.Clone();
                        // A 1-bit page is redrawn as 32bpp ARGB before rotation and scaling.
                        if (resizedBitmap.PixelFormat == PixelFormat.Format1bppIndexed)
                        {
                            resizedBitmap = ConvertToRGB(resizedBitmap);
                        }

                        if (rotate)
                        {
                            // A page is a candidate for rotation when its vertical dpi is more
                            // than half its horizontal dpi, or equal to it. For example, 204 x 196
                            // passes because 196 > 102. A 204 x 98 page fails because 98 is
                            // neither above 102 nor equal to 204, so it is never rotated.
                            if ((resizedBitmap.VerticalResolution > (resizedBitmap.HorizontalResolution / 2)) || resizedBitmap.VerticalResolution == resizedBitmap.HorizontalResolution)
                            {
                                // Only landscape pages, wider than tall, are turned 90 degrees
                                // clockwise, which makes them portrait.
                                if (resizedBitmap.Height < resizedBitmap.Width)
                                {
                                    resizedBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                }
                            }
                        }

                        // After scaling, the page is always 1728 pixels wide. Its height comes
                        // from the paper size and the dpi fields.
                        resultBmp = ScaleImage(resizedBitmap, _hRes, _vRes);

                        // If resultBmp is already 1-bit, ConvertToBitonal returns the same object.
                        // The finally block below then disposes that one bitmap twice.
                        bitonalImage = ConvertToBitonal(resultBmp);

                        // The first page's bitmap is cloned and kept as the encoder's anchor. Save
                        // starts the file, and every later SaveAdd and the closing Flush must go
                        // through this same object, which is why it lives until the outer finally.
                        if (i == 0)
                        {
                            resizedClone = (Bitmap)bitonalImage.Clone();
                            resizedClone.Save(output, info, ep);
                        }
                        else
                        {
                            resizedClone.SaveAdd((Image)bitonalImage, epAdd);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The page index is logged and the exception rethrown. The inner finally
                        // still frees that page's bitmaps, and the outer finally frees the anchor
                        // and the source copy.
                        log.Error("ErrorConvertTif Failed at:" + i.ToString(), ex);
                        throw;
                    }
                    finally
                    {
                        if (resizedBitmap != null) { resizedBitmap.Dispose(); }
                        if (resultBmp != null) { resultBmp.Dispose(); }
                        if (bitonalImage != null) { bitonalImage.Dispose(); }
                    }
                }
                // This Flush call writes the end of the TIFF. It must come after the last page has
                // been appended.
                resizedClone.SaveAdd(epClose);
            }
            catch (Exception ex)
            {
                log.Error("Error Convert tif", ex);
                throw;
            }
            finally
            {
                if (resizedClone != null) { resizedClone.Dispose(); }
                if (originBmp != null) { originBmp.Dispose(); }
            }
            log.Debug("Convert Tiff End");
        }

        /// <summary>
        /// Works like ConvertTiff, with two differences. Pages are scaled by ScaleAnnotatedImage,
        /// and the TIFF is built in memory. The bytes go to FileHelper.UploadToTemp with fileName
        /// and folder, and the string it returns becomes the result.
        /// </summary>
        public string ConvertAnnotationTiff(System.Drawing.Image input, string fileName, Boolean rotate, string folder = null)
        {
            log.Debug("Convert Tiff Begins");
            Bitmap originBmp = null;
            Bitmap resizedClone = null;
            string path = null;
            try
            {
                originBmp = input is Bitmap ? (Bitmap)input.Clone() : new System.Drawing.Bitmap(input);

                int pgCount = originBmp.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);

                EncoderParameters ep = new EncoderParameters(2);
                ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (Int32)_Compression);
                ep.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.MultiFrame);

                EncoderParameters epAdd = new EncoderParameters(2);
                epAdd.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (Int32)_Compression);
                epAdd.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.FrameDimensionPage);

                EncoderParameters epClose = new EncoderParameters(1);
                epClose.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.Flush);

                ImageCodecInfo info = GetTiffInfo();
                byte[] byteArray;
                // The whole TIFF is encoded into this memory stream. Its bytes are taken only
                // after the Flush call, so the array holds the finished file.
                using (var ms = new MemoryStream())
                {
                    for (int i = 0; i < pgCount; i++)
                    {
                        Bitmap resizedBitmap = null;
                        Bitmap resultBmp = null;
                        Bitmap bitonalImage = null;
                        try
                        {
                            originBmp.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, i);
                            resizedBitmap = (Bitmap)originBmp.Clone();
                            if (resizedBitmap.PixelFormat == PixelFormat.Format1bppIndexed)
                            {
                                resizedBitmap = ConvertToRGB(resizedBitmap);
                            }

                            if (rotate)
                            {
                                // The rotation test is the same as in ConvertTiff. Because it runs
                                // before scaling, ScaleAnnotatedImage sees a landscape page only
                                // when rotate is false or the dpi test fails.
                                if ((resizedBitmap.VerticalResolution > (resizedBitmap.HorizontalResolution / 2)) || resizedBitmap.VerticalResolution == resizedBitmap.HorizontalResolution)
                                {
                                    if (resizedBitmap.Height < resizedBitmap.Width)
                                    {
                                        resizedBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                    }
                                }
                            }

                            // Unlike ScaleImage, this scaler swaps the paper's width and height
                            // for landscape pages and resamples with bicubic interpolation.
                            resultBmp = ScaleAnnotatedImage(resizedBitmap, _hRes, _vRes);

                            bitonalImage = ConvertToBitonal(resultBmp);

                            if (i == 0)
                            {
                                resizedClone = (Bitmap)bitonalImage.Clone();
                                resizedClone.Save(ms, info, ep);
                            }
                            else
                            {
                                resizedClone.SaveAdd((Image)bitonalImage, epAdd);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error("ErrorConvertTif Failed at:" + i.ToString(), ex);
                            throw;
                        }
                        finally
                        {
                            if (resizedBitmap != null) { resizedBitmap.Dispose(); }
                            if (resultBmp != null) { resultBmp.Dispose(); }
                            if (bitonalImage != null) { bitonalImage.Dispose(); }
                        }
                    }
                    resizedClone.SaveAdd(epClose);
                    byteArray = ms.ToArray();
                }
                // The upload happens only after the stream has been flushed and copied. If
                // encoding fails, the exception is rethrown and nothing is uploaded.
                path = FileHelper.UploadToTemp(fileName, byteArray, false, folder);
            }
            catch (Exception ex)
            {
                log.Error("Error Convert tif", ex);
                throw;
            }
            finally
            {
                if (resizedClone != null) { resizedClone.Dispose(); }
                if (originBmp != null) { originBmp.Dispose(); }
            }
            log.Debug("Convert Tiff End");
            return path;
        }

        /// <summary>
        /// Returns a new 32bpp ARGB copy of original with the same pixel size and resolution. The
        /// caller owns both bitmaps.
        /// </summary>
        private Bitmap ConvertToRGB(Bitmap original)
        {
            Bitmap rgbImage = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
            // The new bitmap gets the source's resolution before drawing. DrawImageUnscaled sizes
            // the image by its physical size, so matching resolutions keep the copy pixel for
            // pixel.
            rgbImage.SetResolution(original.HorizontalResolution, original.VerticalResolution);
            Graphics g = Graphics.FromImage(rgbImage);
            g.DrawImageUnscaled(original, 0, 0);
            g.Dispose();
            return rgbImage;
        }

        /// <summary>
        /// Joins every page of every file in inputs into one TIFF in memory and uploads it through
        /// FileHelper.UploadToTemp, returning the string that call gives back. With manipulateTif,
        /// pages are rotated, scaled and made bitonal. Without it, they keep their size and are
        /// only made bitonal. An empty array leaves bitmap null, so the closing SaveAdd throws.
        /// </summary>
        public string JoinTiff(string[] inputs, string fileName, bool manipulateTif, string folder = null)
        {
            EncoderParameters ep = new EncoderParameters(2);
            ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (Int32)_Compression);
            ep.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.MultiFrame);

            EncoderParameters epAdd = new EncoderParameters(2);
            epAdd.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (Int32)_Compression);
            epAdd.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.FrameDimensionPage);

            EncoderParameters epClose = new EncoderParameters(1);
            epClose.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.Flush);

            ImageCodecInfo info = GetTiffInfo();

            Bitmap bitmap = null;
            Bitmap tempBitmap = null;

            Bitmap convertedBitmap = null;

            Bitmap loadedImg = null;
            byte[] byteArray;
            string path;

            try
            {
                using (var ms = new MemoryStream())
                {
                    for (int j = 0; j < inputs.Length; j++)
                    {
                        // Each path is trimmed before loading. The using block releases the file
                        // once all its pages have been appended.
                        using (System.Drawing.Image img = System.Drawing.Image.FromFile(inputs[j].Trim()))
                        {
                            // The page count is taken from the image's first frame dimension, but
                            // pages are selected below by FrameDimension.Page.
                            System.Drawing.Imaging.FrameDimension dimension = new FrameDimension(img.FrameDimensionsList[0]);
                            int pages = img.GetFrameCount(dimension);
                            for (int i = 0; i < pages; i++)
                            {
                                try
                                {
                                    img.SelectActiveFrame(FrameDimension.Page, i);
                                    loadedImg = (Bitmap)img.Clone();
                                    if (manipulateTif)
                                    {
                                        if ((loadedImg.VerticalResolution > (loadedImg.HorizontalResolution / 2)) || loadedImg.VerticalResolution == loadedImg.HorizontalResolution)
                                        {
                                            if (loadedImg.Height < loadedImg.Width)
                                            {
                                                // Here only a 1-bit page is converted to 32bpp
                                                // before rotating. Pages that are not rotated skip
                                                // this step.
                                                if (loadedImg.PixelFormat == PixelFormat.Format1bppIndexed)
                                                {
                                                    loadedImg = ConvertToRGB(loadedImg);
                                                }
                                                loadedImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                            }
                                        }
                                        tempBitmap = ScaleImage(loadedImg, _hRes, _vRes);
                                        // A page that is already 1-bit after scaling is cloned
                                        // rather than passed through the threshold. That happens
                                        // only when ScaleImage returned a clone because the size
                                        // already matched.
                                        if (tempBitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                                        {
                                            convertedBitmap = ConvertToBitonal(tempBitmap);
                                        }
                                        else
                                        {
                                            convertedBitmap = (Bitmap)tempBitmap.Clone();
                                        }
                                    }
                                    else
                                    {
                                        // Without manipulateTif there is no rotation or scaling.
                                        // Each page keeps its own size and resolution and is only
                                        // converted to 1 bit if needed.
                                        if (loadedImg.PixelFormat != PixelFormat.Format1bppIndexed)
                                        {
                                            tempBitmap = ConvertToBitonal(loadedImg);
                                        }
                                        else
                                        {
                                            tempBitmap = (Bitmap)loadedImg.Clone();
                                        }
                                        // Both variables now point to the same bitmap, so the
                                        // finally block disposes it twice.
                                        convertedBitmap = tempBitmap;
                                    }

                                    // Only the first page of the first file starts the TIFF. Every
                                    // later page, including the first page of later files, is
                                    // appended to that anchor.
                                    if (i == 0 && j == 0)
                                    {
                                        bitmap = (Bitmap)convertedBitmap.Clone();
                                        bitmap.Save(ms, info, ep);
                                    }
                                    else
                                    {
                                        bitmap.SaveAdd((Image)convertedBitmap, epAdd);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    log.Error("JoinTif", ex);
                                    throw;
                                }
                                finally
                                {
                                    if (loadedImg != null) { loadedImg.Dispose(); }
                                    if (convertedBitmap != null) { convertedBitmap.Dispose(); }
                                    if (tempBitmap != null) { tempBitmap.Dispose(); }
                                }
                            }
                        }
                    }
                    // Flush finishes the TIFF in the stream before its bytes are copied out.
                    bitmap.SaveAdd(epClose);
                    byteArray = ms.ToArray();
                }
                path = FileHelper.UploadToTemp(fileName, byteArray, false, folder);
            }
            catch (Exception ex)
            {
                log.Error("JoinTif", ex);
                throw;
            }
            finally
            {
                if (bitmap != null) { bitmap.Dispose(); }
            }
            return path;
        }

        /// <summary>
        /// Joins every frame of every input image into one TIFF written to the file at output. The
        /// processing is the same as the path-based overload, except that any page whose format is
        /// not 32bpp ARGB is redrawn before rotation. Each input must be a Bitmap. Any other image
        /// gives null here and throws.
        /// </summary>
        public void JoinTiff(System.Drawing.Image[] inputs, string output, bool manipulateTif)
        {
            EncoderParameters ep = new EncoderParameters(2);
            ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (Int32)_Compression);
            ep.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.MultiFrame);

            EncoderParameters epAdd = new EncoderParameters(2);
            epAdd.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (Int32)_Compression);
            epAdd.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.FrameDimensionPage);

            EncoderParameters epClose = new EncoderParameters(1);
            epClose.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (Int32)System.Drawing.Imaging.EncoderValue.Flush);

            ImageCodecInfo info = GetTiffInfo();

            Bitmap bitmap = null;
            Bitmap loadedImg = null;
            Bitmap resource = null;
            Bitmap tempBitmap = null;
            Bitmap convertedBitmap = null;

            try
            {
                for (int j = 0; j < inputs.Length; j++)
                {
                    loadedImg = inputs[j] as Bitmap;
                    System.Drawing.Imaging.FrameDimension dimension = new FrameDimension(loadedImg.FrameDimensionsList[0]);
                    log.DebugFormat("Page Count[{0}]: {1}", j.ToString(), loadedImg.GetFrameCount(dimension));
                    // Frames are counted and selected by the image's first frame dimension.
                    for (int i = 0; i < loadedImg.GetFrameCount(dimension); i++)
                    {
                        try
                        {
                            loadedImg.SelectActiveFrame(dimension, i);
                            resource = (Bitmap)loadedImg.Clone();
                            if (manipulateTif)
                            {
                                if ((resource.VerticalResolution > (resource.HorizontalResolution / 2)) || resource.VerticalResolution == resource.HorizontalResolution)
                                {
                                    if (resource.Height < resource.Width)
                                    {
                                        // Any page that is not 32bpp ARGB, not only a 1-bit one,
                                        // is redrawn before RotateFlip is applied.
                                        if (resource.PixelFormat != PixelFormat.Format32bppArgb)
                                        {
                                            resource = ConvertToRGB(resource);
                                        }
                                        resource.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                    }
                                }
                                tempBitmap = ScaleImage(resource, _hRes, _vRes);
                                if (tempBitmap.PixelFormat != PixelFormat.Format1bppIndexed)
                                {
                                    convertedBitmap = ConvertToBitonal(tempBitmap);
                                }
                                else
                                {
                                    convertedBitmap = (Bitmap)tempBitmap.Clone();
                                }
                            }
                            else
                            {
                                if (resource.PixelFormat != PixelFormat.Format1bppIndexed)
                                {
                                    tempBitmap = ConvertToBitonal(resource);
                                }
                                else
                                {
                                    tempBitmap = (Bitmap)resource.Clone();
                                }
                                convertedBitmap = tempBitmap;
                            }

                            if (i == 0 && j == 0)
                            {
                                bitmap = (Bitmap)convertedBitmap.Clone();
                                // The first page is saved straight to the output path, and later
                                // pages are appended to that file.
                                bitmap.Save(output, info, ep);
                            }
                            else
                            {
                                bitmap.SaveAdd((Image)convertedBitmap, epAdd);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error(string.Format("JoinTifFailed at {0}[{1}]", j.ToString(), i.ToString()), ex);
                            throw;
                        }
                        finally
                        {
                            if (resource != null) { resource.Dispose(); }
                            if (convertedBitmap != null) { convertedBitmap.Dispose(); }
                            if (tempBitmap != null) { tempBitmap.Dispose(); }
                        }
                    }
                }
                bitmap.SaveAdd(epClose);
            }
            catch (Exception ex)
            {
                log.Error("JoinTif", ex);
                throw;
            }
            finally
            {
                if (bitmap != null) { bitmap.Dispose(); }
                // loadedImg still points at the last element of inputs, so that caller-supplied
                // image is disposed here. Earlier inputs are left to the caller.
                if (loadedImg != null) { loadedImg.Dispose(); }
            }
        }

        /// <summary>
        /// Draws the text in annotateInfo on the first page of originBmp and re-encodes every page
        /// as CCITT4 into a new multi-page bitmap, which it returns. Each key names a position and
        /// its value is the text. The method disposes originBmp, so the caller must not use it
        /// afterwards.
        /// </summary>
        public static Bitmap AnnotatePage(Bitmap originBmp, Font font, NameValueCollection annotateInfo)
        {
            Bitmap resultimg = null;
            Bitmap resource = null;
            MemoryStream stream = new MemoryStream();
            try
            {
                // The frame count is read again on every pass, from the Page dimension of
                // originBmp.
                for (int i = 0; i < originBmp.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page); i++)
                {
                    originBmp.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, i);
                    Bitmap clone = originBmp.Clone() as Bitmap;
                    Bitmap bitonalImg = null;

                    ImageCodecInfo info = GetEncoderInfo("image/tiff");
                    System.Drawing.Imaging.Encoder enc = System.Drawing.Imaging.Encoder.Compression;

                    // Each page is passed through ImageConverter.ConvertImage and then
                    // ImgConvert.ConvertToRGB. Graphics draws on the resulting bitmap, not on the
                    // source frame.
                    resource = ImgConvert.ConvertToRGB(FENNOLIN.Img.Util.ImageConverter.ConvertImage(clone));

                    // Text is drawn only on page 0. Later pages are encoded without annotations.
                    if (i == 0)
                    {
                        try
                        {
                            using (Graphics g = Graphics.FromImage(resource))
                            {
                                for (int j = 0; j < annotateInfo.Count; j++)
                                {
                                    // Both value and key are trimmed. Key matching below ignores
                                    // case, so "Top-Left" and "top-left" behave the same.
                                    string stamp = annotateInfo.Get(j).Trim();
                                    string key = annotateInfo.GetKey(j).Trim();

                                    // The key picks the band of the page (top, bottom, left or
                                    // right). The font height sets the band's thickness.
                                    Rectangle rectangle = PositionRectangle(resource.Height, resource.Width, key, font.Height);
                                    StringFormat format = new StringFormat();
                                    // The key's suffix sets alignment within the band: left or top
                                    // gives Near, center gives Center, right or bottom gives Far.
                                    // For vertical keys the text runs top to bottom, so Near,
                                    // Center and Far place it at the top, middle or bottom of the
                                    // side band. A key not listed keeps the default Near
                                    // alignment.
                                    if (key.Equals("top-left", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("bottom-left", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("vertical-left-top", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("vertical-right-top", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        format.Alignment = StringAlignment.Near;
                                        if (key.ToLower().Contains("vertical"))
                                        {
                                            format.FormatFlags = StringFormatFlags.DirectionVertical;
                                        }
                                    }
                                    else if (key.Equals("top-center", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("bottom-center", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("vertical-left-center", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("vertical-right-center", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        format.Alignment = StringAlignment.Center;
                                        if (key.ToLower().Contains("vertical"))
                                        {
                                            format.FormatFlags = StringFormatFlags.DirectionVertical;
                                        }
                                    }
                                    else if (key.Equals("top-right", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("bottom-right", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("vertical-left-bottom", StringComparison.InvariantCultureIgnoreCase) ||
                                        key.Equals("vertical-right-bottom", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        format.Alignment = StringAlignment.Far;
                                        if (key.ToLower().Contains("vertical"))
                                        {
                                            format.FormatFlags = StringFormatFlags.DirectionVertical;
                                        }
                                    }
                                    // The text is drawn in black inside the band rectangle, using
                                    // the alignment chosen above.
                                    g.DrawString(stamp, font, Brushes.Black, rectangle, format);
                                }

                                bitonalImg = ImgConvert.ConvertToBitonal(resource);
                                EncoderParameters parms = new EncoderParameters(2);
                                // The compression is fixed at CCITT4 here and does not follow the
                                // instance's OutputType.
                                EncoderParameter parm = new EncoderParameter(enc, (long)System.Drawing.Imaging.EncoderValue.CompressionCCITT4);
                                EncoderParameter parm1 = new EncoderParameter(
                                    System.Drawing.Imaging.Encoder.SaveFlag,
                                    (long)System.Drawing.Imaging.EncoderValue.MultiFrame);

                                parms.Param[0] = parm;
                                parms.Param[1] = parm1;

                                // The first bitonal page is cloned as the anchor. It is saved into
                                // stream, and later pages and the Flush call go through it.
                                resultimg = (Bitmap)bitonalImg.Clone();
                                resultimg.Save(stream, info, parms);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.ErrorFormat("[505]error overlay text: {0}", ex.Message);
                            throw;
                        }
                        finally
                        {
                            if (bitonalImg != null) { bitonalImg.Dispose(); }
                            if (resource != null) { resource.Dispose(); }
                        }
                    }
                    else
                    {
                        // Pages after the first are only made bitonal and appended as new pages.
                        bitonalImg = ImgConvert.ConvertToBitonal(resource);

                        EncoderParameters parms = new EncoderParameters(2);
                        EncoderParameter parm = new EncoderParameter(enc, (long)System.Drawing.Imaging.EncoderValue.CompressionCCITT4);
                        EncoderParameter parm1 = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)System.Drawing.Imaging.EncoderValue.FrameDimensionPage);

                        parms.Param[0] = parm;
                        parms.Param[1] = parm1;

                        resultimg.SaveAdd(bitonalImg, parms);
                    }
                }

                // Flush finishes the TIFF in the stream. The stream can only be decoded after this
                // call.
                EncoderParameters lastParameter = new EncoderParameters(1);
                lastParameter.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)System.Drawing.Imaging.EncoderValue.Flush);
                resultimg.SaveAdd(lastParameter);
            }
            catch (Exception ex)
            {
                // Errors are logged here and rethrown, so an unfinished stream is never read.
                log.ErrorFormat("[529]Error overlay img handler: {0}", ex.Message);
                throw;
            }
            finally
            {
                if (resource != null) { resource.Dispose(); }
                // The caller's originBmp is disposed here on every path, success or failure.
                if (originBmp != null) { originBmp.Dispose(); }
                if (resultimg != null) { resultimg.Dispose(); }
            }
            // The stream is rewound so decoding starts at the first byte. It is left open because
            // an image loaded with Image.FromStream keeps reading its stream for as long as the
            // image lives.
            stream.Position = 0;
            return Image.FromStream(stream) as Bitmap;
        }

        /// <summary>
        /// Turns a bitmap into a new 1bpp image at the same size and resolution. A pixel becomes
        /// white when its blue or green channel is very light, or when it passes a randomly chosen
        /// bit-mask test; otherwise it stays black. An image that is already 1-bit is returned as
        /// the same object, so the caller may get back its own argument.
        /// </summary>
        private Bitmap ConvertToBitonal(Bitmap original)
        {
            Bitmap source = null;
            Bitmap bitonalImage = null;

            if (original.PixelFormat != PixelFormat.Format1bppIndexed)
            {
                source = original;
                // Other formats are redrawn into a temporary 32bpp ARGB bitmap, so the byte walk
                // below can assume 4 bytes per pixel.
                if (original.PixelFormat != PixelFormat.Format32bppArgb)
                {
                    source = null;
                    source = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
                    source.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                    using (Graphics g = Graphics.FromImage(source))
                    {
                        g.DrawImageUnscaled(original, 0, 0);
                    }
                }

                // Lock source bitmap in memory
                BitmapData sourceData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height),
                ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

                // Copy image data to binary array
                int imageSize = sourceData.Stride * sourceData.Height;
                // In 32bpp ARGB memory each pixel is stored as blue, green, red, alpha. The alpha
                // byte is never read below.
                byte[] sourceBuffer = new byte[imageSize];
                Marshal.Copy(sourceData.Scan0, sourceBuffer, 0, imageSize);

                // Unlock source bitmap
                source.UnlockBits(sourceData);

                // Create destination bitmap
                bitonalImage = new Bitmap(
                source.Width, source.Height, PixelFormat.Format1bppIndexed);
                // The new 1-bit bitmap uses a palette where bit 0 is black and bit 1 is white.
                // Because the buffer below starts zeroed, every bit that is not set stays black.
                bitonalImage.SetResolution(source.HorizontalResolution, source.VerticalResolution);

                // Lock destination bitmap in memory
                BitmapData destinationData = bitonalImage.LockBits(
                new Rectangle(0, 0, bitonalImage.Width, bitonalImage.Height),
                ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);

                // Create destination buffer
                imageSize = destinationData.Stride * destinationData.Height;
                byte[] destinationBuffer = new byte[imageSize];

                int sourceIndex = 0;
                int destinationIndex = 0;
                int pixelTotal = 0;
                // pixelValue is the bit mask for the current pixel. It starts at 128 (the leftmost
                // pixel of a byte) and is halved for each pixel until it reaches 1.
                byte pixelValue = 128;
                int height = source.Height;
                int width = source.Width;
                // With threshold 0xE0, a channel counts as very light when its top three bits are
                // set, which means a value of 224 or more.
                byte threshold = 0xE0; // Filter for very light colors...

                // rnd.Next(4) returns 0 to 3, so only the masks 0x80 and 0xC0 are ever picked.
                // Each is picked for about half the pixels.
                byte[] patterns = new byte[5] { 0x80, 0x80, 0xC0, 0xC0, 0xE0 };
                bool IsEvenRow = true;
                bool IsEvenColumn = true;
                int randomPatternIndex = 0;
                // The pattern choice is random, so the same input can give a slightly different
                // bitonal image on each call.
                Random rnd = new Random();
                // Iterate lines
                for (int y = 0; y < height; y++)
                {
                    // Each row starts at its own stride offset in both buffers. Any padding bytes
                    // at the end of a destination row stay zero.
                    sourceIndex = y * sourceData.Stride;
                    destinationIndex = y * destinationData.Stride;
                    pixelTotal = 0;
                    pixelValue = 128;
                    // The row flag flips at the start of each row, so row 0 is odd, row 1 even,
                    // and so on.
                    IsEvenRow = !IsEvenRow;

                    // Iterate pixels
                    for (int x = 0; x < width; ++x)
                    {
                        // The column flag is not reset at row start. With an odd width, its phase
                        // shifts from one row to the next.
                        IsEvenColumn = !IsEvenColumn;
                        randomPatternIndex = rnd.Next(4);

                        // The three tests read bytes 0 (blue) and 1 (green). For example, blue
                        // 0xF0 gives 0xF0 & 0xE0 = 0xE0, so the pixel is white whatever its other
                        // channels are.
                        bool isAlreadyWhite = (sourceBuffer[sourceIndex] & threshold) == threshold
                            || (sourceBuffer[sourceIndex + 1] & threshold) == threshold
                            || (sourceBuffer[sourceIndex] & threshold) == threshold;
                        // This test checks green and red together against the mask. With mask
                        // 0x80, any pixel whose green and red are both 128 or more passes.
                        bool rowPatern = (sourceBuffer[sourceIndex + 1] & sourceBuffer[sourceIndex + 2] & patterns[randomPatternIndex]) == patterns[randomPatternIndex];
                        // For example, a grey of 0x90 in all three channels gives 0x90 & 0x80 =
                        // 0x80, so it passes with mask 0x80. With mask 0xC0 it gives 0x80, not
                        // 0xC0, and fails. Such a grey is therefore white about half the time,
                        // while 0x70 grey never passes.
                        bool colPatern = (sourceBuffer[sourceIndex]
                            & sourceBuffer[sourceIndex + 1]
                            & sourceBuffer[sourceIndex + 2]
                            & patterns[randomPatternIndex]) == patterns[randomPatternIndex];
                        // In C#, | binds tighter than &&. The middle test is therefore rowPatern
                        // && (IsEvenColumn | IsEvenRow): the green-red test counts except where
                        // both flags are false.
                        if (isAlreadyWhite ||
                                (
                                rowPatern && IsEvenColumn | IsEvenRow
                                )
                                ||
                                colPatern
                                )
                        {
                            // Add 1 for this pixel
                            pixelTotal += pixelValue;
                        }

                        // Downgrade pixel value
                        if (pixelValue == 1)
                        {
                            // Write and move to next byte
                            destinationBuffer[destinationIndex] = (byte)pixelTotal;

                            destinationIndex++;
                            pixelTotal = 0;
                            pixelValue = 128;
                        }
                        else
                        {
                            // Move to the next pixel
                            pixelValue >>= 1;
                        }


                        // Increment source index by 1 pixel
                        sourceIndex += 4;
                    }

                    // Write remaining bits
                    if (pixelValue != 128)
                    {
                        // A row whose width is not a multiple of 8 stores its last partial byte
                        // here. For 1728-pixel rows there are exactly 216 full bytes, so this step
                        // never writes.
                        destinationBuffer[destinationIndex] = (byte)pixelTotal;
                    }
                }

                // Copy binary image data to destination bitmap
                Marshal.Copy(destinationBuffer, 0, destinationData.Scan0, imageSize);

                // Unlock destination bitmap
                bitonalImage.UnlockBits(destinationData);

                // Only the temporary 32bpp copy is disposed. The caller's original stays alive.
                if (source != original)
                {
                    source.Dispose();
                }
            }
            else
            {
                bitonalImage = original;
            }
            return bitonalImage;
        }

        #region ScalingInterpolation
        /// <summary>
        /// Returns a page exactly 1728 pixels wide. Its height is the paper size at hRes x vRes,
        /// scaled by the same factor that brings that width to 1728. The page is stretched to that
        /// size without keeping its own aspect ratio.
        /// </summary>
        private Bitmap ScaleImage(Image img, float hRes, float vRes)
        {
            SizeF rSize = _RenderPaperSize;
            // For A4 at 204 x 196 this is (int)1687.08 = 1687 by (int)2291.24 = 2291. For Letter
            // it is 1734 by 2156.
            Size size = new Size((int)(rSize.Width * hRes), (int)(rSize.Height * vRes));

            int oriWidth = size.Width;
            int oriHeight = size.Height;

            double ratio = (double)1728 / (double)oriWidth;
            int outputWidth = 1728;
            // For A4: 2291 * 1728 / 1687 = 2346.7, which truncates to 2346. At 98 dpi the height
            // is 1145, giving 1172. For Letter: 2156 * 1728 / 1734 gives 2148.
            int outputHeight = (Int32)(oriHeight * ratio);

            // When the size already matches, the clone keeps the source's own pixel format and
            // resolution, and no new resolution is set on it.
            Bitmap resultBmp = (Bitmap)img.Clone();
            if ((img.Height != outputHeight) || (img.Width != outputWidth))
            {
                // The new bitmap is 32bpp ARGB, filled white and stamped with hRes x vRes. The
                // whole source is stretched over it.
                resultBmp = new Bitmap(outputWidth, outputHeight);
                resultBmp.SetResolution(hRes, vRes);
                using (Graphics graphics = Graphics.FromImage(resultBmp))
                {
                    graphics.Clear(Color.White);
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    // Nearest-neighbour sampling copies source pixels without blending, so it adds
                    // no new grey values.
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    graphics.DrawImage(img, new Rectangle(0, 0, outputWidth, outputHeight), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                }
            }

            return resultBmp;
        }

        /// <summary>
        /// Same target size as ScaleImage, except that a landscape page uses the paper rotated.
        /// Resampling is bicubic, and the result carries hRes x vRes even when no resize is needed.
        /// </summary>
        private Bitmap ScaleAnnotatedImage(Image img, float hRes, float vRes)
        {
            SizeF rSize = this._RenderPaperSize;
            // For landscape A4 at 204 x 196 the page becomes 11.69 x 8.27 inches. That is 2384 by
            // 1620 pixels, scaled to 1728 by 1620 * 1728 / 2384 = 1174.2, so the height is 1174.
            if (img.Width > img.Height)
            {
                rSize = new SizeF(rSize.Height, rSize.Width);
            }
            Size size = new Size((int)(rSize.Width * hRes), (int)(rSize.Height * vRes));

            int oriWidth = size.Width;
            int oriHeight = size.Height;

            double ratio = (double)1728 / (double)oriWidth;
            int outputWidth = 1728;
            int outputHeight = (Int32)(oriHeight * ratio);

            Bitmap resultBmp;
            if (img.Height == outputHeight && img.Width == outputWidth)
            {
                // When the size already matches, the clone's resolution is still set to hRes x
                // vRes, unlike in ScaleImage.
                resultBmp = (Bitmap)img.Clone();
                resultBmp.SetResolution(hRes, vRes);
            }
            else
            {
                resultBmp = new Bitmap(outputWidth, outputHeight);
                resultBmp.SetResolution(hRes, vRes);
                using (Graphics graphics = Graphics.FromImage(resultBmp))
                {
                    graphics.Clear(Color.White);
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    // Bicubic interpolation blends neighbouring pixels, so the later threshold
                    // step sees smoothed greys.
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(img, new Rectangle(0, 0, outputWidth, outputHeight), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                }
            }

            return resultBmp;
        }

        /// <summary>
        /// Stretches img to exactly outputWidth x outputHeight on a new bitmap carrying hRes x
        /// vRes, with no white fill first.
        /// </summary>
        private Bitmap ScaleImage(Image img, int outputWidth, int outputHeight, float hRes, float vRes)
        {
            log.Debug("Scale Image");
            Bitmap resultBmp = new Bitmap(outputWidth, outputHeight);
            resultBmp.SetResolution(hRes, vRes);
            Graphics graphic = Graphics.FromImage(resultBmp);
            graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            graphic.DrawImage(img, new Rectangle(0, 0, outputWidth, outputHeight), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
            graphic.Dispose();
            return resultBmp;
        }

        /// <summary>
        /// Keeps the aspect ratio for a given width. For example, a 2480 x 3508 image scaled to
        /// width 1728 gets height 3508 * 1728 / 2480 = 2444.3, which truncates to 2444.
        /// </summary>
        private Bitmap ScaleByWidth(Image img, int width, float hRes, float vRes)
        {
            double ratio = (double)width / (double)img.Width;
            int outputWidth = width;
            int outputHeight = (Int32)(img.Height * ratio);

            return this.ScaleImage(img, outputWidth, outputHeight, hRes, vRes);
        }
        /// <summary>
        /// Keeps the aspect ratio for a given height. The width is truncated in the same way.
        /// </summary>
        private Bitmap ScaleByHeight(Image img, int height, float hRes, float vRes)
        {
            double ratio = (double)height / (double)img.Height;
            int outputWidth = (Int32)(img.Width * ratio);
            int outputHeight = height;

            return ScaleImage(img, outputWidth, outputHeight, hRes, vRes);
        }
        #endregion

        /// <summary>
        /// Returns the first installed encoder with the image/tiff MIME type, or null if there is
        /// none.
        /// </summary>
        private ImageCodecInfo GetTiffInfo()
        {
            ImageCodecInfo[] info = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo ice in info)
            {
                if (ice.MimeType == "image/tiff")
                    return ice;
            }
            return null;
        }

        /// <summary>
        /// Maps a position key to the band where its text is drawn on a page of the given size.
        /// Side bands run the full height, and top and bottom bands run the full width; each is
        /// fontSize + 15 pixels thick.
        /// </summary>
        private static Rectangle PositionRectangle(Int32 height, Int32 width, string position, Int32 fontSize)
        {
            String positionValue = string.Empty;

            Rectangle rectangle = new Rectangle();
            // The vertical checks come first, so a key such as "vertical-left-top" maps to the
            // left band rather than the top band.
            if (position.ToUpper().Contains("VERTICAL-LEFT"))
            {
                positionValue = "LEFT";
            }
            else if (position.ToUpper().Contains("VERTICAL-RIGHT"))
            {
                positionValue = "RIGHT";
            }
            else if (position.ToUpper().Contains("TOP"))
            {
                positionValue = "TOP";
            }
            else if (position.ToUpper().Contains("BOTTOM"))
            {
                positionValue = "BOTTOM";
            }

            switch (positionValue)
            {
                case "LEFT":
                    rectangle.X = 0;
                    rectangle.Y = 0;
                    rectangle.Height = height;
                    rectangle.Width = fontSize + 15;
                    break;
                case "RIGHT":
                    // The right band starts fontSize + 55 pixels from the right edge. For a
                    // 1728-wide page and a 30-pixel font, X = 1643 and the band is 45 wide.
                    rectangle.X = width - fontSize - 55;
                    rectangle.Y = 0;
                    rectangle.Height = height;
                    rectangle.Width = fontSize + 15;
                    break;
                case "TOP":
                    rectangle.X = 0;
                    rectangle.Y = 0;
                    rectangle.Width = width;
                    rectangle.Height = fontSize + 15;
                    break;
                case "BOTTOM":
                    rectangle.X = 0;
                    // The bottom band starts fontSize + 22 pixels above the bottom edge. For a
                    // 2346-high page and a 30-pixel font, Y = 2294 and the band is 45 high.
                    rectangle.Y = height - fontSize - 22;
                    rectangle.Height = fontSize + 15;
                    rectangle.Width = width;
                    break;
                // A key matching none of the four words leaves an empty rectangle at 0,0 with zero
                // size.
                default:
                    break;
            }
            return rectangle;
        }

        /// <summary>
        /// Static counterpart of GetTiffInfo that takes any MIME type, so the static AnnotatePage
        /// can use it. It returns null when no encoder matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimetype)
        {
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < encoders.Length; i++)
            {
                if (encoders[i].MimeType == mimetype)
                {
                    return encoders[i];
                }
            }
            return null;
        }
    }
}
