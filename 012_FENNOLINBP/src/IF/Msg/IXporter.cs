/*
 * Declares outbound delivery by ad hoc and queued email, FTP, HTTP, file, print and internal
 * sends. Every send returns void, so the read-only ErrorInfo and XmitStatus are the only way this
 * interface shows a caller the outcome.
 */
using System.Collections.Generic;

namespace FENNOLIN.BP.IF.Msg
{
    public interface IXporter
    {
        string ErrorInfo { get; }
        int XmitStatus { get; }
        /// <summary>
        /// Three SendAdhocEmail overloads exist: by user IDs with an AdhocType, by domain with to,
        /// cc and bcc lists, and by user with one recipient address.
        /// </summary>
        void SendAdhocEmail(long userID, long notifyUserID, AdhocType adhocType, long id, bool isMsg);
        void SendEmail(string canonicalAddr, int prioLevel, string senderName, string recpName);
        void SendAdhocEmail(long domainID, string subject, string emailBody, int prioLevel, string senderName, string senderAddr, List<string> toList, List<string> ccList, List<string> bccList);
        void SendAdhocEmail(long userID, string subject, string emailBody, string senderAddr, string recpAddr);
        void SendFtp(string canonicalAddr);
        void SendHttp(string canonicalAddr);
        void SendFile(string canonicalAddr);
        void SendPrint(string canonicalAddr);
        /// <summary>
        /// Unlike the other sends, which take a canonical address, this one takes recipient IDs, a
        /// msgID and raw bytes.
        /// </summary>
        void SendInternal(string localCSID, string localCallerID, List<long> recpList, string recpName, long msgID, byte[] bytes);
    }
}
