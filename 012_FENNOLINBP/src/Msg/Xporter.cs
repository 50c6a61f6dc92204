using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Mail;
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Job;
using FENNOLIN.Log;
using FENNOLIN.Network.IO;

namespace FENNOLIN.BP.Msg
{
    /// <summary>
    /// Delivers a finished outbound transmission through e-mail, FTP, HTTP, file, print or to
    /// internal users, and the ad hoc notices (password, approval) by e-mail. A job delivery
    /// stores its outcome on the transmission through MsgManager.UpdateOBResult.
    /// </summary>
    public class Xporter : IXporter
    {
        private readonly DbConnectionString _ConnStr;
        private readonly long _UserID;
        private readonly long _XsactID;
        private readonly long _XmitID;
        private readonly string _FileName = string.Empty;
        private readonly string _IPAddress = string.Empty;
        private string _ErrorInfo = string.Empty;
        private int _XmitStatus = (int)MessageStatus.Completed;

        public Xporter(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }

        public Xporter(long userID, long xsactID, long xmitID, string fileName, string ipAddr, DbConnectionString connStr)
        {
            _UserID = userID;
            _XsactID = xsactID;
            _XmitID = xmitID;
            _FileName = fileName ?? string.Empty;
            _IPAddress = ipAddr;
            _ConnStr = connStr;
        }

        public string ErrorInfo { get { return _ErrorInfo; } }

        public int XmitStatus { get { return _XmitStatus; } }

        #region Ad hoc e-mail

        public void SendAdhocEmail(long userID, long notifyUserID, AdhocType adhocType, long id, bool isMsg)
        {
            IUsrRetrieval usrRetr = ProviderBL.CreateUsrRetrProvider(_ConnStr);
            User notifyUser = usrRetr.GetUserByID(notifyUserID);
            string to = usrRetr.GetLoggedUser(notifyUser.UserName).EmailAddress;
            string from = usrRetr.GetUserDisplayByID(userID);
            string item = string.Format("{0} {1}", isMsg ? "message" : "transaction", id);
            string subject, body;
            switch (adhocType)
            {
                case AdhocType.APPROVALREQUEST:
                    subject = "Approval request"; body = string.Format("{0} asks you to approve {1}.", from, item); break;
                case AdhocType.APPROVEDMESSAGE:
                    subject = "Message approved"; body = string.Format("{0} approved {1}.", from, item); break;
                case AdhocType.DISAPPROVEDMESSAGE:
                    subject = "Message disapproved"; body = string.Format("{0} disapproved {1}.", from, item); break;
                case AdhocType.RESETPASSWORD:
                    subject = "Password reset"; body = string.Format("A password reset was asked for the account {0}. Contact your administrator if it was not you.", notifyUser.UserName); break;
                default:
                    subject = "Password changed"; body = string.Format("The password of the account {0} has been changed.", notifyUser.UserName); break;
            }
            Send(notifyUser.DomainID, null, new List<string> { to }, null, null, subject, body, MailPriority.Normal, null, null);
        }

        public void SendAdhocEmail(long domainID, string subject, string emailBody, int prioLevel, string senderName, string senderAddr, List<string> toList, List<string> ccList, List<string> bccList)
        {
            MailAddress from = string.IsNullOrWhiteSpace(senderAddr) ? null : new MailAddress(senderAddr, senderName);
            Send(domainID, from, toList, ccList, bccList, subject, emailBody, ToPriority(prioLevel), null, null);
        }

        public void SendAdhocEmail(long userID, string subject, string emailBody, string senderAddr, string recpAddr)
        {
            User user = ProviderBL.CreateUsrRetrProvider(_ConnStr).GetUserByID(userID);
            MailAddress from = string.IsNullOrWhiteSpace(senderAddr) ? null : new MailAddress(senderAddr);
            Send(user.DomainID, from, new List<string>(recpAddr.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)), null, null, subject, emailBody, MailPriority.Normal, null, null);
        }

        #endregion

        #region Job delivery

        /// <summary>
        /// Mails the transmission's file to canonicalAddr through the relay of the sender's domain.
        /// </summary>
        public void SendEmail(string canonicalAddr, int prioLevel, string senderName, string recpName)
        {
            Deliver(bytes =>
            {
                User user = ProviderBL.CreateUsrRetrProvider(_ConnStr).GetUserByID(_UserID);
                MailAddress from = new MailAddress(ProviderBL.CreateUsrRetrProvider(_ConnStr).GetLoggedUser(user.UserName).EmailAddress, senderName);
                Send(user.DomainID, from, new List<string> { canonicalAddr }, null, null, Path.GetFileNameWithoutExtension(_FileName), string.Empty, ToPriority(prioLevel), bytes, Path.GetFileName(_FileName));
            });
        }

        /// <summary>
        /// canonicalAddr is the target folder URL, e.g. ftp://user:pwd@host/in.
        /// </summary>
        public void SendFtp(string canonicalAddr)
        {
            Deliver(bytes => Upload(canonicalAddr, Path.GetFileName(_FileName), bytes));
        }

