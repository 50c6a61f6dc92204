using System.Runtime.Serialization;

namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// Numbers sent as strings match the Api Visibility enum, so the two convert by value.
    /// </summary>
    [DataContract]
    public enum Visibility
    {
        [EnumMember(Value = "1")]
        Private = 1,

        [EnumMember(Value = "2")]
        Public = 2,

        [EnumMember(Value = "3")]
        Global = 3,

        [EnumMember(Value = "4")]
        Disabled = 4,

        // Visibilities the service layer's (027) API requests may name and refuses.
        ReadOnly = 5, Hidden, Domain, Workgroup
    }
}
