/*
 * Render paper sizes, serialized by member name under the contract name PaperSize. A4 is 0 and is
 * the default.
 */
using System.Runtime.Serialization;

namespace FENNOLIN.Entity.Job
{
    [DataContract(Name = "PaperSize")]
    public enum RenderPaperSize
    {
        [EnumMember()]
        A4,

        [EnumMember()]
        LETTER,

        [EnumMember()]
        LEGAL
    }
}
