/*
 * Static lookups over component and domain-config lists, the host's first IPv4 address, and path
 * cleanup that makes each backslash-separated segment of a path a valid file name.
 */
namespace FENNOLIN.BP.Helper {
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using FENNOLIN.Entity.Cfg;
    using System.IO;

    internal static class Helper {
        #region Helper Method

        public static RawComponent LookupComponent(List<RawComponent> list, string usageRef) {
            // The match ignores case, and trailing whitespace is trimmed from the sought reference
            // only. List.Find yields the type's default when nothing matches.
            return list.Find((c) => c.UsageRef.ToUpperInvariant().Equals(usageRef.ToUpperInvariant().TrimEnd(Array.Empty<char>())));
        }

        public static string LookupDmnConfig(List<DomainConfig> cfgList, string configID) {
            return cfgList.Find((c) => c.ConfigID.ToUpperInvariant().Equals(configID)).ConfigValue;
        }

        #region Utility

        /// <summary>
        /// Returns the first IPv4 entry the host name resolves to, or the loopback address when
        /// there is none.
        /// </summary>
        public static string GetCurrentIpAddr() {
            string ip = "127.0.0.1";
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress addr in host.AddressList) {
                if (addr.AddressFamily == AddressFamily.InterNetwork) {
                    ip = addr.ToString();
                    break;
                }
            }
            return ip;
        }

        /// <summary>
        /// Splitting on backslash first keeps the separators, because the invalid file-name set
        /// includes the backslash on Windows; e.g. a:b\c?d becomes a_b\c_d.
        /// </summary>
        public static string FormValidFileName(string fileName) {
            string[] folders = fileName.Split('\\');
            for (int i = 0; i < folders.Length; i++) {
                folders[i] = ReplaceInvalidFileNameChar(folders[i]);
            }
            return string.Join("\\", folders);
        }

        public static string ReplaceInvalidFileNameChar(string fileName) {
            return string.Join("_", fileName.Split(Path.GetInvalidFileNameChars()));
        }

        #endregion
        #endregion
    }
}
