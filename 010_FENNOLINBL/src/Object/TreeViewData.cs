/*
 * Carries one tree node: its name, its own ID and its parent's ID, plus display settings and a bag
 * of extra key/value attributes. Name, ID and ParentID each carry two DbField names, so one class
 * is tagged for two sets of column names: xName/xID/xParentID and
 * xTransactTitle/xMsgTransactID/xMessageID.
 */
using System;
using System.Collections.Specialized;
using FENNOLIN.DL.DC;

namespace FENNOLIN.BL.Object
{
    public class TreeViewData
    {
        private string _Name = string.Empty;
        private long _ID;
        private long _ParentID;
        private bool _IsAdded;
        /// <summary>
        /// Starts as an empty collection, so a new node's Attributes is never null until a caller
        /// assigns null through the setter.
        /// </summary>
        private NameValueCollection _Attributes = new NameValueCollection();
        private string _ImageUrl = string.Empty;
        private string _ChildImage = string.Empty;
        private string _ImageExpanded = string.Empty;
        /// <summary>
        /// Defaults to true, so a new node reports having children until HasChild is set to false.
        /// </summary>
        private bool _HasChild = true;
        private string _Category = string.Empty;
        private bool _Selected = false;

        #region Properties

        [DbField("xName")]
        [DbField("xTransactTitle")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [DbField("xID")]
        [DbField("xMsgTransactID")]
        public long ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [DbField("xParentID")]
        [DbField("xMessageID")]
        public long ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
        }

        [DbField("xIsAdded")]
        public bool IsAdded
        {
            get { return _IsAdded; }
            set { _IsAdded = value; }
        }

        [DbField("AdditionalInfo")]
        public NameValueCollection Attributes
        {
            get { return _Attributes; }
            set { _Attributes = value; }
        }

        /// <summary>
        /// From here on the properties carry no DbField attribute, unlike those above.
        /// </summary>
        public string ImageUrl
        {
            get { return _ImageUrl; }
            set { _ImageUrl = value; }
        }

        public string ChildImage
        {
            get { return _ChildImage; }
            set { _ChildImage = value; }
        }

        public bool HasChild
        {
            get { return _HasChild; }
            set { _HasChild = value; }
        }

        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        public string ImageExpanded
        {
            get { return _ImageExpanded; }
            set { _ImageExpanded = value; }
        }

        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }
        #endregion Properties
    }
}
