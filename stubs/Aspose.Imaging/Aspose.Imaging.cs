// Stands in for Aspose.Imaging, a paid image converter that is not used here: only the members
// that FENNOLIN.DocumentFactory calls. Image conversion is not rebuilt: loading an image throws
// NotSupportedException, so a .png/.bmp/.jpg/.gif render fails and is reported by the caller.
using System;
using System.IO;

namespace Aspose.Imaging
{
    public class License
    {
        public void SetLicense(Stream stream) { }
    }

    public class Image : IDisposable
    {
        public static Image Load(Stream stream)
        {
            throw new NotSupportedException("The Aspose.Imaging stand-in reads no image.");
        }

        public void Save(Stream stream, ImageOptions.TiffOptions options) { }
        public void Dispose() { }
    }
}

namespace Aspose.Imaging.ImageOptions
{
    using Aspose.Imaging.FileFormats.Tiff.Enums;

    public class TiffOptions
    {
        public TiffOptions(TiffExpectedFormat expectedFormat) { }
        public TiffCompressions Compression { get; set; }
        public TiffPhotometrics Photometric { get; set; }
    }
}

namespace Aspose.Imaging.FileFormats.Tiff.Enums
{
    public enum TiffExpectedFormat { TiffCcittFax4 }
    public enum TiffCompressions { CcittFax4 }
    public enum TiffPhotometrics { MinIsBlack }
}
