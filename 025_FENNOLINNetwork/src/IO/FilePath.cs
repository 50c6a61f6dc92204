/*
 * Converts a drive-letter path to UNC form by asking the Windows WNetGetConnection function in
 * mpr.dll for the remote name behind the drive. It also pulls the machine and share names out of a
 * UNC path, and falls back to the local machine name for any other path. The two methods share no
 * state.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Security.Principal;
using System.Security.Permissions;


namespace FENNOLIN.Network.IO
{
    public static class FilePath
    {
        [DllImport("mpr.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int WNetGetConnection(
        [MarshalAs(UnmanagedType.LPTStr)] 
           string localName,
        [MarshalAs(UnmanagedType.LPTStr)]
           StringBuilder remoteName,
        ref int length);

        /// <summary>
        /// Convert local path to UNC path
        /// </summary>
        /// <param name="originalPath"></param>
        /// <returns></returns>
        public static String GetUNCPath(string originalPath)
        {
            // The buffer's capacity is passed by reference as the length the API may write.
            StringBuilder builder = new StringBuilder(2000);
            int size = builder.Capacity;

            string Originalpath = originalPath;

            // Only "X:..." paths longer than two characters are mapped; UNC and other paths return
            // unchanged.
            if (originalPath.Length > 2 && originalPath[1] == ':')
            {
                char lettera = originalPath[0];
                if ((lettera >= 'a' && lettera <= 'z') || (lettera >= 'A' && lettera <= 'Z'))
                {
                    int error = WNetGetConnection(originalPath.Substring(0, 2), builder, ref size);

                    // A nonzero result, such as for an unmapped drive, leaves the path as given.
                    if (error == 0)
                    {
                        DirectoryInfo dir = new DirectoryInfo(originalPath);
                        // With Z: mapped to \\srv\share, "Z:\docs\a.txt" yields "docs\a.txt",
                        // which is combined into "\\srv\share\docs\a.txt".
                        string path = Path.GetFullPath(originalPath).Substring(Path.GetPathRoot(originalPath).Length);

                        Originalpath = Path.Combine(builder.ToString().TrimEnd(), path);
                    }
                }
            }
            return Originalpath;
        }

        /// <summary>
        /// Get computer name from UNC path 
        /// </summary>
        /// <param name="uncPath"></param>
        /// <returns></returns>
        public static string GetRemotePCName(string uncPath)
        {
            string path = String.Empty;

            // UNC path
            if (uncPath.StartsWith(@"\"))
            {
                // "\\pc1\share\dir" gives "pc1\share", "\\pc1" gives "pc1", and nothing after the
                // prefix gives an empty string.
                string[] computer = uncPath.Substring(2).Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                if (computer.Length >= 2)
                    path = (computer[0] + @"\" + computer[1]).Trim();
                else if (computer.Length == 1)
                    path = computer[0].Trim();
            }
            else
            {
                path = Environment.MachineName;
            }

            return path;
        }

    }
}
