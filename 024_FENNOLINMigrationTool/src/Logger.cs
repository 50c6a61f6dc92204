/*
 * Appends messages to one text file per local day inside a directory set at construction, creating
 * the directory and the file when they are missing.
 */
using System;
using System.IO;

namespace FENNOLIN.MigrationTool
{
    public class Logger
    {
        private readonly string _path;

        public Logger(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The exception is written through its ToString, so the type, message and stack trace
        /// follow the "[Error] " prefix.
        /// </summary>
        public void Log(Exception exception)
        {
            Write("[Error] " + exception);
        }

        public void Log(string message)
        {
            Write(message);
        }

        private void Write(string message)
        {
            // The file name is day-month-year with dashes, so messages from the same local day
            // share one file.
            var file = Path.Combine(_path, string.Format("{0:dd-MM-yyyy}.txt", DateTime.Now));

            if (!Directory.Exists(_path))
                Directory.CreateDirectory(_path);

            if (!File.Exists(file))
            {
                using (File.Create(file))
                {

                }
            }

            // Opened in append mode; no line break is added, so messages run together unless the
            // text ends with one.
            using (StreamWriter sw = new StreamWriter(file, true))
            {
                sw.Write(message);
                sw.Close();
            }
        }
    }
}
