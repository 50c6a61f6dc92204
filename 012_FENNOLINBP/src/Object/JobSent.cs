using System;

namespace FENNOLIN.BP
{
    /// <summary>
    /// The outcome of one outbound transmission as an agent reports it.
    /// </summary>
    public class JobSent
    {
        public long TransmitID { get; set; }
        public int Status { get; set; }
        public int PagesDelivered { get; set; }
        public int ConnectSpeed { get; set; }
        public int ConnectTime { get; set; }
        public string FaxEncoding { get; set; } = string.Empty;
        public string RemoteID { get; set; } = string.Empty;
        public int ErrorID { get; set; }
        public string ErrorInfo { get; set; } = string.Empty;
        public DateTime CompletedDate { get; set; } = DateTime.UtcNow;
    }
}