        /// <summary>
        /// canonicalAddr is the URL that receives the file as an HTTP POST.
        /// </summary>
        public void SendHttp(string canonicalAddr)
        {
            Deliver(bytes =>
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/octet-stream";
                    client.UploadData(canonicalAddr, "POST", bytes);
                }
            });
        }

        /// <summary>
        /// canonicalAddr is the folder (local or UNC) the file is dropped into.
        /// </summary>
        public void SendFile(string canonicalAddr)
        {
            Deliver(bytes =>
            {
                using (FileManager fileMgr = new FileManager())
                {
                    if (!fileMgr.DropFile(Path.Combine(canonicalAddr, Path.GetFileName(_FileName)), bytes))
                        throw new Exception(fileMgr.Error);
                }
            });
        }

        /// <summary>
        /// canonicalAddr is the ID of the network printer; the sender's print settings apply.
        /// </summary>
        public void SendPrint(string canonicalAddr)
        {
            Deliver(bytes => new UserManager(_UserID, _IPAddress, 0, _ConnStr).PrintXsactNetwork(_XsactID, Convert.ToInt32(canonicalAddr), string.Empty, false, new List<int>()));
        }

        /// <summary>
        /// Hands the message to the users of recpList as an inbound message that continues msgID;
        /// without bytes, the transmission's file is used.
        /// </summary>
        public void SendInternal(string localCSID, string localCallerID, List<long> recpList, string recpName, long msgID, byte[] bytes)
        {
            Deliver(fileBytes =>
            {
                FaxJobIn job = new FaxJobIn()
                {
                    CalledNumber = recpName,
                    CallingNumber = localCallerID,
                    RemoteId = localCSID,
                    ReceiveFile = _FileName,
                    DateIn = DateTime.UtcNow
                };
                new MsgManager(_IPAddress, _ConnStr).ReceiveMessage(job, bytes ?? fileBytes, Helper.Helper.GetCurrentIpAddr(), string.Empty, (int)AddressType.internaluser, msgID, recpList);
            });
        }

        /// <summary>
        /// Runs one delivery on the transmission's file and stores its outcome: Completed, or
        /// Failed with the error text.
        /// </summary>
        private void Deliver(Action<byte[]> send)
        {
            Stopwatch watch = Stopwatch.StartNew();
            int pageCount = 0;
            try
            {
                DownloadFileType fileType = Path.GetExtension(_FileName).Equals(".pdf", StringComparison.OrdinalIgnoreCase) ? DownloadFileType.PDF : DownloadFileType.TIF;
                byte[] bytes = MsgBytes.GetMsgFileInBytes(_XsactID, _UserID, false, fileType, new List<int>(), false, false, out pageCount, _ConnStr);
                send(bytes);
                _XmitStatus = (int)MessageStatus.Completed;
                _ErrorInfo = string.Empty;
            }
            catch (Exception ex)
            {
                _XmitStatus = (int)MessageStatus.Failed;
                _ErrorInfo = ex.Message;
                pageCount = 0;
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Mail, ErrorLevel.Warning);
            }
            new MsgManager(_IPAddress, _ConnStr).UpdateOBResult(_XmitID, pageCount, _XmitStatus, _ErrorInfo, (int)watch.Elapsed.TotalSeconds);
        }

        #endregion

        private static MailPriority ToPriority(int prioLevel)
        {
            return prioLevel <= 0 ? MailPriority.Low : (prioLevel == 1 ? MailPriority.Normal : MailPriority.High);
        }

        private static void Upload(string url, string fileName, byte[] bytes)
        {
            Uri uri = new Uri(url);
            WebRequest request = WebRequest.Create(url.TrimEnd('/') + "/" + fileName);
            request.Method = WebRequestMethods.Ftp.UploadFile;
            if (!string.IsNullOrEmpty(uri.UserInfo))
            {
                string[] cred = Uri.UnescapeDataString(uri.UserInfo).Split(new[] { ':' }, 2);
                request.Credentials = new NetworkCredential(cred[0], cred.Length > 1 ? cred[1] : string.Empty);
            }
            using (Stream stream = request.GetRequestStream())
                stream.Write(bytes, 0, bytes.Length);
            request.GetResponse().Close();
        }

        /// <summary>
        /// Sends through the SMTP relay of the domain; without a sender the relay's account is
        /// the sender.
        /// </summary>
        private void Send(long domainID, MailAddress from, List<string> toList, List<string> ccList, List<string> bccList, string subject, string body, MailPriority priority, byte[] attachment, string attachName)
        {
            SmtpRelay relay = MsgHelper.GetSmtpRelay(domainID, _ConnStr);
            using (MailMessage mail = new MailMessage())
            using (SmtpClient client = new SmtpClient(relay.Server, relay.Port))
            {
                mail.From = from ?? new MailAddress(relay.UserName);
                toList?.ForEach(a => mail.To.Add(a));
                ccList?.ForEach(a => mail.CC.Add(a));
                bccList?.ForEach(a => mail.Bcc.Add(a));
                mail.Subject = subject;
                mail.Body = body;
                mail.Priority = priority;
                if (attachment != null)
                    mail.Attachments.Add(new Attachment(new MemoryStream(attachment), attachName));

                client.EnableSsl = relay.IsSSLOn == 1;
                client.Timeout = relay.TimeOut * 1000;
                if (!string.IsNullOrWhiteSpace(relay.PickupLocation))
                {
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = relay.PickupLocation;
                }
                if (relay.UseDefaultCredential)
                    client.UseDefaultCredentials = true;
                else if (!string.IsNullOrWhiteSpace(relay.UserName))
                    client.Credentials = new NetworkCredential(relay.UserName, relay.Password);
                client.Send(mail);
            }
        }
    }
}
