/*
 * Shared constants: a module name, 72 points per PDF unit inch, and a client-data error message.
 */
using BitMiracle.LibTiff.Classic;
using FENNOLIN.DocumentFactory.LTiff;

namespace FENNOLIN.DocumentFactory.LTiff
{
    internal class Tiff2PdfConstants
    {
        public const string TIFF2PDF_MODULE = "tiff2pdf";
        public const float PS_UNIT_SIZE = 72.0F;

        public const string UnexpectedClientData = "Unexpected type of client data";

        /// <summary>
        /// The private constructor blocks instances; members are used through the type.
        /// </summary>
        private Tiff2PdfConstants()
        {
        }
    }
}
