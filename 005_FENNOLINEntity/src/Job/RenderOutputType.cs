/*
 * Render output encodings, serialized by member name under the contract name OutputType. G3 is 0.
 */
using System.Runtime.Serialization;

namespace FENNOLIN.Entity.Job
{
    [DataContract(Name = "OutputType")]
    public enum RenderOutputType
    {
        [EnumMember()]
        G3,

        [EnumMember()]
        G4
    }
}
