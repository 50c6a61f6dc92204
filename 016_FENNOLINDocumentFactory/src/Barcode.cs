using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace FENNOLIN.DocumentFactory
{
    /// <summary>
    /// Draws a bar code image (Code 128, the product's default symbology) with its text beneath.
    /// </summary>
    public class Barcode
    {
        /// <summary>
        /// The bar code of data, its text in a font of fontSize points.
        /// </summary>
        public Bitmap BarcodeGen(string data, int fontSize)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Height = 60, Margin = 10, PureBarcode = false },
                Renderer = new BitmapRenderer { TextFont = new Font(FontFamily.GenericSansSerif, fontSize > 0 ? fontSize : 6) }
            };
            return writer.Write(data ?? string.Empty);
        }
    }
}
