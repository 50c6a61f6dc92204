/*
 * Address book record owned by a domain or a user. It carries a name, a description and a
 * visibility, and for external books a connection type, a binary connection string and a query
 * expression. The Custom Function region holds login and server fields with no DbField name, and
 * NotMapped client and tenant ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Dir
{
    public class AddrBook
    {
        [Key]
        [DbField("xAddrBookID")]
        public int AddrBookID { get; set; }

        /// <summary>
        /// Nullable but initialized to 0, so it is null only when set to null; the same holds for
        /// UserID.
        /// </summary>
        [DbField("xDomainID")]
        public long? DomainID { get; set; } = 0;

        [DbField("xUserID")]
        public long? UserID { get; set; } = 0;

        /// <summary>
        /// Required rejects the empty default, so a name must be set before validation passes.
        /// </summary>
        [Required()]
        [StringLength(100)]
        [DbField("xAddrBookName")]
        public string AddrBookName { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xAddrBookDesc")]
        public string Desc { get; set; } = string.Empty;

        [DbField("xIsDomainAddrBook")]
        public bool? IsDomainAddrBook { get; set; } = false;

        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [DbField("xVisibilityID")]
        public int? VisibilityID { get; set; }

        [DbField("xIsAddrBookExt")]
        public bool? IsAddrBookExt { get; set; }

        [DbField("xAddrBookConnTypeID")]
        public int? ConnectionType { get; set; }

        /// <summary>
        /// Held as raw bytes, while ConnectionStringX beside it is a string kept out of the table
        /// mapping.
        /// </summary>
        [DbField("xAddrBookConnString")]
        public byte[] ConnectionString { get; set; }


        [DbField("AddrBookConnStringX")]
        [NotMapped]
        public string ConnectionStringX { get; set; } = string.Empty;

        [StringLength(3000)]
        [DbField("xQueryExpr")]
        public string QueryExpression { get; set; }

        #region Custom Function

        public string ServerAddress { get; set; } = string.Empty;

        public bool FBAEnabled { get; set; }

        public string LoginDomain { get; set; } = string.Empty;

        public string LoginUserID { get; set; } = string.Empty;

        public string LoginPassword { get; set; } = string.Empty;

        public string PublicAddressBook { get; set; } = string.Empty;

        [NotMapped]
        public string ClientID { get; set; } = string.Empty;

        [NotMapped]
        public string TenantID { get; set; } = string.Empty; 
        #endregion

    }
}
