using System;
using System.Collections.Generic;
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Fax;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.IF.Fax;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Job;
using FENNOLIN.Log;
using log4net;

namespace FENNOLIN.BP.Fax
{
    /// <summary>
    /// Serves the fax agents and their channels: registration, licence and status reports, and
    /// the outbound queue they pull from. Agents call without a user, so the BL runs as user 0.
    /// </summary>
    public class FAManager : IFAManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FAManager));
        private readonly string _IPAddress;
        private readonly DbConnectionString _ConnStr;

        public FAManager(string ipAddr, DbConnectionString connStr)
        {
            _IPAddress = ipAddr;
            _ConnStr = connStr;
        }

        private IFaxAgentBL AgentBL { get { return ProviderBL.CreateAgentProvider(0, _IPAddress, _ConnStr); } }

        public FaxChannel GetChannelConfig(int agentID, string module)
        {
            return ProviderBL.CreateFaxRetrProvider(_ConnStr).GetChannelConfig(agentID, module);
        }

        /// <summary>
        /// Creates the agent (the procedure answers -1 when it is refused) and records its port
        /// licence key as Gateway.InvokeGateway records a gateway's. Returns the agent ID as text.
        /// </summary>
        public string RegisterFA(FaxAgent agent, string licStatus, string evalInfo)
        {
            try
            {
                int agentID = AgentBL.CreateAgent(agent);
                if (agentID > 0)
                    SaveLicense(agentID, "PORT", agent.PLK, licStatus, evalInfo);
                return agentID.ToString();
            }
            catch (GARTEVIOException) { throw; }
            catch (Exception ex)
            {
                throw new GARTEVIOException(ErrorCodeRef.FaxAgentRegister, ErrorDescRef.FaxAgentRegister, ex);
            }
        }

        public void UpdateFAConfig(int agentID, string configPath, string servicePath)
        {
            try
            {
                AgentBL.UpdateAgentConfig(new FaxAgent() { AgentID = agentID, ConfigurationPath = configPath, ServicePath = servicePath });
            }
            catch (GARTEVIOException) { throw; }
            catch (Exception ex)
            {
                throw new GARTEVIOException(ErrorCodeRef.FaxAgentCfgUp, ErrorDescRef.FaxAgentCfgUp, ex);
            }
        }

        public void RegisterChannels(int agentID, string module, int channels)
        {
            AgentBL.CreateChannel(agentID, module, channels);
        }

        /// <summary>
        /// A channel report carries the agent's own state too, so both are stored.
        /// </summary>
        public void UpdateChannel(FaxAgent agent, FaxChannel channel, bool isStarted)
        {
            IFaxAgentBL agentBL = AgentBL;
            agentBL.UpdateChannelIntv(channel);
            agentBL.UpdateAgentIntv(agent, isStarted);
        }

        public void UpdateFAStatus(FaxAgent agent, bool isStarted)
        {
            AgentBL.UpdateAgentIntv(agent, isStarted);
        }

        /// <summary>
        /// Records the port (plk) and barcode (bc) licence keys the agent reports, then runs the
        /// licence check of the procedure on the agent's licensed port count.
        /// </summary>
        public void InvokeFA(int agentID, string licStatus, string evalInfo, string plk, string bc)
        {
            try
            {
                SaveLicense(agentID, "PORT", plk, licStatus, evalInfo);
                if (!string.IsNullOrWhiteSpace(bc))
                    SaveLicense(agentID, "BARCODE", bc, licStatus, evalInfo);
                // The licensed port count is the agent's stored licence code (as ObjRetrieval reads
                // it); a code that is no number licenses no port.
                int licPorts;
                int.TryParse(ProviderBL.CreateFaxRetrProvider(_ConnStr).GetLicCodeByAgent(agentID), out licPorts);
                AgentBL.LicenseCheck(agentID, licPorts);
            }
            catch (GARTEVIOException) { throw; }
            catch (Exception ex)
            {
                throw new GARTEVIOException(ErrorCodeRef.FaxAgentInvoke, ErrorDescRef.FaxAgentInvoke, ex);
            }
        }

        /// <summary>
        /// Returns the channels of the agent as "module:port:enabled" items joined by ';'.
        /// </summary>
        public string InvokeChannel(int agentID)
        {
            try
            {
                List<string> items = new List<string>();
                foreach (FaxChannel chan in ProviderBL.CreateFaxRetrProvider(_ConnStr).GetChannelListByAgent(agentID))
                    items.Add(string.Format("{0}:{1}:{2}", chan.ModuleNo, chan.PortNo, chan.IsActive == true ? 1 : 0));
                return string.Join(";", items);
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(ErrorCodeRef.FaxAgentInvokeChannel, ErrorDescRef.FaxAgentInvokeChannel, ex);
            }
        }

        public FaxJobQ GetFaxQueue(int agentID, string module, int port)
        {
            return ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log).GetFaxQueue(agentID, module, port);
        }

        /// <summary>
        /// input is the transaction ID of a queued job; returns its TIFF.
        /// </summary>
        public byte[] GetFaxImage(string input)
        {
            int pageCount;
            return MsgBytes.GetMsgFileInBytes(Convert.ToInt64(input), 0, false, DownloadFileType.TIF, new List<int>(), false, false, out pageCount, _ConnStr);
        }

        public void ResetQueue(string ID, int msgAge)
        {
            AgentBL.ResetChannel(ID, msgAge);
        }

        public int GetQueueCount(string agentID, string channel)
        {
            return AgentBL.GetQueueCount(agentID, channel);
        }

        /// <summary>
        /// Puts the agent's messages that waited longer than msgAge minutes back in the schedule.
        /// </summary>
        public void RescheduleQueue(string ID, int msgAge)
        {
            var msgBL = ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log);
            foreach (long xmitID in AgentBL.GetAllQueuedMsgs(ID, msgAge))
                msgBL.ResetQueue(xmitID, (int)ResetType.NormalReschedule, (int)AddressType.fax);
        }

        private void SaveLicense(int agentID, string licType, string code, string licStatus, string evalInfo)
        {
            SysLicense lic = new SysLicense() { SourceID = agentID, Type = licType, Code = code ?? string.Empty, Status = licStatus, EvalInfo = evalInfo };
            var licBL = ProviderBL.CreateSysLicProvider(_ConnStr);
            if (licBL.IsExist(agentID, licType)) licBL.Update(lic);
            else licBL.Create(lic);
        }
    }
}
