/*
 * Assignment of a delegation profile, by ProfileID, from a delegator user id to a delegatee user
 * id; DelegatorUserName and DomainName carry DbField names but no NotMapped.
 */
using System;
using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Dir
{
    public class DelgAssign
    {
        [Key]
        [DbField("xAssignID")]
        public long AssignID { get; set; }

        [DbField("xProfileID")]
        public int ProfileID { get; set; }

        /// <summary>
        /// Nullable, unlike CrDate on Contact or AddrBook.
        /// </summary>
        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xDelegator")]
        public long Delegator { get; set; }

        [DbField("xDelegatee")]
        public long Delegatee { get; set; }

        #region Custom Function
        [DbField("xUserName")]
        public string DelegatorUserName { get; set; }

        [DbField("xDomainName")]
        public string DomainName { get; set; }
        #endregion Custom Function
    }
}
