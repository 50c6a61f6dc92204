/*
 * Declares two parameterless delegates for COM ready and error events, matched to their interop
 * types through TypeIdentifier type equivalence.
 */
using System.Runtime.InteropServices;

namespace PDFCreator
{
    [TypeIdentifier("1ce9dc08-9fbc-45c6-8a7c-4fe1e208a613", "PDFCreator.__clsPDFCreator_eReadyEventHandler")]
    public delegate void __clsPDFCreator_eReadyEventHandler();

    [TypeIdentifier("1ce9dc08-9fbc-45c6-8a7c-4fe1e208a613", "PDFCreator.__clsPDFCreator_eErrorEventHandler")]
    public delegate void __clsPDFCreator_eErrorEventHandler();
}
