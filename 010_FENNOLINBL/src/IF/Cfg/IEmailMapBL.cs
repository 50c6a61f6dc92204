/*
 * Declares email map writes. Create returns an int of the same type as the mapID that Delete
 * takes, while Check returns a long.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
	public interface IEmailMapBL {
		long Check(string userName, string emailAddr, long domainID, bool isAllowSubDomainSearch);
		int Create(EmailMap obj);
		void Update(EmailMap obj);
		void Delete(int mapID);
	}
}
