using System.Collections.Generic;

namespace FileGatewayAgent
{
    /// <summary>
    /// The fax job a gateway processor builds from its input file before APIWork.Send posts it.
    /// Recipient lists (name, company, address, raw, email, notification flags) hold one entry per
    /// recipient; document lists (FileName, FileGuid, IsDocMerge) one per document; AttachmentFile
    /// the source files to move once the job is sent.
    /// </summary>
    public class GatewayObject
    {
        public string Username { get; set; } = string.Empty;
        public string SenderName { get; set; } = string.Empty;
        public string SenderCompany { get; set; } = string.Empty;
        public string SenderAddress { get; set; } = string.Empty;
        public string Subject { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string BillingCode { get; set; } = string.Empty;
        public string CoverPageName { get; set; } = string.Empty;
        public string ScheduleDate { get; set; } = string.Empty;
        public int Priority { get; set; }
        public bool NoCover { get; set; }

        public List<string> RecipientName { get; set; } = new List<string>();
        public List<string> RecipientCompany { get; set; } = new List<string>();
        public List<string> RecipientAddress { get; set; } = new List<string>();
        public List<bool> IsRaw { get; set; } = new List<bool>();
        public List<bool> IsEmail { get; set; } = new List<bool>();
        public List<string> Notification { get; set; } = new List<string>();
        public List<bool> MSFNotification { get; set; } = new List<bool>();
        public List<bool> MSSNotification { get; set; } = new List<bool>();

        public List<string> FileName { get; set; } = new List<string>();
        public List<string> FileGuid { get; set; } = new List<string>();
        public List<bool> IsDocMerge { get; set; } = new List<bool>();
        public List<string> AttachmentFile { get; set; } = new List<string>();

        public List<string> TrackingKeys { get; set; } = new List<string>();
        public List<string> TrackingValues { get; set; } = new List<string>();
    }
}
