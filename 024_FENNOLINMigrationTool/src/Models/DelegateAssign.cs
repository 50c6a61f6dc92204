/*
 * Holds one delegation assignment record; each property carries a DbField attribute naming its
 * database column, some also giving an explicit SqlDbType.
 */
using FENNOLIN.DL.DC;
using FENNOLIN.MigrationTool.Services;
using System;
using System.Data;

namespace FENNOLIN.MigrationTool.Models
{
    public class DelegateAssign
    {
        [DbField("xAssignID")]
        public long AssignID { get; set; }

        [DbField("xProfileID", SqlDbType.Int)]
        public int ProfileID { get; set; }

        /// <summary>
        /// Nullable, so a record can carry no creation date at all.
        /// </summary>
        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xDelegator", SqlDbType.BigInt)]
        public long Delegator { get; set; }

        [DbField("xDelegatee", SqlDbType.BigInt)]
        public long Delegatee { get; set; }

        /// <summary>
        /// The property name differs from its column, xUserName, so renaming the property leaves
        /// the mapped column unchanged.
        /// </summary>
        [DbField("xUserName")]
        public string DelegatorUserName { get; set; }

        [DbField("xDomainName")]
        public string DomainName { get; set; }
    }
}
