using System.Collections.Generic;
using FENNOLIN.DL.DC;
namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// A user's profile as the SDK reports it. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class UserDetails
    {
        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xUsername")]
        public string UserName { get; set; } = string.Empty;

        [DbField("xDisplayName")]
        public string DisplayName { get; set; } = string.Empty;

        [DbField("xFirstName")]
        public string FirstName { get; set; } = string.Empty;

        [DbField("xLastName")]
        public string LastName { get; set; } = string.Empty;

        [DbField("xDesc")]
        public string Description { get; set; } = string.Empty;

        [DbField("xCompanyName")]
        public string CompanyName { get; set; } = string.Empty;

        [DbField("xUserRoleType")]
        public string Role { get; set; } = string.Empty;

        [DbField("xPreferAddrTypeDef")]
        public string PreferAddressType { get; set; } = string.Empty;

        [DbField("xAuthType")]
        public string AuthenticationType { get; set; } = string.Empty;

        [DbField("xIsUserActive")]
        public bool IsActive { get; set; }

        /// <summary>The user's own addresses; not read from the row.</summary>
        public List<AddressDetail> Addresses { get; set; } = new List<AddressDetail>();
    }
}
