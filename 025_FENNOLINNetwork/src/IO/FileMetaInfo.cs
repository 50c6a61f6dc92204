/*
 * Holds descriptive data about one file, and optionally its raw contents, as independent get/set
 * properties with no validation, so nothing keeps name, extension, size, bytes and path consistent
 * with each other. String fields start as empty strings, while FileBytes stays null until
 * assigned.
 */
using System;


namespace FENNOLIN.Network.IO
{
	/// <summary>
	/// Display filename metata information
	/// </summary>
	
    public class FileMetaInfo
    {
        private string _FileName = String.Empty;

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        private string _FileExt = String.Empty;

        public string FileExt
        {
            get { return _FileExt; }
            set { _FileExt = value; }
        }

        private string _FileNameWithoutExt = String.Empty;

        public string FileNameWithoutExt
        {
            get { return _FileNameWithoutExt; }
            set { _FileNameWithoutExt = value; }
        }

        private bool _IsEncrypted = false;
        public bool IsEncrypted
        {
            get { return _IsEncrypted; }
            set { _IsEncrypted = value; }
        }

        /// <summary>
        /// Stored as an int, so the size can be at most int.MaxValue bytes.
        /// </summary>
        private int _FileSize = 0;
        public int FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }
        private byte[] _FileBytes;
        public byte[] FileBytes
        {
            get { return _FileBytes; }
            set { _FileBytes = value; }
        }

        private string _FullPath = String.Empty;

        public string FullPath
        {
            get { return _FullPath; }
            set { _FullPath = value; }
        }
    }
}
