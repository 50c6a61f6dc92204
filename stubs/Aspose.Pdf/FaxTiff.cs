// Part of the Aspose stand-ins (Aspose.Pdf, Aspose.Words): writes bilevel fax pages as a
// multi-page TIFF through BitMiracle.LibTiff.NET, which the paid renderers did themselves.
using System.Collections.Generic;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace Aspose
{
    /// <summary>One bilevel page: packed rows, most significant bit first, a set bit is black.</summary>
    internal sealed class FaxPage
    {
        public int Width;
        public int Height;
        public byte[] Rows;

        public int Stride { get { return (Width + 7) / 8; } }

        public static FaxPage Blank(int width, int height)
        {
            return new FaxPage { Width = width, Height = height, Rows = new byte[((width + 7) / 8) * height] };
        }
    }

    internal static class FaxTiff
    {
        /// <summary>Writes the pages as MINISWHITE 1 bit TIFF directories with the given compression.</summary>
        public static void Write(Stream output, IList<FaxPage> pages, float xDpi, float yDpi, Compression compression)
        {
            MemoryStream ms = new MemoryStream();
            using (Tiff tif = Tiff.ClientOpen("fax", "w", ms, new TiffStream()))
            {
                for (int p = 0; p < pages.Count; p++)
                {
                    FaxPage page = pages[p];
                    tif.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
                    tif.SetField(TiffTag.IMAGEWIDTH, page.Width);
                    tif.SetField(TiffTag.IMAGELENGTH, page.Height);
                    tif.SetField(TiffTag.BITSPERSAMPLE, 1);
                    tif.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                    tif.SetField(TiffTag.COMPRESSION, compression);
                    tif.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISWHITE);
                    tif.SetField(TiffTag.FILLORDER, FillOrder.MSB2LSB);
                    tif.SetField(TiffTag.ROWSPERSTRIP, page.Height);
                    tif.SetField(TiffTag.XRESOLUTION, xDpi);
                    tif.SetField(TiffTag.YRESOLUTION, yDpi);
                    tif.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
                    tif.SetField(TiffTag.PAGENUMBER, p, pages.Count);
                    for (int row = 0; row < page.Height; row++)
                        tif.WriteScanline(page.Rows, row * page.Stride, row, 0);
                    tif.WriteDirectory();
                }
            }
            byte[] bytes = ms.ToArray();
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
