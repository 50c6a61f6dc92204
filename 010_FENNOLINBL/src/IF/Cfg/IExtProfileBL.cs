/*
 * Declares external profile writes. Delete takes a domain ID. CreateSyncRecord returns a long of
 * the type later passed to UpdateSyncRecord as syncRecordID.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    public interface IExtProfileBL {
		void Create(ExtProfile obj);
		void Update(ExtProfile obj);
		void Delete(long domainId);
		long CreateSyncRecord(ExtProfile obj, bool isAutoSync);
		void UpdateSyncRecord(long syncRecordID, int statusID, string errorInfo);
	}
}
