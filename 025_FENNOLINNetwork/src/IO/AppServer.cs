/*
 * Resolves file paths against the application's base directory. The constructor fixes three roots
 * once: that directory, its parent, and a Temp folder under the parent; MapPath and MapTempPath
 * join a relative path onto one of them with a backslash, without checking it.
 */
using System;
using System.Security.Principal;

namespace FENNOLIN.Network.IO
{
    public class AppServer
    {
        private string _ServerPath= string.Empty;
        public string ServerPath
        {
            get { return _ServerPath; }
        }

        private string _OutServerPath = string.Empty;
        public string OutServerPath
        {
            get { return _OutServerPath; }
        }

        private string _TempPath = string.Empty;
        
        public AppServer()
        {
            // The trailing separator is trimmed so LastIndexOfAny finds the parent separator.
            // C:\App\Server\ gives OutServerPath C:\App and a temp path of C:\App\Temp.
            _ServerPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            _OutServerPath = _ServerPath.Substring(0, _ServerPath.LastIndexOfAny(new[] { '\\', '/' })).TrimEnd('\\', '/');
            _TempPath = string.Format("{0}\\Temp", _OutServerPath);
        }

        /// <summary>
        /// With useServerPath false, "Data\x.xml" maps to C:\App\Data\x.xml for the example base
        /// directory.
        /// </summary>
        public string MapPath(string path, bool useServerPath)
        {
            return string.Format("{0}\\{1}", (useServerPath) ? _ServerPath : _OutServerPath, path);
        }

        /// <summary>
        /// Example: "a.tif" maps to C:\App\Temp\a.tif.
        /// </summary>
        public string MapTempPath(string path)
        {
            return string.Format(@"{0}\{1}", _TempPath, path);
        }
    }
}
