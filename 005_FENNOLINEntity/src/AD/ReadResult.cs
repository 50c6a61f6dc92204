/*
 * Groups what one read pass yields: ADUser records, SyncMap entries, search paths and a search
 * filter. All four start empty and non-null. The list setters replace the whole list object and do
 * not copy it. [NotMapped] keeps Entity Framework from mapping the type.
 */
using FENNOLIN.Entity.Cfg;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.AD
{
    [NotMapped]
    public class ReadResult
    {
        private List<ADUser>   _ADUserList     = new List<ADUser>();
        private List<SyncMap>  _SyncMapList    = new List<SyncMap>();
        private List<string>   _SearchPathList = new List<string>();
        private string         _SearchFilter   = string.Empty;

        public List<ADUser> ADUserList
        {
            get { return _ADUserList; }
            set { _ADUserList = value; }
        }

        public List<SyncMap> SyncMapList
        {
            get { return _SyncMapList; }
            set { _SyncMapList = value; }
        }

        public List<string> SearchPathList
        {
            get { return _SearchPathList; }
            set { _SearchPathList = value; }
        }


        public string SearchFilter
        {
            get { return _SearchFilter; }
            set { _SearchFilter = value; }
        }

        public ReadResult() { }
    }
}
