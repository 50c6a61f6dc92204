/*
 * Declares the contract a fax agent host exposes: per-channel configuration setters, status
 * getters for the server and its channels, server lifecycle commands, and several ways to send or
 * cancel a fax. Every per-channel setter comes in two forms, one taking a module and channel pair
 * and one taking a channel number alone. The per-channel getters take the module and channel pair.
 * The interface holds no state and sets no call order; any order, such as when changes must be
 * committed, is left to the implementations.
 */
using WelsaRix.Common;
using System;
using System.Collections;

namespace FENNOLIN.FaxAgentHost
{
    /// <summary>
    /// Nothing here bounds module or channel numbers, so how out-of-range or unknown values are
    /// handled is up to each implementation.
    /// </summary>
    public interface IFaxAgent
    {
        void ConfigureAllChannels();
        void ConfigureAnswerRings(int module, int channel, int value);
        void ConfigureDialTimeout(int module, int channel, int value);
        void ConfigureEnableChan(int module, int channel, bool value);
        void ConfigureHeaderStyle(int module, int channel, string value, string customHeader);
        void ConfigureLocalID(int module, int channel, string value);
        void ConfigureReceiveEnabled(int module, int channel, bool value);
        void ConfigureRemoteID(int module, int channel, string value);
        void ConfigureSendEnabled(int module, int channel, bool value);
        void ConfigureToneDetectEnabled(int module, int channel, bool value);
        void ConfigureToneDetectDigits(int module, int channel, int value);
        void ConfigureToneWaitTimeout(int module, int channel, int value);
        /// <summary>
        /// These channel-only setters match the module-and-channel setters above one for one; the
        /// contract does not say which module they address.
        /// </summary>
        void ConfigureAnswerRings(int channel, int value);
        void ConfigureDialTimeout(int channel, int value);
        void ConfigureEnableChan(int channel, bool value);
        /// <summary>
        /// Takes a style value and a separate customHeader string, so callers pass both even when
        /// only one of them applies.
        /// </summary>
        void ConfigureHeaderStyle(int channel, string value, string customHeader);
        void ConfigureLocalID(int channel, string value);
        void ConfigureReceiveEnabled(int channel, bool value);
        void ConfigureRemoteID(int channel, string value);
        void ConfigureSendEnabled(int channel, bool value);
        void ConfigureToneDetectEnabled(int channel, bool value);
        void ConfigureToneDetectDigits(int channel, int value);
        void ConfigureToneWaitTimeout(int channel, int value);
        /// <summary>
        /// The terminator is a float, unlike the other numeric settings here, which are all int.
        /// </summary>
        void ConfigureDTMFTerminator(int channel, float value);
        void ConfigureDTMFTerminator(int module, int channel, float value);
        void ConfigureDTMFToneType(int channel, string value);
        void ConfigureDTMFToneType(int module, int channel, string value);
        void ConfigureDTMFToneWav(int channel, string value);
        void ConfigureDTMFToneWav(int module, int channel, string value);
        /// <summary>
        /// The per-channel getters take only the module and channel form, so reading back a value
        /// set through a channel-only overload still needs a module number.
        /// </summary>
        string GetDTMFToneType(int module, int channel);
        string GetDTMFToneWav(int module, int channel);
        void ConfigureRecvFormat(int channel, WelsaRix.Common.FaxReceiveFormats format);
        void ConfigureRecvFormat(int module, int channel, WelsaRix.Common.FaxReceiveFormats format);
        string GetRecvFormat(int module, int channel);
        void ConfigureServicePath(string value);
        bool GetChanIsActive(int module, int channel);
        bool GetFSIsStarted();
        bool IsChannelEnabled(int module, int channel);
        bool IsChannelSendEnabled(int module, int channel);
        bool IsChannelReceiveEnabled(int module, int channel);
        string GetFSServicePath();
        string GetChanHeaderType(int module, int channel);
        string GetChanLocalID(int module, int channel);
        string GetChanRemoteID(int module, int channel);
        string GetFSConfigurationPath();
        string GetFSDriverType();
        string GetChanState(int module, int channel);
        int GetFSActiveChannel();
        int GetFSUtilization();
        int GetChanToneDetectDigits(int module, int channel);
        bool GetChanToneDetectEnabled(int module, int channel);
        int GetChanConnectTime(int module, int channel);
        int GetChanCurrentPage(int module, int channel);
        int GetChanConnectSpeed(int module, int channel);
        int GetChanAnswerRing(int module, int channel);
        int GetChanDialTimeout(int module, int channel);
        int GetChannelToneWaitTimeout(int module, int channel);
        /// <summary>
        /// The int-returning overload counts one module's channels. The parameterless overload,
        /// like GetModuleCount, returns an untyped ArrayList whose elements callers must cast.
        /// </summary>
        int GetChannelCount(int module);
        ArrayList GetChannelCount();
        ArrayList GetModuleCount();
        string GetFSIPAddress();
        string GetFSIPv6Address();
        string GetFSServerName();
        string GetFSPLKCode();
        string CancelFax(int channel);
        void GetFaxJob(string file);
        /// <summary>
        /// SendFax overloads all return a string. Resolution is typed as object, so checking its
        /// type is left to the implementation.
        /// </summary>
        string SendFax(string ID, string faxNumber, string fileID, int faxChannel, string localId, object resolution);
        string SendFax(string ID, string faxNumber, string fileID, int faxChannel, string localId, string localCallerId, object resolution);
        string SendFax(String ID, string faxNumber, String fileID, int faxChannel, String localId, String localCallerId, object resolution, string headerString, string recipientName, int startPage, int timeZone);
        string SendFax(String ID, string faxNumber, String fileID, int faxChannel, String localId, String localCallerId, object resolution, string headerString, string recipientName);
        /// <summary>
        /// This overload has no faxChannel parameter, so the caller does not choose the channel
        /// here.
        /// </summary>
        string SendFax(String ID, string faxNumber, String fileID, String localID, String localCallerId, object resolution, string headerString, String receipientName, int startPage, int timeZone);
        void FaxServerCommit();
        void FaxServerUpdate();
        void StopFaxServer();
        void StartFaxServer();
        void FaxServerSuspend();
        void FaxServerResume();
        /// <summary>
        /// Credentials for this StartFaxServer overload are passed as plain strings.
        /// </summary>
        void StartFaxServer(string address, string account, string user, string password);
        /// <summary>
        /// Debug send overloads take a fax number, a tiff value and a channel directly. Later
        /// overloads add a wait flag, caller ID, CSI and names.
        /// </summary>
        string SendFaxDebug(string fax, string tiff, int channel, object resolution);
        string SendFaxDebug(string fax, string tiff, int channel, object resolution, bool wait);
        string SendFaxDebug(string fax, string tiff, int channel, object resolution, bool wait, string callerID, string CSI);
        string SendFaxDebug(string fax, string tiff, int channel, object resolution, bool wait, string callerID, string CSI, string senderName, string recipientName);
    }
}
