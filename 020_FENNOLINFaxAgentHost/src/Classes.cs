/*
 * Static helpers clean a csid string for XML, find this machine's first IPv4 or IPv6 address
 * through DNS, and delete a file without raising errors; they share no state. FaxAgentJob only
 * carries a fax call's result values.
 */
using System;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Net;
using System.Xml.Schema;
using System.IO;
using log4net;
using log4net.Config;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace FENNOLIN.FaxAgentHost
{
    public static class Helper
    {

        /// <summary>
        /// Empty input yields string.Empty; otherwise the trimmed text is XML-escaped before the
        /// pattern strips matched characters, so entity text like &amp;amp; remains.
        /// </summary>
        public static string FilterCSID(string csid)
        {
            if (csid.Length > 0)
            {
                string csidEscaped = System.Security.SecurityElement.Escape(csid.Trim());

                string r = @"[^\x09\x0A\x0D\x20-\xD7FF\xE000-\xFFFD\x10000-x10FFFF]";

                return Regex.Replace(csidEscaped, r, "");
            }
            else
            {
                return string.Empty;
            }
        }



        /// <summary>
        /// Returns the first IPv4 address listed for the local host name, or an empty string if
        /// there is none; lookup failures reach the caller.
        /// </summary>
        public static string GetIPv4Address()
        {
            string ipAddress = String.Empty;
            try
            {
                foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipAddress = ip.ToString();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return ipAddress;
        }


        /// <summary>
        /// Same lookup, keeping the first IPv6 address instead.
        /// </summary>
        public static string GetIPv6Address()
        {
            string ipv6Address = String.Empty;
            try
            {
                foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        ipv6Address = ip.ToString();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return ipv6Address;
        }




        /// <summary>
        /// Null or empty paths and missing files are skipped; delete errors are only printed to the
        /// console.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error deleting file {0}. Exception: {1}", path, ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Plain settable properties with no validation; unset values stay at type defaults (0 or
    /// null).
    /// </summary>
    public class FaxAgentJob
    {
        public int ConnectSpeed { get; set; }

        public int ConnectTime { get; set; }


        public string FaxResult { get; set; }


        public int PagesDelivered { get; set; }


        public string RemoteID { get; set; }

        public string LocalID { get; set; }
    }

}
