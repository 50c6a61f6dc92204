/*
 * Declares writes for domain and agent custom dialing rules keyed by int custom ID. Each set
 * offers activation toggling, deletion, and two ways to reorder: Swap with a move command, or Move
 * to an input sequence. CreateDomain returns an int, while CreateAgent returns nothing.
 */
using FENNOLIN.Entity.Fax;

namespace FENNOLIN.BL.IF.Fax
{
    public interface IDialingRule
    {
        #region Domain Custom Rule
        int CreateDomain(DomainCustomRule obj);
        void UpdateDomain(int customID, bool isActive);
        void DeleteDomain(int customID);
        void SwapDomain(int customID, int moveCmd);
        void MoveDomain(int customID, int inputSeq);
        #endregion
        #region Agent Custom Rule
        void CreateAgent(AgentCustomRule obj);
        void UpdateAgent(int customID, bool isActive);
        void DeleteAgent(int customID);
        void MoveAgent(int customID, int inputSeq);
        void SwapAgent(int customID, int moveCmd);
        #endregion
    }
}
