/*
 * Address kinds for the SDK data contract. Members through CSID serialize as their number strings,
 * and the numbers 8 and 11 are unused. Members from 13 on carry no EnumMember, so they fall
 * outside the contract, and DataContractSerializer throws if asked to write one.
 */
using System.Runtime.Serialization;

namespace FENNOLIN.Entity.Sdk
{
    [DataContract]
    public enum AddressType
    {
        [EnumMember(Value = "1")]
        Email = 1,

        [EnumMember(Value = "2")]
        Fax = 2,

        [EnumMember(Value = "3")]
        Http = 3,

        [EnumMember(Value = "4")]
        Ftp = 4,

        [EnumMember(Value = "5")]
        File = 5,

        [EnumMember(Value = "6")]
        Printer = 6,

        [EnumMember(Value = "7")]
        Mobile = 7,

        [EnumMember(Value = "9")]
        RawFax = 9,

        [EnumMember(Value = "10")]
        Phone = 10,

        [EnumMember(Value = "12")]
        CSID = 12,

        // The further types the service layer's (027) API requests may name (not stored address
        // types: numbered from 13).
        ChatAccount = 13, Device, FDV, Group, Hardwarephone, IP, InternetFax, JCL, LOG, Line, MACSNum,
        /// <summary>
        /// The count continues here: Other is 24 and smtp is 32.
        /// </summary>
        Other, PDF, Private, SocialMedia, URL, Unknown, Voiceline, WebSocket, smtp
    }
}
