/*
 * Declares a contract for fetching folder, address book, domain, transaction and document
 * listings, some as strings and others as TvNode or TreeViewData lists, plus three write-only
 * properties callers assign but cannot read back.
 */
using FENNOLIN.BL.Object;
using FENNOLIN.Entity.Uti;
using System.Collections.Generic;

namespace FENNOLIN.BP.IF.Retr {
    public interface IXmlBaseRetrieval {
        long ID { set; }

        int DelgProfileID { set; }
        
        bool SetChildLoadOnDemand { set; }

        string GetMsgFolders();

        string GetAddrBooks();

        string GetDocFolders();

        string GetDomainList();

        string GetXsactList();

        List<TvNode> GetDelgMsgFolders();

        List<TvNode> GetDomainAddrBook();

        List<TvNode> GetExchAddrBook();

        List<TvNode> GetXmitList();

        List<TvNode> GetNotifyList();

        List<TvNode> GetDocumentList(int folderID);

        List<TvNode> GetDomainDocFolderList();

        /// <summary>
        /// The requested XmlTypes value, not the method name, selects what is returned here.
        /// </summary>
        List<TreeViewData> GetTreeViewDataList(FENNOLIN.BL.Data.XmlTypes xmlType);
    }
}
