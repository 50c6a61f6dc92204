/*
 * Render resolutions, serialized by member name under the contract name Resolution. STANDARD is 0
 * and is the default.
 */
using System.Runtime.Serialization;

namespace FENNOLIN.Entity.Job
{
    [DataContract(Name = "Resolution")]
    public enum RenderResolution
    {
        [EnumMember()]
        STANDARD,

        [EnumMember()]
        FINE
    }
}
