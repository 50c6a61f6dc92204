/*
 * Extends User with more text fields, a name-value collection and a nullable active flag, and
 * holds data only, with no logic. Every backing field starts non-null, as an empty string or an
 * empty collection, so a new object can be read without null checks. The setters still accept
 * null. [NotMapped] keeps Entity Framework from mapping the type to a table.
 */
using FENNOLIN.Entity.Dir;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.AD
{
    [System.Serializable]
    [NotMapped]
    public class ADUser : User
    {
        private string _Path              = string.Empty;
        private string _RoutingDigits     = string.Empty;
        /// <summary>
        /// Starts as an empty collection. The setter swaps in another instance, so code holding the
        /// old reference keeps seeing the old contents.
        /// </summary>
        private NameValueCollection _PropToLoad = new NameValueCollection();
        private string _SecurityGroups    = string.Empty;
        private string _DistinguishedName = string.Empty;
        private string _OrgUnit           = string.Empty;
        private string _ADUserName        = string.Empty;
        private string _CoverPage         = string.Empty;
        private string _Priority          = string.Empty;

        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }

        public string RoutingDigits
        {
            get { return _RoutingDigits; }
            set { _RoutingDigits = value; }
        }

        public NameValueCollection PropToLoad
        {
            get { return _PropToLoad; }
            set { _PropToLoad = value; }
        }

        public string SecurityGroups
        {
            get { return _SecurityGroups; }
            set { _SecurityGroups = value; }
        }

        public string DistinguishedName
        {
            get { return _DistinguishedName; }
            set { _DistinguishedName = value; }
        }

        public string OrgUnit
        {
            get { return _OrgUnit; }
            set { _OrgUnit = value; }
        }

        public string ADUserName
        {
            get { return _ADUserName; }
            set { _ADUserName = value; }
        }

        public string CoverPage
        {
            get { return _CoverPage; }
            set { _CoverPage = value; }
        }

        public string Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }

        /// <summary>
        /// Null means no value was set, which is distinct from false. The constructor leaves it
        /// null.
        /// </summary>
        public bool? IsADUserActive { get; set; }
        public ADUser() { }
    }
}
