/*
 * Pairs an Aspose.Pdf FormattedText with two float coordinates in a plain settable holder with no
 * behavior.
 */
using Aspose.Pdf;
using Aspose.Pdf.Annotations;
using Aspose.Pdf.Devices;
using Aspose.Pdf.Facades;

namespace FENNOLIN.DocumentFactory
{
    internal class TokenReplaceList
    {
        public FormattedText FText { get; set; }
        public float FXPosition { get; set; }
        public float FYPosition { get; set; }
    }
}
