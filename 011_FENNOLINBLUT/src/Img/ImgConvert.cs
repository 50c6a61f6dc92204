using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace FENNOLIN.Img.Util
{
    /// <summary>
    /// Pixel-format conversions for fax pages: to 32-bit RGB so that GDI+ can draw on a page, and
    /// back to 1-bit black and white for CCITT compression.
    /// </summary>
    public static class ImgConvert
    {
        public static Bitmap ConvertToRGB(Bitmap original)
        {
            Bitmap rgb = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
            KeepResolution(original, rgb);
            using (Graphics g = Graphics.FromImage(rgb))
            {
                g.Clear(Color.White);
                g.DrawImageUnscaled(original, 0, 0);
            }
            return rgb;
        }

        /// <summary>
        /// A pixel becomes black when its brightness (R+G+B) is below half of the full scale.
        /// </summary>
        public static Bitmap ConvertToBitonal(Bitmap original)
        {
            Bitmap source = original.PixelFormat == PixelFormat.Format32bppArgb ? original : ConvertToRGB(original);
            int width = source.Width, height = source.Height;

            BitmapData sourceData = source.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] sourceBuffer = new byte[sourceData.Stride * height];
            Marshal.Copy(sourceData.Scan0, sourceBuffer, 0, sourceBuffer.Length);
            int sourceStride = sourceData.Stride;
            source.UnlockBits(sourceData);

            Bitmap result = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
            KeepResolution(original, result);
            BitmapData resultData = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            byte[] resultBuffer = new byte[resultData.Stride * height];

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int p = y * sourceStride + x * 4;
                    // In the default 1-bit palette a set bit is white.
                    if (sourceBuffer[p] + sourceBuffer[p + 1] + sourceBuffer[p + 2] >= 382)
                        resultBuffer[y * resultData.Stride + (x >> 3)] |= (byte)(0x80 >> (x & 7));
                }
            }

            Marshal.Copy(resultBuffer, 0, resultData.Scan0, resultBuffer.Length);
            result.UnlockBits(resultData);
            if (!ReferenceEquals(source, original)) source.Dispose();
            return result;
        }

        /// <summary>
        /// Number of pages (frames) of an image file's bytes, e.g. a multi-page fax TIFF.
        /// </summary>
        public static int GetFrameCount(byte[] fileBytes)
        {
            using (MemoryStream ms = new MemoryStream(fileBytes))
            using (Image image = Image.FromStream(ms))
            {
                return image.GetFrameCount(new FrameDimension(image.FrameDimensionsList[0]));
            }
        }

        /// <summary>
        /// Copies the page's resolution (e.g. 204x196 dpi for a fine fax page); a page that
        /// records none (0 under Mono's GDI+) keeps the default.
        /// </summary>
        internal static void KeepResolution(Image from, Bitmap to)
        {
            if (from.HorizontalResolution > 0 && from.VerticalResolution > 0)
                to.SetResolution(from.HorizontalResolution, from.VerticalResolution);
        }

        /// <summary>
        /// How CreateBitmapFromFile sizes a page: as it is; to the width asked, the height in
        /// proportion; likewise with the height kept within the page's own; or as UserDefined, in gray.
        /// </summary>
        public enum ImageScale
        {
            MaximumQualityImage,
            UserDefined,
            FixedWithMaxHigthDefault,
            kScaleToGray
        }

        /// <summary>
        /// Page pageNumber (0 for the first; a number past the end gives the last) of
        /// an image file's bytes, e.g. a multi-page fax TIFF, drawn on white as a 32-bit bitmap;
        /// with a width in scaleArea and a scale other than MaximumQualityImage it is resized to it.
        /// </summary>
        public static Bitmap CreateBitmapFromFile(byte[] fileBytes, int pageNumber, Rectangle scaleArea, ImageScale scale = ImageScale.MaximumQualityImage)
        {
            using (MemoryStream ms = new MemoryStream(fileBytes))
            using (Image image = Image.FromStream(ms))
            {
                FrameDimension dim = new FrameDimension(image.FrameDimensionsList[0]);
                image.SelectActiveFrame(dim, System.Math.Max(0, System.Math.Min(pageNumber, image.GetFrameCount(dim) - 1)));
                int width = image.Width, height = image.Height;
                if (scale != ImageScale.MaximumQualityImage && scaleArea.Width > 0)
                {
                    width = scaleArea.Width;
                    height = (int)System.Math.Round((double)image.Height * width / image.Width);
                    if (scale == ImageScale.FixedWithMaxHigthDefault)
                        height = System.Math.Min(height, image.Height);
                }
                Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(result))
                {
                    g.Clear(Color.White);
                    if (scale == ImageScale.kScaleToGray)
                    {
                        ImageAttributes gray = new ImageAttributes();
                        gray.SetColorMatrix(new ColorMatrix(new[] {
                            new float[] { .3f, .3f, .3f, 0, 0 }, new float[] { .59f, .59f, .59f, 0, 0 },
                            new float[] { .11f, .11f, .11f, 0, 0 }, new float[] { 0, 0, 0, 1, 0 }, new float[] { 0, 0, 0, 0, 1 } }));
                        g.DrawImage(image, new Rectangle(0, 0, width, height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, gray);
                    }
                    else
                        g.DrawImage(image, 0, 0, width, height);
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Decodes one page (for example the active frame of a multi-page TIFF) into a stand-alone
    /// bitmap that keeps the page's resolution.
    /// </summary>
    public static class ImageConverter
    {
        public static Bitmap ConvertImage(Bitmap page)
        {
            Bitmap copy = new Bitmap(page);
            ImgConvert.KeepResolution(page, copy);
            return copy;
        }
    }
}
