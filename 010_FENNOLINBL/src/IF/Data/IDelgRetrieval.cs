/*
 * Declares read-only queries on delegation: delegator and delegatee lists, delegation profiles,
 * unassigned delegatees and the delegation action trail.
 */
using FENNOLIN.Entity.Dir;
using System.Collections.Generic;

namespace FENNOLIN.BL.IF.Data {
    public interface IDelgRetrieval {
        /// <summary>
        /// Takes the delegatee's ID and returns the typed DelgAssign list for it.
        /// </summary>
        List<DelgAssign> GetDelegatorList(long delegatee);
        IEnumerable<object> GetDelegateeDt(long delegator, int profileID);
        DelgProfile GetProfileByID(int profileID);
        IEnumerable<object> GetProfileDtByUser(long userID);
        IEnumerable<object> GetUnassignedDelegatee(long domainID, long userID);
        IEnumerable<object> SearchUnassignedDelegatee(long domainID, long userID, string search);
        IEnumerable<object> GetDelgActionTrail(long sourceID);
        /// <summary>
        /// Answers only whether a trail exists for sourceID, next to GetDelgActionTrail, which
        /// returns its rows.
        /// </summary>
        bool GetDelgActionTrailExists(long sourceID);
        string GetDelegatorByMsg(long delegatee, long msgID);
        /// <summary>
        /// Resolves a user name against one delegatee and returns a long.
        /// </summary>
        long GetDelegatorByUserName(string userName, long delegatee);
    }
}
