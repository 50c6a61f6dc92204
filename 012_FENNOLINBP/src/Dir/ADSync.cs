using FENNOLIN.BL;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.Identity;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BP.Dir
{
    /// <summary>
    /// Runs the scheduled directory syncs: every domain profile that carries the sync sign id goes
    /// through AdminManager.AutoExecution, which logs its own result per profile.
    /// </summary>
    public class ADSync : IADSync
    {
        private readonly string _IPAddress;
        private readonly DbConnectionString _ConnStr;

        public ADSync(string ipAddr)
        {
            _IPAddress = ipAddr;
            _ConnStr = new DbConnectionString(true);
        }

        public void AutoSync(string id, IIdentityCollaborator collaborator)
        {
            AdminManager adminManager = new AdminManager(_IPAddress, _ConnStr);
            foreach (ExtProfile profile in ProviderBL.CreateCfgRetrProvider(_ConnStr).GetAutoSyncProfilList(id))
                adminManager.AutoExecution(profile, collaborator);
        }
    }
}
