/*
 * Declares writes for fax agents, their channels and channel groups, plus queue queries. Agents
 * are keyed by int where the agent is updated. ResetChannel, GetQueueCount and GetAllQueuedMsgs
 * take the agent or channel as strings, so callers must convert.
 */
using System.Collections.Generic;
using FENNOLIN.Entity.Fax;

namespace FENNOLIN.BL.IF.Fax
{
    public interface IFaxAgentBL
    {
        #region FaxAgent
        int CreateAgent(FaxAgent obj);
        /// <summary>
        /// UpdateAgentIntv takes an isStarted flag beside the agent; the other agent updates take
        /// only the FaxAgent.
        /// </summary>
        void UpdateAgentIntv(FaxAgent obj, bool isStarted);
        void UpdateAgentNorm(FaxAgent obj);
        void UpdateAgentConfig(FaxAgent obj);
        void DeleteAgent(int agentID);
        void LicenseCheck(int agentID, int licPortCount);
        /// <summary>
        /// Takes an agent, a module number and a port count rather than a FaxChannel.
        /// </summary>
        void CreateChannel(int agentID, string moduleNo, int portCount);
        void UpdateChannelIntv(FaxChannel obj);
        /// <summary>
        /// isUpdateAll is the only difference from a single-channel update; the permission update
        /// below takes the same flag.
        /// </summary>
        void UpdateChannelConfig(FaxChannel obj, bool isUpdateAll);
        void UpdateChannelPermission(FaxChannel obj, bool isUpdateAll);
        void UpdateDialRule(DialingRule obj);
        void AssignChannelGroup(int channelGrpID, int channelID);
        void ResetChannel(string ID, int msgAge);
        int GetQueueCount(string agentID, string channelNo);
        /// <summary>
        /// Returns queued message IDs as longs for an agent given as a string and a minute count.
        /// </summary>
        IEnumerable<long> GetAllQueuedMsgs(string agentID, int minute);
        #endregion
        #region Channel Group
        int CreateChannelGroup(FaxChannelGroup obj);
        void UpdateChannelGroup(FaxChannelGroup obj);
        void DeleteChannelGroup(int channelGrpID);
        void CreatePresetAgent(long msgID, int seq, int agentID, int presetType, int presetValue);
        void AssignLicChannelList(List<LicChannel> licChannelList);
        void CreateAgentGroup(int agentID, List<int> secAgentList);
        #endregion
    }
}
