/*
 * Converts and merges TIFF images into bitonal multi-page TIFF output sized for fax, and stamps
 * text onto pages. Callers first set OutputType, PaperSize and Resolution. These pick the
 * compression, the paper size in inches and the DPI that ConvertTiff and both JoinTiff overloads
 * read later. Each page is taken frame by frame and may be rotated to portrait and stretched by
 * ScaleImage to a 1728-pixel-wide canvas. ConvertToBitonal then reduces it to 1 bit per pixel. The
 * first page is saved with the multi-frame flag, later pages are appended with SaveAdd on that
 * same bitmap, and a final flush closes the file; AnnotatePage is static, ignores these settings
 * and writes CCITT4 into a memory stream.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
// WelsaRix.FaxServer.Imaging.ImageConverter is FENNOLIN.Img.Util.ImageConverter (011).
using FENNOLIN.Entity.Job;
using FENNOLIN.Img;
using FENNOLIN.Img.Util;
using log4net;

namespace FENNOLIN.RenderAgent
{
    public class TiffMgr
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TiffMgr));
        private PixelFormat _Format;
        private SizeF _RenderPaperSize;
        /// <summary>
        /// The setters store the raw enum values here, but conversions read only the derived
        /// _Compression, _RenderPaperSize, _hRes and _vRes.
        /// </summary>
        private RenderOutputType _OutputType;
        private RenderPaperSize _PaperSize;
        private RenderResolution _Resolution;
        /// <summary>
        /// Horizontal and vertical DPI used by ScaleImage; 204 by 196 unless Resolution is set to
        /// STANDARD, which lowers the vertical value to 98.
        /// </summary>
        private float _hRes = 204;
        private float _vRes = 196;
        /// <summary>
        /// Paper sizes in inches, width by height; ScaleImage multiplies them by the DPI values to
        /// get the page's pixel proportions.
        /// </summary>
        private SizeF letterSize = new SizeF(8.5F, 11F);
        private SizeF legalSize = new SizeF(8.5F, 14F);
        private SizeF A4Size = new SizeF(8.27F, 11.69F);
        /// <summary>
        /// Compression used for every page written by ConvertTiff and JoinTiff; it stays run-length
        /// unless OutputType picks G3 or G4.
        /// </summary>
        private EncoderValue _Compression = EncoderValue.CompressionRle; // Set default compression

        public TiffMgr()
        {
            // A4 is used until PaperSize is set to one of the three recognised values.
            _RenderPaperSize = A4Size; // default to A4
        }

        public RenderOutputType OutputType
        {
            set
            {
                _OutputType = value;
                // Only G3 and G4 change the compression; any other value leaves the current one,
                // so a later different value does not undo an earlier G3 or G4.
                if (_OutputType == RenderOutputType.G3)
                {
                    _Compression = EncoderValue.CompressionCCITT3;
                }
                else if (_OutputType == RenderOutputType.G4)
                    _Compression = EncoderValue.CompressionCCITT4;
            }
        }

        public RenderPaperSize PaperSize
        {
            set
            {
                _PaperSize = value;
                // Values other than A4, LEGAL and LETTER leave the previous paper size in place.
                if (_PaperSize == RenderPaperSize.A4)
                    _RenderPaperSize = A4Size;
                else if (_PaperSize == RenderPaperSize.LEGAL)
                    _RenderPaperSize = legalSize;
                else if (_PaperSize == RenderPaperSize.LETTER)
                    _RenderPaperSize = letterSize;
            }
        }

        public RenderResolution Resolution
        {
            set
            {
                _Resolution = value;
                // Only STANDARD changes the DPI; any other value keeps whatever _hRes and _vRes
                // hold, so once STANDARD has been set the vertical DPI stays at 98 for this
                // instance.
                if (_Resolution == RenderResolution.STANDARD)
                {
                    _hRes = 204f;
                    _vRes = 98f;
                }
            }
        }

        /// <summary>
        /// Re-encodes every page of the TIFF at input into a new TIFF at output: each frame is
        /// optionally rotated, scaled to the paper layout, made bitonal and written with the
        /// current compression. Pages are written one at a time, so a failure part way through is
        /// logged and rethrown after earlier pages already reached the output file.
        /// </summary>
        public void ConvertTiff(string input, string output, bool rotate)
        {
            log.Debug("Convert Tiff Begins");
            //doing conversion

            Bitmap bmp_tif_Original = null;
            Bitmap bmp_tif_New = null;

            try
            {
                // Image.FromFile keeps the input file open until this bitmap is disposed in the
                // outer finally.
                bmp_tif_Original = Image.FromFile(input) as Bitmap;
                int intFrameCount = bmp_tif_Original.GetFrameCount(FrameDimension.Page);
                //header parameters
                EncoderParameters parameters = new EncoderParameters(2);
                // Three parameter sets drive the GDI+ multi-frame sequence: MultiFrame on the
                // first Save, FrameDimensionPage on each SaveAdd, and Flush once at the end to
                // close the file.
                parameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)_Compression);
                parameters.Param[1] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame); //multi frame tiff
                                                                                                             //continue pages parameters
                EncoderParameters ContinueParameters = new EncoderParameters(2);
                ContinueParameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)_Compression);
                ContinueParameters.Param[1] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                //close stream parameters
                EncoderParameters closeParameter = new EncoderParameters(1);
                closeParameter.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush); //close tiff file

                // GetTiffInfo returns null when no installed encoder reports the image/tiff MIME
                // type.
                ImageCodecInfo tifInfo = this.GetTiffInfo();

                for (int j = 0; j < intFrameCount; j++)
                {
                    Bitmap bmp_frame = null;
                    Bitmap bmp_frame_converted = null;
                    Bitmap bmp_frame_scaleImge = null;
                    try
                    {
                        bmp_tif_Original.SelectActiveFrame(FrameDimension.Page, j); //select frame
                        bmp_frame = bmp_tif_Original.Clone() as Bitmap;
                        if (bmp_frame.PixelFormat == PixelFormat.Format1bppIndexed) //1bpp tif
                        {
                            // Indexed 1bpp frames are redrawn as 32bpp ARGB first, so rotation,
                            // scaling and ConvertToBitonal all start from a full-colour frame.
                            bmp_frame = ConvertToRGB(bmp_frame);
                        }
                        //assign rotation correction
                        if (rotate) //assume that the correction applies to all pages 
                        {
                            //doing rotation correction
                            if (bmp_frame.VerticalResolution > bmp_frame.HorizontalResolution / 2 || bmp_frame.VerticalResolution == bmp_frame.HorizontalResolution)
                            {
                                //doing rotation correction
                                if (bmp_frame.Height < bmp_frame.Width)
                                {
                                    // Rotation needs vertical DPI above half the horizontal DPI,
                                    // or equal to it, and then a landscape frame; 204 by 196 (196
                                    // > 102) or 200 by 200 qualify, while 204 by 98 (98 is not
                                    // above 102) is never rotated. Qualifying landscape frames are
                                    // turned 90 degrees clockwise to portrait.
                                    bmp_frame.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                }
                            }
                        }
                        // ScaleImage stretches the frame to 1728 pixels wide and the paper-derived
                        // height, and ConvertToBitonal then reduces that copy to 1bpp.
                        bmp_frame_scaleImge = this.ScaleImage(bmp_frame, _hRes, _vRes);
                        bmp_frame_converted = ConvertToBitonal(bmp_frame_scaleImge);

                        if (j == 0)
                        {
                            // The first page's clone becomes the bitmap that owns the output file;
                            // every later page is appended through it, so it must stay undisposed
                            // until the flush.
                            bmp_tif_New = bmp_frame_converted.Clone() as Bitmap; //tif file (1st page)
                            bmp_tif_New.Save(output, tifInfo, parameters);//tif file with header
                        }
                        else  //subsequent pages
                            bmp_tif_New.SaveAdd(bmp_frame_converted, ContinueParameters);
                    }
                    catch (Exception ex)
                    {
                        // The failing page index is logged here; the outer catch logs again before
                        // the exception reaches the caller.
                        log.Error("ErrorConvertTif Failed at:" + j.ToString(), ex);
                        throw;
                    }
                    finally
                    {
                        // Per-page bitmaps are released on every iteration, also on failure, so a
                        // long document does not hold all its frames at once.
                        if (bmp_frame != null)
                            bmp_frame.Dispose();
                        if (bmp_frame_scaleImge != null)
                            bmp_frame_scaleImge.Dispose();
                        if (bmp_frame_converted != null)
                            bmp_frame_converted.Dispose();
                    }
                }
                // The flush finalises the TIFF and goes through bmp_tif_New, so it needs the loop
                // to have written at least one page; an input with no frames ends in an exception
                // here that the catch logs and rethrows.
                bmp_tif_New.SaveAdd(closeParameter); //close stream
            }
            catch (Exception ex)
            {
                log.Error("Error Convert tif", ex);
                throw;
            }
            finally
            {
                // Disposing the output bitmap and the source releases both files only after the
                // flush has run.
                if (bmp_tif_New != null)
                    bmp_tif_New.Dispose();
                if (bmp_tif_Original != null)
                    bmp_tif_Original.Dispose();
            }
            log.Debug("Convert Tiff End");
        }

        /// <summary>
        /// Copies a bitmap into a new 32bpp ARGB bitmap of the same pixel size. The resolution is
        /// copied first because DrawImageUnscaled draws at the image's physical size, so matching
        /// DPI gives a one-to-one pixel copy. The input is not disposed; the caller owns both
        /// bitmaps.
        /// </summary>
        private Bitmap ConvertToRGB(Bitmap original)
        {
            Bitmap cloneBmp = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
            cloneBmp.SetResolution(original.HorizontalResolution, original.VerticalResolution);
            Graphics g = Graphics.FromImage(cloneBmp);
            g.DrawImageUnscaled(original, 0, 0);
            g.Dispose();

            return cloneBmp;
        }

        /// <summary>
        /// Join tiff files into a single multiframe tiff file.
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="output"></param>
        /// <param name="manipulateTif"></param>
        public void JoinTiff(string[] inputs, string output, bool manipulateTif)
        {
            //header parameters
            EncoderParameters parameters = new EncoderParameters(2);
            // Writes the pages of all files, in array order, into one output TIFF using the same
            // first-Save, SaveAdd, Flush sequence as ConvertTiff.
            parameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)_Compression);
            parameters.Param[1] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame); //multi frame tiff
                                                                                                         //continue pages parameters
            EncoderParameters ContinueParameters = new EncoderParameters(2);
            ContinueParameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)_Compression);
            ContinueParameters.Param[1] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
            //close stream pages parameters
            EncoderParameters closeParameter = new EncoderParameters(1);
            closeParameter.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush); //close tiff file

            ImageCodecInfo tifInfo = this.GetTiffInfo();

            // tif_First owns the output file from the first page of the first input until the
            // flush; the other bitmaps are per-page and released in the inner finally.
            Bitmap tif_First = null;
            Bitmap original = null;
            Bitmap bitmap = null;
            Bitmap bitmap_2 = null;
            Bitmap bmp_frame = null;
            try
            {
                for (int fileCount = 0; fileCount < inputs.Length; fileCount++)
                {
                    // Each opened file is assigned to the same variable. The previous one is
                    // disposed before the next is opened, and the last one in the finally block.
                    if (original != null)
                        original.Dispose();
                    // Paths are trimmed before opening, so surrounding spaces in the array entries
                    // are tolerated.
                    original = (Bitmap)Bitmap.FromFile(inputs[fileCount].Trim());
                    // The count uses the file's first listed frame dimension, but
                    // SelectActiveFrame below always uses FrameDimension.Page.
                    FrameDimension dimension = new FrameDimension(original.FrameDimensionsList[0]);
                    int intTifFrames = original.GetFrameCount(dimension);
                    for (int index = 0; index < intTifFrames; index++)
                    {
                        try
                        {
                            original.SelectActiveFrame(FrameDimension.Page, index); //select frame
                            bmp_frame = original.Clone() as Bitmap;
                            // With manipulateTif set, a page is rotated if needed, stretched by
                            // ScaleImage and made bitonal; without it the page keeps its own pixel
                            // size and DPI and is only made bitonal.
                            if (manipulateTif)
                            {
                                //doing rotation assessment
                                if (bmp_frame.VerticalResolution > bmp_frame.HorizontalResolution / 2 || bmp_frame.VerticalResolution == bmp_frame.HorizontalResolution)
                                {
                                    //doing rotation correction
                                    if (bmp_frame.Height < bmp_frame.Width)
                                    {
                                        // Here the 1bpp-to-RGB redraw happens only for pages that
                                        // will be rotated; other 1bpp pages go straight to
                                        // ScaleImage.
                                        if (bmp_frame.PixelFormat == PixelFormat.Format1bppIndexed) //1bpp tif
                                        {
                                            bmp_frame = this.ConvertToRGB(bmp_frame);
                                        }
                                        bmp_frame.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                    }
                                }
                                bitmap_2 = this.ScaleImage(bmp_frame, _hRes, _vRes);
                                // ScaleImage returns a new 32bpp bitmap when sizes differ but a
                                // clone when the page already has the target size, and that clone
                                // may still be 1bpp; such a page is cloned instead of thresholded
                                // again.
                                if (bitmap_2.PixelFormat != PixelFormat.Format1bppIndexed)
                                    bitmap = this.ConvertToBitonal(bitmap_2);
                                else
                                    bitmap = bitmap_2.Clone() as Bitmap;
                            }
                            else
                            {
                                //convert to bitonal only
                                if (bmp_frame.PixelFormat != PixelFormat.Format1bppIndexed)
                                    bitmap_2 = this.ConvertToBitonal(bmp_frame);
                                else
                                    bitmap_2 = bmp_frame.Clone() as Bitmap;
                                bitmap = bitmap_2;
                            }
                            //both file1 and file2 first page is part of first render
                            if (index == 0 && fileCount == 0)
                            {
                                // Only the very first page of the first file creates the output;
                                // every page of later files, including their first, is appended.
                                tif_First = bitmap.Clone() as Bitmap;
                                tif_First.Save(output, tifInfo, parameters);//body has header
                            }
                            else
                                tif_First.SaveAdd(bitmap, ContinueParameters);//subsquents pages
                        }
                        catch (Exception ex)
                        {
                            log.Error("JoinTif", ex);
                            throw;
                        }
                        finally
                        {
                            if (bmp_frame != null)
                                bmp_frame.Dispose();
                            if (bitmap != null)
                                bitmap.Dispose();
                            if (bitmap_2 != null)
                                bitmap_2.Dispose();
                        }
                    }//while processing a pagebreak
                }
                // The flush closes the combined file; like ConvertTiff it needs at least one page
                // to have created tif_First.
                tif_First.SaveAdd(closeParameter); //close stream
            }
            catch (Exception ex)
            {
                log.Error("JoinTif", ex);
                throw;
            }
            finally
            {
                if (tif_First != null)
                    tif_First.Dispose();
                // Only the last opened input is still held here; earlier ones were disposed as the
                // loop moved to the next path.
                if (original != null)
                    original.Dispose();
            }
        }

        /// <summary>
        /// Join tiff images into a single multiframe tiff file.
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="output"></param>
        /// <param name="manipulateTif"></param>
        public void JoinTiff(Image[] inputs, string output, bool manipulateTif)
        {
            //header parameters
            EncoderParameters parameters = new EncoderParameters(2);
            // Same page pipeline as the path-based overload, but frames are read from images
            // already in memory instead of from files.
            parameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)_Compression);
            parameters.Param[1] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame); //multi frame tiff
                                                                                                         //continue pages parameters
            EncoderParameters ContinueParameters = new EncoderParameters(2);
            ContinueParameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)_Compression);
            ContinueParameters.Param[1] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
            //close stream pages parameters
            EncoderParameters closeParameter = new EncoderParameters(1);
            closeParameter.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush); //close tiff file

            ImageCodecInfo tifInfo = this.GetTiffInfo();

            Bitmap tif_First = null;
            Bitmap original = null;
            Bitmap bitmap = null;
            Bitmap bitmap_2 = null;
            Bitmap bmp_frame = null;
            try
            {
                for (int fileCount = 0; fileCount < inputs.Length; fileCount++)
                {
                    // Each input must be a Bitmap; the as-cast gives null for any other Image type
                    // and the next line then throws.
                    original = inputs[fileCount] as Bitmap;
                    FrameDimension dimension = new FrameDimension(original.FrameDimensionsList[0]);
                    log.DebugFormat("Page Count[{0}]: {1}", fileCount.ToString(), original.GetFrameCount(dimension));
                    // The frame count is read again on every loop test, after also being logged
                    // per input above.
                    for (int index = 0; index < original.GetFrameCount(dimension); index++)
                    {
                        try
                        {
                            // Unlike the path overload, frames are selected with the same
                            // dimension that was used for counting.
                            original.SelectActiveFrame(dimension, index); //select frame
                            bmp_frame = original.Clone() as Bitmap;
                            if (manipulateTif)
                            {
                                //doing rotation assessment
                                if (bmp_frame.VerticalResolution > bmp_frame.HorizontalResolution / 2 || bmp_frame.VerticalResolution == bmp_frame.HorizontalResolution)
                                {
                                    //doing rotation correction
                                    if (bmp_frame.Height < bmp_frame.Width)
                                    {
                                        // Here any frame not already 32bpp ARGB is redrawn before
                                        // rotation, not only 1bpp frames.
                                        if (bmp_frame.PixelFormat != PixelFormat.Format32bppArgb) //1bpp tif
                                        {
                                            bmp_frame = this.ConvertToRGB(bmp_frame);
                                        }
                                        bmp_frame.RotateFlip(RotateFlipType.Rotate90FlipNone);
                                    }
                                }
                                bitmap_2 = this.ScaleImage(bmp_frame, _hRes, _vRes);
                                if (bitmap_2.PixelFormat != PixelFormat.Format1bppIndexed)
                                    bitmap = this.ConvertToBitonal(bitmap_2);
                                else
                                    bitmap = bitmap_2.Clone() as Bitmap;
                            }
                            else
                            {
                                //convert to bitonal only
                                if (bmp_frame.PixelFormat != PixelFormat.Format1bppIndexed)
                                    bitmap_2 = this.ConvertToBitonal(bmp_frame);
                                else
                                    bitmap_2 = bmp_frame.Clone() as Bitmap;
                                bitmap = bitmap_2;
                            }
                            //both file1 and file2 first page is part of first render
                            if (index == 0 && fileCount == 0)
                            {
                                tif_First = bitmap.Clone() as Bitmap;
                                tif_First.Save(output, tifInfo, parameters);//body has header
                            }
                            else
                                tif_First.SaveAdd(bitmap, ContinueParameters);//subsquents pages
                        }
                        catch (Exception ex)
                        {
                            log.Error(String.Format("JoinTifFailed at {0}[{1}]", fileCount.ToString(), index.ToString()), ex);
                            throw;
                        }
                        finally
                        {
                            if (bmp_frame != null)
                                bmp_frame.Dispose();
                            if (bitmap != null)
                                bitmap.Dispose();
                            if (bitmap_2 != null)
                                bitmap_2.Dispose();
                        }
                    }//while processing a pagebreak
                }
                tif_First.SaveAdd(closeParameter); //close stream
            }
            catch (Exception ex)
            {
                log.Error("JoinTif", ex);
                throw;
            }
            finally
            {
                if (tif_First != null)
                    tif_First.Dispose();
                // Only the last input image is disposed by this method; earlier inputs stay with
                // the caller, and the last one must not be used after the call.
                if (original != null)
                    original.Dispose();
            }
        }

        /// <summary>
        /// Overlay to a RGB format
        /// </summary>
        /// <param name="originBmp">original bitmap</param>
        /// <param name="font">font[3rd party side]</param>
        /// <param name="annotateInfo">[align,text]</param>
        /// <returns>overlaid bitmap</returns>
        public static Bitmap AnnotatePage(Bitmap originBmp, Font font, NameValueCollection annotateInfo)
        {
            // Draws the annotateInfo texts on the first page only, makes every page bitonal, and
            // re-encodes all pages as a CCITT4 multi-page TIFF in memory, returning the bitmap
            // decoded from that stream. Each entry's key is read as the position name and its
            // value as the text to draw.
            Bitmap annotatedBmp = null, annotatedBmp_RGB = null;
            MemoryStream ms = new MemoryStream();
            try
            {
                //processed manipulated tiff
                for (int i = 0; i < originBmp.GetFrameCount(FrameDimension.Page); i++)
                {
                    originBmp.SelectActiveFrame(FrameDimension.Page, i);
                    Bitmap sourceBmp = originBmp.Clone() as Bitmap;
                    Bitmap resultBmp = null;
                    ImageCodecInfo info = GetEncoderInfo("image/tiff");
                    Encoder encoder = Encoder.Compression;
                    // Every page, annotated or not, passes through ImageConverter.ConvertImage and
                    // then ImgConvert.ConvertToRGB before any drawing or thresholding here.
                    annotatedBmp_RGB = ImgConvert.ConvertToRGB(FENNOLIN.Img.Util.ImageConverter.ConvertImage(sourceBmp));
                    // Page 0 opens the in-memory TIFF with the MultiFrame flag and later pages
                    // append to annotatedBmp, so a failure on page 0 stops the whole method.
                    if (i == 0)//Header
                    {
                        try
                        {
                            using (Graphics g = Graphics.FromImage(annotatedBmp_RGB))
                            {
                                for (int j = 0; j < annotateInfo.Count; j++)
                                {
                                    // Despite the variable names, textAlign holds the text to draw
                                    // and textPosition holds the position name from the key.
                                    string textAlign = annotateInfo.Get(j).Trim();
                                    string textPosition = annotateInfo.GetKey(j).Trim();
                                    // font.Height, the font's line spacing in pixels, sizes the
                                    // band the text is placed in.
                                    Rectangle rectangle = PositionRectangle(annotatedBmp_RGB.Height, annotatedBmp_RGB.Width,
                                                                            textPosition, font.Height);
                                    StringFormat format = new StringFormat();
                                    // Positions ending in left or top get near alignment, centre
                                    // ones centre alignment, and ones ending in right or bottom
                                    // far alignment; vertical positions also get vertical text
                                    // direction. An unrecognised name keeps the default format
                                    // and, through PositionRectangle, an empty rectangle.
                                    if (textPosition.Equals("top-left", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("bottom-left", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("vertical-left-top", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("vertical-right-top", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        format.Alignment = StringAlignment.Near;
                                        if (textPosition.ToLower().Contains("vertical"))
                                            format.FormatFlags = StringFormatFlags.DirectionVertical;
                                    }
                                    else if (textPosition.Equals("top-center", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("bottom-center", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("vertical-left-center", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("vertical-right-center", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        format.Alignment = StringAlignment.Center;
                                        if (textPosition.ToLower().Contains("vertical"))
                                            format.FormatFlags = StringFormatFlags.DirectionVertical;
                                    }
                                    else if (textPosition.Equals("top-right", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("bottom-right", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("vertical-left-bottom", StringComparison.InvariantCultureIgnoreCase) ||
                                        textPosition.Equals("vertical-right-bottom", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        format.Alignment = StringAlignment.Far;
                                        if (textPosition.ToLower().Contains("vertical"))
                                            format.FormatFlags = StringFormatFlags.DirectionVertical;
                                    }
                                    g.DrawString(textAlign, font, Brushes.Black, rectangle, format);
                                }
                                // Thresholding goes through ImgConvert and the compression is
                                // fixed at CCITT4, independent of the instance settings, since
                                // this method is static.
                                resultBmp = ImgConvert.ConvertToBitonal(annotatedBmp_RGB);
                                EncoderParameters encoder_Parameters =
                                    new EncoderParameters(2) {
                                        Param = {[0] = new EncoderParameter(encoder, (long)EncoderValue.CompressionCCITT4)
                                       ,[1] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame)
                                }};
                                // annotatedBmp is the clone that owns the stream's frames; every
                                // later page is appended to it with SaveAdd.
                                annotatedBmp = resultBmp.Clone() as Bitmap;
                                annotatedBmp.Save(ms, info, encoder_Parameters);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.ErrorFormat("[505]error overlay text: {0}",ex.Message);
                            throw;
                        }
                        finally
                        {
                            if (resultBmp != null)
                                resultBmp.Dispose();
                            if (annotatedBmp_RGB != null)
                                annotatedBmp_RGB.Dispose();
                        }
                    }
                    else
                    {
                        // Later pages carry no text; they are only thresholded and appended.
                        resultBmp = ImgConvert.ConvertToBitonal(annotatedBmp_RGB);
                        EncoderParameters encoder_Parameters =
                            new EncoderParameters(2) {
                                Param = {[0] = new EncoderParameter(encoder, (long)EncoderValue.CompressionCCITT4)
                               ,[1] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage)
                        }};
                        annotatedBmp.SaveAdd(resultBmp, encoder_Parameters);
                    }
                }
                EncoderParameters closeParameter = new EncoderParameters(1) { Param = { [0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush) } }; //close tiff file
                // The flush finishes the TIFF in the memory stream before it is rewound and
                // decoded.
                annotatedBmp.SaveAdd(closeParameter); //close the stream
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown to the caller.
                log.ErrorFormat("[529]Error overlay img handler: {0}",ex.Message);
                throw;
            }
            finally
            {
                if (annotatedBmp_RGB != null)
                    annotatedBmp_RGB.Dispose();
                // The caller's originBmp is disposed here whether or not the method succeeds, so
                // it must not be used after the call.
                if (originBmp != null)
                    originBmp.Dispose();
                if (annotatedBmp != null)
                    annotatedBmp.Dispose();
            }
            // The stream is rewound before decoding and stays open, because GDI+
            // needs the stream for the lifetime of the returned image.
            ms.Position = 0;
            return Image.FromStream(ms) as Bitmap;
        }

        /// <summary>
        /// Thresholds a bitmap into a new 1bpp indexed bitmap with the same pixel size and DPI. A
        /// bitmap that is already 1bpp is returned as the same object, not a copy, so input and
        /// result are then one bitmap.
        /// </summary>
        private Bitmap ConvertToBitonal(Bitmap original)
        {
            Bitmap sourceTemp;
            Bitmap final = null;

            if (original.PixelFormat != PixelFormat.Format1bppIndexed)
            {
                sourceTemp = original;

                //this segment is to filter format error doc(non-standard pixel format tif doc from MS OpenXML to Convert class lib)
                if (sourceTemp.PixelFormat != PixelFormat.Format32bppArgb)
                {
                    // Any other non-1bpp format is redrawn into 32bpp ARGB, so the byte walk below
                    // can always read four bytes per pixel.
                    sourceTemp = null;
                    sourceTemp = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
                    sourceTemp.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                    using (Graphics g = Graphics.FromImage(sourceTemp))
                    {
                        g.DrawImageUnscaled(original, 0, 0);
                    }
                }

                BitmapData sourceData =
                    sourceTemp.LockBits(new Rectangle(0, 0, sourceTemp.Width, sourceTemp.Height),
                              ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

                // Stride, not width times four, gives the bytes per row including padding; each
                // row's start position below is computed from it.
                var byteCount = sourceData.Stride * sourceData.Height;
                var sourceBuffer = new byte[byteCount];
                System.Runtime.InteropServices.Marshal.Copy(sourceData.Scan0, sourceBuffer, 0, byteCount);
                sourceTemp.UnlockBits(sourceData);

                final = new Bitmap(sourceTemp.Width, sourceTemp.Height,
                             PixelFormat.Format1bppIndexed);
                final.SetResolution(sourceTemp.HorizontalResolution, sourceTemp.VerticalResolution);
                var finalData = final.LockBits(new Rectangle(0, 0, final.Width, final.Height),
                                   ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);

                // For 1bpp, stride is the row's bits rounded up to whole bytes and padded to a
                // multiple of four, so a 1728-pixel row is 216 bytes.
                byteCount = finalData.Stride * finalData.Height;
                var finalBuffer = new byte[byteCount];

                int sourcePosition = 0;
                int destPosition = 0;
                byte pixel = 0;
                // bytesRemaining is the bit mask for the next pixel, starting at 128, the most
                // significant bit, and halving each pixel; a set bit selects palette index 1,
                // white in the default 1bpp palette.
                int bytesRemaining = 128;

                int height = sourceTemp.Height;
                int width = sourceTemp.Width;
                bool dither = false;
                bool min_cont_threshold = false;
                // 224 keeps the top three bits of a byte; a channel passes when all three are set,
                // which means a value of 224 or more.
                byte whitepixel = 224;

                // r.Next(4) yields 0 to 3, so each pixel's threshold is picked from the first four
                // entries, 128 or 192 with equal odds.
                byte[] gThresholds = { 128, 128, 192, 192, 224 };
                // These flags flip every line and every pixel; lastWhiteHorizontal is not reset
                // between lines, so its phase carries over from the previous row.
                bool lastWhiteHorizontal = true;
                bool lastWhiteVertical = true;
                int pixelWhiteNess = 0;

                Random r = new Random();

                for (int line = 0; line < height; line++)
                {
                    sourcePosition = line * sourceData.Stride;
                    destPosition = line * finalData.Stride;
                    pixel = 0;
                    bytesRemaining = 128;
                    lastWhiteVertical = (lastWhiteVertical == true ? false : true);
                    for (int pixelCount = 0; pixelCount < width; pixelCount++)
                    {
                        lastWhiteHorizontal = (lastWhiteHorizontal == true ? false : true);

                        pixelWhiteNess = r.Next(4);
                        // In 32bpp ARGB memory order a pixel's bytes are blue, green, red, alpha,
                        // so this test passes when blue or green is at least 224.
                        bool pixmin_threshold_test1 = ((sourceBuffer[sourcePosition] & (whitepixel)) == whitepixel ||
                                                         (sourceBuffer[sourcePosition + 1] & (whitepixel)) == whitepixel ||
                                                         (sourceBuffer[sourcePosition] & (whitepixel)) == whitepixel);
                        // dither holds when green and red both contain every bit of the random
                        // threshold; min_cont_threshold needs blue, green and red all to contain
                        // them.
                        dither = (((sourceBuffer[sourcePosition + 1] & sourceBuffer[sourcePosition + 2]) &
                                      gThresholds[pixelWhiteNess]) == (gThresholds[pixelWhiteNess]));
                        min_cont_threshold = ((sourceBuffer[sourcePosition] & sourceBuffer[sourcePosition + 1] &
                                                   sourceBuffer[sourcePosition + 2] & gThresholds[pixelWhiteNess]) ==
                                                  (gThresholds[pixelWhiteNess]));
                        // Example: blue 230 passes the first test outright; a grey of 200 in all
                        // channels fails it (200 AND 224 is 192) but passes min_cont_threshold for
                        // either threshold, so it turns white; a grey of 100 fails all three tests
                        // and stays black.
                        if ((pixmin_threshold_test1 || (dither && (lastWhiteHorizontal || lastWhiteVertical)))
                            || (min_cont_threshold)
                                )
                        {
                            pixel += (byte)bytesRemaining;
                        }
                        // After the eighth pixel the mask is 1: the byte is stored and a new one
                        // starts at the top bit.
                        if (bytesRemaining == 1)
                        {
                            finalBuffer[destPosition] = pixel;
                            destPosition++;
                            pixel = 0;
                            bytesRemaining = 128;
                        }
                        else
                        {
                            bytesRemaining >>= 1;
                        }
                        // Four source bytes per pixel, matching the 32bpp layout.
                        sourcePosition += 4;
                    }
                    // A row whose width is not a multiple of eight ends in a partly filled byte,
                    // stored here with its unused low bits left at 0.
                    if (bytesRemaining != 128)
                    {
                        finalBuffer[destPosition] = pixel;
                    }
                }

                // Copying the whole buffer with the 1bpp stride writes every row, padding
                // included, before the bits are unlocked.
                System.Runtime.InteropServices.Marshal.Copy(finalBuffer, 0, finalData.Scan0, byteCount);
                final.UnlockBits(finalData);
                // Only the temporary 32bpp copy is disposed; the caller's original is never
                // disposed by this method.
                if (sourceTemp != original)
                {
                    sourceTemp.Dispose();
                }
            }
            else
            {
                final = original;
            }
            return final;
        }

        /// <summary>
        /// Stretches img to the fax width of 1728 pixels and a height taken from the paper size and
        /// DPI, drawing the whole source without keeping its own aspect ratio. Example for A4 at
        /// 204 by 196: 8.27 x 204 = 1687 and 11.69 x 196 = 2291 after truncation, the ratio is
        /// 1728/1687, so the output is 1728 by 2346. The same size at 204 by 98 gives 1728 by 1172,
        /// and Letter at 204 by 196 gives 1728 by 2148.
        /// </summary>
        private Bitmap ScaleImage(Image img, float hRes, float vRes)
        {
            //need to calculate the pixel height and width
            var a = this._RenderPaperSize;
            //we use 200 dpi or 204dpi as the rendering resolution as a result we use this hard code mechanism of returning height and width from a 200/200 dpi screen res
            //we do this to get the ratio of the sides to be scaled
            var attrSizes = new Size((int)(a.Width * hRes), (int)(a.Height * vRes));
            int scaleImageWidth = attrSizes.Width;
            int scaleImageHeight = attrSizes.Height;
            //we are fixing the output width to the standard fax line width of 1728 pixels
            double scaleRatio = 1728d / scaleImageWidth;
            int outputWidth = 1728;
            int outputHeight = (int)(scaleImageHeight * scaleRatio);
            // When the size already matches, the returned clone keeps the source's format and DPI;
            // only the redrawn branch gets hRes by vRes and 32bpp ARGB.
            Bitmap originalImg = img.Clone() as Bitmap;

            //only if they are different do we need to do scaling
            if (img.Height != outputHeight || img.Width != outputWidth)
            {
                originalImg = new Bitmap(outputWidth, outputHeight);
                originalImg.SetResolution(hRes, vRes);
                using (Graphics g = Graphics.FromImage(originalImg))
                {
                    // The canvas is cleared to white before drawing, and nearest-neighbour
                    // interpolation copies source pixels without blending them.
                    g.Clear(System.Drawing.Color.White);
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    g.DrawImage(img,
                                new Rectangle(0, 0, outputWidth, outputHeight),
                                new Rectangle(0, 0, img.Width, img.Height),
                                GraphicsUnit.Pixel);
                }
            }

            return originalImg;
        }

        /// <summary>
        /// Draws img into a new bitmap of exactly the given pixel size and DPI with bicubic
        /// interpolation; ScaleByWidth and ScaleByHeight compute that size for it.
        /// </summary>
        private Bitmap ScaleImage(Image img, int outputWidth, int outputHeight, float hRes, float vRes)
        {
            log.Debug("Scale Image");
            Bitmap image = new Bitmap(outputWidth, outputHeight);
            image.SetResolution(hRes, vRes);
            Graphics g = Graphics.FromImage(image);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(img,
                        new Rectangle(0, 0, outputWidth, outputHeight),
                        new Rectangle(0, 0, img.Width, img.Height),
                        GraphicsUnit.Pixel
                     );
            g.Dispose();
            return image;
        }

        /// <summary>
        /// Scale an image to a specified width. Maintaining the aspect ratio
        /// </summary>
        /// <param name="img">Image object to scale</param>
        /// <param name="width">scaled image width</param>
        /// <returns>scaled imaged</returns>
        private Bitmap ScaleByWidth(Image img, int width, float hRes, float vRes)
        {
            // Example: a 1000 by 1400 image scaled to width 1728 gives a ratio of 1.728 and a
            // height of 2419 after truncation.
            double xRatio = (double)width / (double)img.Width;
            int outputWidth = width;
            int outputHeight = (int)(img.Height * xRatio);
            return ScaleImage(img, outputWidth, outputHeight, hRes, vRes);
        }

        /// <summary>
        /// Scale an image to a specified height. Maintaining the aspect ratio
        /// </summary>
        /// <param name="img">Image Object to reuse</param>
        /// <param name="height">height scaled</param>
        /// <returns>Image object</returns>
        private Bitmap ScaleByHeight(Image img, int height, float hRes, float vRes)
        {
            // Example: a 1000 by 1400 image scaled to height 700 gives a ratio of 0.5 and a width
            // of 500.
            double yRatio = (double)height / (double)img.Height;
            int outputWidth = (int)(img.Width * yRatio);
            int outputHeight = height;

            return ScaleImage(img, outputWidth, outputHeight, hRes, vRes);
        }

        private ImageCodecInfo GetTiffInfo()
        {
            // Returns the first installed encoder whose MIME type is image/tiff, or null if there
            // is none.
            return ImageCodecInfo.GetImageEncoders().Where(imageCodecInfo =>
                                                           imageCodecInfo.MimeType == "image/tiff").FirstOrDefault();
        }

        /// <summary>
        /// position the overlay text rectangle
        /// </summary>
        /// <param name="height">page height</param>
        /// <param name="width">page width</param>
        /// <param name="position">position expected</param>
        /// <param name="fontSize">font size</param>
        /// <returns>Align text rectangle</returns>
        private static Rectangle PositionRectangle(int height, int width, string position, int fontSize)
        {
            // Maps a position name, ignoring case, to one of four bands; vertical-left and
            // vertical-right are tested before top and bottom, so vertical-left-top becomes LEFT,
            // not TOP. A name matching none of the four leaves an empty rectangle at 0,0.
            String textPosition = string.Empty;
            Rectangle rectangle = new Rectangle();
            if (position.ToUpper().Contains("VERTICAL-LEFT"))
                textPosition = "LEFT";
            else if (position.ToUpper().Contains("VERTICAL-RIGHT"))
                textPosition = "RIGHT";
            else if (position.ToUpper().Contains("TOP"))
                textPosition = "TOP";
            else if (position.ToUpper().Contains("BOTTOM"))
                textPosition = "BOTTOM";
            switch (textPosition)
            {
                case "LEFT":
                    rectangle.X = 0;
                    rectangle.Y = 0;
                    rectangle.Height = height;
                    rectangle.Width = fontSize + 15;
                    break;
                // Example with fontSize 20 on a 1728-wide page: X = 1728 - 20 - 55 = 1653, a
                // 35-pixel band ending 40 pixels short of the right edge.
                case "RIGHT":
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
                // Example with fontSize 20 on a 2346-high page: Y = 2346 - 20 - 22 = 2304 with
                // height 35, so the band ends 7 pixels above the bottom.
                case "BOTTOM":
                    rectangle.X = 0;
                    rectangle.Y = height - fontSize - 22;
                    rectangle.Height = fontSize + 15;
                    rectangle.Width = width;
                    break;
            }
            return rectangle;
        }

        /// <summary>
        /// Static lookup by MIME type, used by the static AnnotatePage; it returns null when no
        /// encoder matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimetype)
        {
            int j;
            // Encoder parameter for image quality
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimetype)
                    return encoders[j];
            }
            return null;
        }
    }
}
