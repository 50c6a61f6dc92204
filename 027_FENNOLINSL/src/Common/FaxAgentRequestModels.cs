/*
 * Plain data shapes with no behaviour: two models carry several settings of one channel at once,
 * each other class carries one setting, and every class names its channel in Channel.
 */
namespace FENNOLIN.SL.Common
{
    // Bodies posted to a fax agent service by FaxAgentSvcCall; Channel is the port number.

    /// <summary>
    /// The enable flags of one channel (BulkChannelSave, FaxChannelSave).
    /// </summary>
    public class FaxChannelSavingRequestModel
    {
        /// <summary>
        /// All four flags travel in one body, so a save sends the channel's whole enable state, not
        /// only the flag that changed.
        /// </summary>
        public int Channel { get; set; }
        public bool ReceiveEnabled { get; set; }
        public bool SendEnabled { get; set; }
        public bool ToneDetectEnabled { get; set; }
        public bool ChannelEnabled { get; set; }
    }

    /// <summary>
    /// The line settings of one channel (BulkFaxAgentSave); DialTimeoutValue is in milliseconds.
    /// </summary>
    public class FaxAgentSaveRequestModel
    {
        public int Channel { get; set; }
        public int AnswerRingsValue { get; set; }
        /// <summary>
        /// In milliseconds, so a 30-second dial timeout is sent as 30000.
        /// </summary>
        public int DialTimeoutValue { get; set; }
        public int ToneDetectDigitsValue { get; set; }
        public string LocalIDValue { get; set; }
        /// <summary>
        /// Sent beside HeaderStyleValue here and again in HeaderStyleRequestModel, so the custom
        /// header always travels with a header style.
        /// </summary>
        public string CustomHeader { get; set; }
        public string HeaderStyleValue { get; set; }
        public string DTMFToneTypeValue { get; set; }
        public string DTMFToneWavValue { get; set; }
    }

    // One setting of one channel, named as in FaxAgentSaveRequestModel.
    public class AnswerRingsRequestModel { public int Channel { get; set; } public int AnswerRingsValue { get; set; } }
    public class DialTimeoutRequestModel { public int Channel { get; set; } public int DialTimeoutValue { get; set; } }
    public class EnableChanRequestModel { public int Channel { get; set; } public bool ChannelEnabled { get; set; } }
    /// <summary>
    /// Unlike the other single-setting bodies, this one carries two values: the style and the
    /// custom header text.
    /// </summary>
    public class HeaderStyleRequestModel { public int Channel { get; set; } public string HeaderStyleValue { get; set; } public string CustomHeader { get; set; } }
    public class LocalIDRequestModel { public int Channel { get; set; } public string LocalIDValue { get; set; } }
    public class ReceiveEnabledRequestModel { public int Channel { get; set; } public bool ReceiveEnabled { get; set; } }
    public class SendEnabledRequestModel { public int Channel { get; set; } public bool SendEnabled { get; set; } }
    public class ToneDetectEnabledRequestModel { public int Channel { get; set; } public bool ToneDetectEnabled { get; set; } }
    public class ToneDetectDigitsRequestModel { public int Channel { get; set; } public int ToneDetectDigitsValue { get; set; } }
    public class DTMFToneTypeRequestModel { public int Channel { get; set; } public string DTMFToneTypeValue { get; set; } }
    public class DTMFToneWavRequestModel { public int Channel { get; set; } public string DTMFToneWavValue { get; set; } }
    /// <summary>
    /// Only the channel: cancelling needs no value beyond which port's fax to stop.
    /// </summary>
    public class CancelFaxRequestModel { public int Channel { get; set; } }
}
