/*
 * Contact record in an address book, tied to a user and a domain, with name parts, company,
 * visibility and sync fields. AddressList carries its ContactAddress entries in memory and has no
 * DbField name. The defaults give a new contact a non-null, empty string for each text field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Dir
{
    public class Contact
    {
        [Key]
        [DbField("xContactID")]
        public long ContactID { get; set; }

        [DbField("xAddrBookID")]
        public int AddrBookID { get; set; }

        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        /// <summary>
        /// Required rejects empty strings by default, so DisplayName, FirstName and LastName each
        /// fail validation until they are given text.
        /// </summary>
        [Required]
        [StringLength(100)]
        [DbField("xDisplayName")]
        public string DisplayName { get; set; } = string.Empty;

        [Required]
        [StringLength(50)]
        [DbField("xFirstName")]
        public string FirstName { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xMiddleName")]
        public string MiddleName { get; set; } = string.Empty;

        [Required]
        [StringLength(50)]
        [DbField("xLastName")]
        public string LastName { get; set; } = string.Empty;

        [StringLength(200)]
        [DbField("xCompName")]
        public string CompName { get; set; } = string.Empty;

        [DbField("xIsSelfContact")]
        public bool? IsSelfContact { get; set; } = false;

        /// <summary>
        /// Numeric defaults: ContactTypeID and VisibilityID start at 1 and PreferAddressTypeID at
        /// 2, the same value ContactAddress gives AddressTypeID.
        /// </summary>
        [DbField("xContactTypeID")]
        public int? ContactTypeID { get; set; } = 1;

        [DbField("xVisibilityID")]
        public int VisibilityID { get; set; } = 1;

        [DbField("xPreferAddressTypeID")]
        public int? PreferAddressTypeID { get; set; } = 2;

        [StringLength(255)]
        [DbField("xSyncObjectID")]
        public string SyncObjectID { get; set; } = string.Empty;

        [DbField("xIsRRFOn")]
        public bool? IsRRFOn { get; set; } = false;

        [DbField("xIsRRSOn")]
        public bool? IsRRSOn { get; set; } = false;

        [DbField("xIsContactGrpViewOnly")]
        public bool IsContactGrpViewOnly { get; set; }

        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [StringLength(100)]
        [DbField("xDesc")]
        public string Desc { get; set; } = string.Empty;

        #region Custom Function
        /// <summary>
        /// Starts as an empty list, never null on a new instance, so callers can add to it at once.
        /// </summary>
        public List<ContactAddress> AddressList { get; set; } = new List<ContactAddress>(); 
        #endregion
    }
}
