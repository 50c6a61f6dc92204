/*
 * Declares license create and update, and IsExist, which answers by source ID and license type.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    public interface ISysLicenseBL {
		void Create(SysLicense license);
		void Update(SysLicense license);
		bool IsExist(int sourceID, string licType);
}
}
