/*
 * One address of a contact, linked by ContactID, with a type, group ids, primary and sync flags,
 * two notify flags, display and canonical forms, and a company name. The Custom Function region
 * adds a NotMapped display name and notify address, plus IsRemoved and Sequence, which carry no
 * DbField name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Dir
{
    public class ContactAddress
    {
        [Key]
        [DbField("xAddressID")]
        public long AddressID { get; set; }

        [DbField("xContactID")]
        public long ContactID { get; set; }

        [DbField("xAddressTypeID")]
        public int AddressTypeID { get; set; } = 2;

        [DbField("xGroupListID")]
        public int GroupListID { get; set; }

        [DbField("xGroupContactID")]
        public long GroupContactID { get; set; }

        [DbField("xIsPrimary")]
        public bool? IsPrimary { get; set; } = false;

        [DbField("xUseInInboundNotify")]
        public bool? NOR { get; set; } = false;

        [DbField("xUseInOutboundNotify")]
        public bool? NOS { get; set; } = false;

        [DbField("xIsSync")]
        public bool? IsSync { get; set; } = false;

        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [StringLength(255)]
        [DbField("xDisplayAddress")]
        public string DisplayAddress { get; set; } = string.Empty;

        [StringLength(255)]
        [DbField("xCanonicalAddress")]
        public string CanonicalAddress { get; set; } = string.Empty;

        /// <summary>
        /// No StringLength here, unlike the two address fields above it.
        /// </summary>
        [DbField("xCompanyName")]
        public string CompanyName { get; set; } = string.Empty;

        #region Custom Function
        [NotMapped]
        [DbField("xDisplayName")]
        public string DisplayName { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xNotifyAddr")]
        public string NotifyAddress { get; set; } = string.Empty;

        public bool IsRemoved { get; set; }

        public int Sequence { get; set; }
        #endregion

        /// <summary>
        /// Runs after the property initializers, so IsSync, NOR and NOS end up false on each new
        /// instance either way; IsPrimary is false from its initializer and AddressTypeID is 2.
        /// </summary>
        public ContactAddress()
        {
            this.IsSync = false;
            this.NOR = false;
            this.NOS = false;
        }
    }
}
