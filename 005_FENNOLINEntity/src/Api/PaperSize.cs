/*
 * Paper sizes with PrinterDefault as 0, which a default-initialized field takes.
 */
namespace FENNOLIN.Entity.Api
{
    public enum PaperSize
    {
        PrinterDefault = 0,
        Letter = 1,
        Legal = 2,
        A4 = 3
    }
}
