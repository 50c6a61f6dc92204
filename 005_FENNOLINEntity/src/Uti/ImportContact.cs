using System.Data;

namespace FENNOLIN.Entity.Uti
{
    /// <summary>
    /// An uploaded import file (CSV or Access database) and how to read it. FileType 1 is CSV
    /// (DelimiterFormat, HasHeader), 2 an Access table (TableName); DataTable holds the rows read.
    /// </summary>
    public class ImportInfo
    {
        public ImportTypes ImportType { get; set; }
        public int FileType { get; set; }
        public byte[] ImportFileBytes { get; set; }
        public string DelimiterFormat { get; set; } = string.Empty;
        public bool HasHeader { get; set; }
        public string TableName { get; set; } = string.Empty;

        /// <summary>
        /// When false, CustomHeader ("target=source" or a bare name per column) maps the columns.
        /// </summary>
        public bool UseDefaultHeader { get; set; } = true;
        public string CustomHeader { get; set; } = string.Empty;
        public DataTable DataTable { get; set; }
        public int PreferAddrTypeID { get; set; }
        public string AttachFormat { get; set; } = string.Empty;
    }

    /// <summary>
    /// A contact import into a user's address book (AddrBookID, or a new book named AddrBookName),
    /// optionally into a contact group.
    /// </summary>
    public class ImportContact : ImportInfo
    {
        public long UserID { get; set; }
        public int AddrBookID { get; set; }
        public string AddrBookName { get; set; } = string.Empty;
        public long ContactGrpID { get; set; }
        public string ContactGrpName { get; set; } = string.Empty;
        public string ContactGrpDesc { get; set; } = string.Empty;
        public bool IsContactGrpViewOnly { get; set; }
        public bool NotifySendSuccess { get; set; }
        public bool NotifySendFail { get; set; }
        public int VisibilityID { get; set; }
    }
}
