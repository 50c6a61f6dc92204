/*
 * Declares the calls a fax agent's services make into the business layer. As the group comments
 * show, the fae service registers agents, configuration and channels and reports status, while the
 * fxs service invokes channels and works the fax queue.
 */
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Job;

namespace FENNOLIN.BP.IF.Fax
{
    public interface IFAManager
    {
        FaxChannel GetChannelConfig(int agentID, string module);

        //from the fae service
        string RegisterFA(FaxAgent agent, string licStatus, string evalInfo);
        void UpdateFAConfig(int agentID, string configPath, string servicePath);
        void RegisterChannels(int agentID, string module, int channels);
        void UpdateChannel(FaxAgent agent, FaxChannel channel, bool isStarted);
        void UpdateFAStatus(FaxAgent agent, bool isStarted);
        void InvokeFA(int agentID, string licStatus, string evalInfo, string plk, string bc);

        //from the fxs service
        string InvokeChannel(int agentID);
        FaxJobQ GetFaxQueue(int agentID, string module, int port);
        byte[] GetFaxImage(string input);
        void ResetQueue(string ID, int msgAge);
        /// <summary>
        /// agentID is a string here, while most other methods take an int.
        /// </summary>
        int GetQueueCount(string agentID, string channel);
        void RescheduleQueue(string ID, int msgAge);
    }
}
