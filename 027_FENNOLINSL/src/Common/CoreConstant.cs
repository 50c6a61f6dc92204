/*
 * Holds shared string constants for building UI: HTML icon snippets for tree nodes, tree-node
 * attribute keys, document type codes, area names, a CSS class, HTML tag names and input type
 * values. Other code takes these instead of literals. StringConstant.Space is the second argument
 * to GetTokenValue in ConfigServerUrl. CssClassConstant.FormControl is the default Class of
 * HtmlModel.
 */
namespace FENNOLIN.SL.Common
{
    public class TreeNodeIcon
    {
        /// <summary>
        /// Each value is a complete HTML element rather than a class name, using single quotes
        /// inside the double-quoted C# literal. The mdi classes belong to Material Design Icons and
        /// the fa classes to Font Awesome.
        /// </summary>
        public const string MyDocument      = "<i class='mdi mdi-folder-multiple'></i>";
        public const string ShareDocument   = "<i class='mdi mdi-folder-star'></i>";
        public const string DomainDocument  = "<i class='mdi mdi-folder-multiple-outline'></i>";
        public const string Folder          = "<i class='mdi mdi-folder-outline'></i>";
        public const string File            = "<i class='mdi mdi-file-outline'></i>";
        public const string ImageDocument   = "<i class='fa fa-file-image-o'></i>";
        public const string CoverPage       = "<i class='fa fa-file-code-o'></i>";
        public const string UploadedDoc     = "<i class='fa fa-file-o'></i>";
        public const string AddressBook     = "<i class='fa fa-address-book'></i>";
        public const string Contact         = "<i class='fa fa-address-card-o'></i>";

    }

    public class TreeNodesAttributesConstant
    {
        public const string IsNotify        = "IsNotify";
        public const string AddrType        = "AddrType";
        public const string Info            = "Info";
        public const string Status          = "Status";
    }

    public class DocTypeConstant
    {
        /// <summary>
        /// DocType is the attribute key, while the remaining members are codes stored as strings,
        /// so they compare as text: "4", not the integer 4.
        /// </summary>
        public const string DocType         = "DocType";
        public const string Document        = "1";
        public const string CoverPage       = "2";
        public const string Image           = "4";
    }

    public class StringConstant
    {
        /// <summary>
        /// This is the single space ConfigServerUrl's handler passes to GetTokenValue.
        /// </summary>
        public const string Space = " ";
    }

    public class AreasConstant
    {
        public const string Admin           = "Admin";
        public const string User            = "User";
    }

    public class CssClassConstant
    { 
        /// <summary>
        /// This is the default value of HtmlModel.Class.
        /// </summary>
        public const string FormControl     = "form-control";
    }

    public class HtmlTagConstant
    {
        public const string Input           = "input";
        public const string Textarea        = "textarea";
        public const string Select          = "select";
        public const string Option          = "option";
        public const string Button          = "button";
        public const string Label           = "label";

    }

    public class HtmlInputTypeConstant
    {
        /// <summary>
        /// This "button" is a value for the type attribute, while HtmlTagConstant.Button is the
        /// same text used as an element name.
        /// </summary>
        public const string Button          = "button";
        public const string Checkbox        = "checkbox";
        public const string Submit          = "submit";
        public const string Text            = "text";
        public const string Hidden          = "hidden";
    }
}
