/*
 * Declares the gateway entry points: licence invocation, sender authentication and filtering by
 * GatewayType and email, and two SendMsg overloads that create a message for a userID.
 */
using FENNOLIN.Entity.Msg;
using System.Collections.Generic;

namespace FENNOLIN.BP.IF.Msg
{
    public interface IGateway
    {
        //Web Service
        void InvokeGateway(int sourceID, string licType, string licCode, string licStatus, string evalInfo);
        long Authenticate(GatewayType gType, string email);
        bool Filter(GatewayType gType, string email);
        OBMsgCreated SendMsg(long userID, OBMessage obMsg, List<OBDocument> documentList, List<OBRecipient> recpList, List<TrackRec> trackList, bool useDefaultCP, string ipAddress);
        /// <summary>
        /// Takes the same data as the overload above, spread over parallel arrays with docByteList
        /// typed object[], plus an optional tag.
        /// </summary>
        OBMsgCreated SendMsg(long userID, OBMessage obMsg, string[] trackLabelList, string[] trackValueList, string[] recpNameList, string[] recpCompNameList, string[] recpAddressList, bool[] recpRawFaxList, bool[] recpEmailList,
                             string[] recpNotifyAddrList, bool[] recpIsRRFOnListList, bool[] recpIsRRSOnList, string[] docNameList, string[] docPathList, object[] docByteList, bool[] docIsMergeList, bool useDefaultCP, string ipAddress, string tag = "");
    }
}
