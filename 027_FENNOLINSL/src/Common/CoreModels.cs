/*
 * Plain data models for the UI and the address book: recursive tree and menu nodes, grid columns,
 * form and HTML element descriptions, action buttons read from XML, toolbar visibility flags and
 * address records. The only behavior is property defaults and HtmlModel's constructors.
 * ButtonCollection is the XML root, and each ActionButtonModel can nest further buttons.
 * AddrGenericQuery and AddrGenericModel extend AddressBookModel, so each carries every base
 * address field.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace FENNOLIN.SL.Common
{
    /// <summary>
    /// Properties are lowercase and have no JsonProperty attribute, so default serialization writes
    /// them exactly as named. children recurses, and hasChildrenField is set separately, so the two
    /// can disagree.
    /// </summary>
    public class TreeModel
    {
        public long id { get; set; }
        public string text { get; set; }
        public string category { get; set; }
        public string icon { get; set; }
        public bool hasChildrenField { get; set; }
        public bool disabledField { get; set; }
        public IEnumerable<TreeModel> children { get; set; }
    }

    public class ColumnModel
    {
        public string Field { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Width is a string, so a value such as "120px" or "20%" passes through unchanged.
        /// </summary>
        public string Width { get; set; }
        public bool Hidden { get; set; }
    }

    public class FormModel
    {
        public string Tag { get; set; }
        public string InputType { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// Only Name and Value are renamed, to "name" and "value". The other properties serialize
        /// under their own names, such as "Tag" and "Id".
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
        public bool Disabled { get; set; }
        /// <summary>
        /// Display is a string here, unlike the bool of the same name on HtmlModel.
        /// </summary>
        public string Display { get; set; }
        public string Row { get; set; }
    }

    public class HtmlModel
    {
        public string Tag { get; set; }
        public string InputType { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string InnerText { get; set; }
        public bool Disabled { get; set; }
        /// <summary>
        /// Every new instance gets "form-control" unless the caller assigns another value,
        /// including null.
        /// </summary>
        public string Class { get; set; } = CssClassConstant.FormControl;
        public string Rows { get; set; }
        public string Cols { get; set; }
        /// <summary>
        /// Elements are shown by default, and a caller hides one by setting this to false.
        /// </summary>
        public bool Display { get; set; } = true;

        public HtmlModel() { }

        /// <summary>
        /// Name is copied from id. For example, new HtmlModel("input", "text", "txtUser") ends with
        /// both Id and Name set to "txtUser".
        /// </summary>
        public HtmlModel(string tag, string id)
        {
            Tag     = tag;
            Id      = id;
            Name    = id;
        }

        public HtmlModel(string tag,string inputType, string id)
        {
            Tag         = tag;
            InputType   = inputType;
            Id          = id;
            Name        = id;
        } 
    }

    /// <summary>
    /// Read by XmlSerializer, where each property maps to an element of the same name. Data has no
    /// XmlElement attribute but still maps by default to a "Data" element. Buttons holds a nested
    /// &lt;Buttons&gt;&lt;Button&gt; list, so a button can contain its own sub-buttons to any
    /// depth.
    /// </summary>
    [Serializable]
    public class ActionButtonModel
    {
        [XmlElement("Icon")]
        public string Icon { get; set; }
        [XmlElement("Name")]
        public string Name { get; set; }
        [XmlElement("Text")]
        public string Text { get; set; }
        [XmlElement("Class")]
        public string Class { get; set; }
        public string Data { get; set; }
        [XmlElement("Command")]
        public string Command { get; set; }
        [XmlElement("CommandKey")]
        public string CommandKey { get; set; }
        [XmlElement("Section")]
        public string Section { get; set; }
        /// <summary>
        /// Order is text, so any ordering by this value as a string puts "10" before "2".
        /// </summary>
        [XmlElement("Order")]
        public string Order { get; set; }
        [XmlElement("Separator")]
        public string Separator { get; set; }

        [XmlElement("ConfirmationMsg")]
        public string ConfirmationMsg { get; set; }

        [XmlElement("SuccessMsg")]
        public string SuccessMsg { get; set; }

        /// <summary>
        /// AutoClose is the text "False", not a bool, and keeps that value when the XML has no
        /// AutoClose element.
        /// </summary>
        [XmlElement("AutoClose")]
        public string AutoClose { get; set; } = "False";

        [XmlElement("SuccessType")]
        public string SuccessType { get; set; }

        [XmlArray("Buttons")]
        [XmlArrayItem("Button", typeof(ActionButtonModel))]
        public ActionButtonModel[] Buttons { get; set; }        
    }

    /// <summary>
    /// The root element is &lt;ButtonCollection&gt; with a &lt;Buttons&gt; list of &lt;Button&gt;
    /// entries, each shaped as ActionButtonModel.
    /// </summary>
    [Serializable]
    [XmlRoot("ButtonCollection")]
    public class ButtonCollection
    {
        [XmlArray("Buttons")]
        [XmlArrayItem("Button", typeof(ActionButtonModel))]
        public ActionButtonModel[] Buttons { get; set; }

    }

    /// <summary>
    /// String properties start as "", so they are not null until a caller assigns null. Children
    /// starts as null, not an empty list.
    /// </summary>
    public class MenuViewModel
    {     
        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
        public string Href { get; set; } = "";
        public string Category { get; set; } = "";
        public string DelegatorID { get; set; } = "";
        public string DelgProID { get; set; } = "";
        public bool EnableContextMenu { get; set; }
        public string Icon { get; set; } = "";
        public bool DisabledField { get; set; }

        /// <summary>
        /// Both levels are ints that default to 0 when unset.
        /// </summary>
        public int AllowPFLevel { get; set; }
        public int FolderCurrLevel { get; set; }

        public List<MenuViewModel> Children { get; set; }
    }

    /// <summary>
    /// Flags that switch toolbar buttons on or off. A new instance enables general buttons such as
    /// New, Refresh, Download, Move and Split. It disables message actions such as Cancel, Approve,
    /// Forward and DeletePermanent until a caller turns them on.
    /// </summary>
    public class ActionModel
    {        
        public bool TlbbtnNew { get; set; } = true;
        public bool TlbbtnRefresh { get; set; } = true;
        public bool TlbbtnMarkRead { get; set; } = true;
        public bool TlbbtnMarkUnread { get; set; } = true;
        public bool TlbbtnPrintLocal { get; set; } = true;
        public bool TlbbtnPrintNetwork { get; set; } = true;        
        public bool TlbbtnDownload { get; set; } = true;
        public bool TlbbtnRetryFailedNoti { get; set; } = true;
        public bool TlbbtnResendAllNoti { get; set; } = true;
        public bool TlbbtnBC { get; set; } = false;
        public bool TlbbtnMoveToTrash { get; set; } = false;
        public bool TlbbtnFwdUsr { get; set; } = false;
        public bool TlbbtnFwd { get; set; } = false;
        public bool TlbbtnRetryFailDelivery { get; set; } = false;
        public bool TlbbtnCancelMsg { get; set; } = false;
        public bool TlbbtnPauseMsg { get; set; } = false;
        public bool TlbbtnResumeMsg { get; set; } = false;
        public bool TlbbtnResetMsg { get; set; } = false;
        public bool TlbbtnResendMsg { get; set; } = false;
        public bool TlbbtnDeleteMsg { get; set; } = false;
        public bool TlbbtnAssignMsg { get; set; } = false;
        public bool TlbbtnApproveMsg { get; set; } = false;
        public bool TlbbtnDisapproveMsg { get; set; } = false;
        public bool TlbbtnNotSpam { get; set; } = false;
        public bool TlbbtnDeletePermanent { get; set; } = false;
        public bool TlbbtnMove { get; set; } = true;
        public bool TlbbtnFilter { get; set; } = false;
        public bool TlbbtnViewHistory { get; set; } = false;
        public bool TlbBtnViewContent { get; set; } = false;
        public bool TlbbtnSaveAsPDF { get; set; } = false;
        public bool TlbbtnSaveAsTif { get; set; } = false;
        public bool TlbbtnRefreshInterval { get; set; } = true;
        public bool TlbbtnSplit { get; set; } = true;
    }

    /// <summary>
    /// Inherits every ActionModel flag and default, adding only a tracking button that starts off.
    /// </summary>
    public class MsgViewerActionModel : ActionModel
    {
        public bool TlbbtnViewTracking { get; set; } = false;
    }

    /// <summary>
    /// AddressBookID is an int defaulting to 0, while ContactID is a string defaulting to "0".
    /// AddressTypeID is an int.
    /// </summary>
    public class AddressBookModel
    {
        public int AddressBookID { get; set; }
        public string ContactID { get; set; } = "0";
        public string AddressID { get; set; }
        public string DisplayName { get; set; }
        public string CompanyName { get; set; }
        public int AddressTypeID { get; set; }
        public bool IsContactGroupViewOnly { get; set; }
        public int Sequence { get; set; }
        public string Printer { get; set; }
        public string Format { get; set; }
        public int Visibility { get; set; }
        public bool IsRRFOn { get; set; }
        public bool IsRRSOn { get; set; }
        public string AddressTypeLabel { get; set; }
        public string DisplayAddress { get; set; }
        public string CanonicalAddress { get; set; }
        public string NotifyAddr { get; set; }
    }

    /// <summary>
    /// Adds per-address-type fields such as email, fax, server path and credentials on top of every
    /// AddressBookModel field. One object can therefore carry both the record and its type-specific
    /// details.
    /// </summary>
    public class AddrGenericQuery : AddressBookModel
    {
        public string Address { get; set; }
        public string Email { get; set; }
        public string Url { get; set; }
        public string FaxNumber { get; set; }
        public string MobileNumber { get; set; }
        public string PhoneNumber { get; set; }
        public string Server { get; set; }
        public string Path { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string NotifyEmail { get; set; }
    }

    public class AddrGenericModel: AddressBookModel
    {
        /// <summary>
        /// The property has the same name as its type, which C# permits.
        /// </summary>
        public EncryptStatus EncryptStatus { get; set; }
    }
}
