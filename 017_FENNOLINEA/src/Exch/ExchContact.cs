using FENNOLIN.Entity.Dir;

namespace FENNOLIN.EA.Exch
{
    /// <summary>
    /// A contact read from an Exchange address book: the directory contact plus, for Exchange
    /// 2003 (WebDAV), the href of the item it came from.
    /// </summary>
    public class ExchContact : Contact
    {
        public string Href { get; set; } = string.Empty;
    }

    /// <summary>
    /// An Exchange contact folder (address book): its name and its id (EWS folder id, or the
    /// folder's href on Exchange 2003).
    /// </summary>
    public class ExchFolder
    {
        public string DisplayName { get; set; } = string.Empty;

        public string FolderID { get; set; } = string.Empty;
    }
}
