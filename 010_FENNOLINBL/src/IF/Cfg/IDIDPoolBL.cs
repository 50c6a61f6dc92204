/*
 * Declares DID pool writes. AssignFaxNumber both assigns and releases a number, chosen by
 * isAssign. UnassignFaxNumberByIBRouteID releases by the same int route ID that AssignFaxNumber
 * takes.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    public interface IDIDPoolBL {
		void Create(DIDPool obj);
		void Update(DIDPool obj);
		void Delete(long id);
		void UpdateSettings(DIDPoolSettings obj);
		void AssignFaxNumber(long didPoolId, bool isAssign, int assignType, long assignee, int ibRouteId);
		void UnassignFaxNumberByIBRouteID(int ibRouteId);
	}
}
