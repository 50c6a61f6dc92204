using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web;
using FENNOLIN.DL.DC;

namespace FENNOLIN.SL.Extension
{
    /// <summary>
    /// The application's database settings and the addresses the business processes log.
    /// </summary>
    public static class AppExtensions
    {
        /// <summary>
        /// The "FENNOLIN" connection string and command timeout from the settings, read anew each time.
        /// </summary>
        public static DbConnectionString DbConnection => new DbConnectionString(true);

        /// <summary>
        /// This server's first IPv4 address, or loopback when it has none.
        /// </summary>
        public static string GetIpAddress()
            => Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "127.0.0.1";

        /// <summary>
        /// The caller's address for the current web request; empty outside a request.
        /// </summary>
        public static string GetRequestIp() => HttpContext.Current?.Request.UserHostAddress ?? string.Empty;

        /// <summary>
        /// True when the file can be opened for this process alone (no one else is writing it).
        /// </summary>
        public static bool IsFileReady(this string path)
        {
            try
            {
                using (new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None)) return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
    }
}
