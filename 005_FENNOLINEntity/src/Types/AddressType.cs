/*
 * Address kinds, each with display text in its Description attribute. The members are listed out
 * of numeric order. From Email through CSID they keep the numbers the SDK enum uses, though raw
 * fax is named FaxRaw here. InternalUser is 11 and the number 8 is unused.
 */
using System.ComponentModel;

namespace FENNOLIN.Entity.Types
{
    public enum AddressType
    {
        [Description("Fax")]
        Fax = 2,
        [Description("Email")]
        Email = 1,
        [Description("FaxRaw")]
        FaxRaw = 9,
        [Description("File")]
        File = 5,
        [Description("FTP")]
        FTP = 4,
        [Description("HTTP")]
        HTTP = 3,
        [Description("Printer")]
        Printer = 6,
        [Description("Phone")]
        Phone = 10,
        [Description("Mobile")]
        Mobile = 7,
        [Description("CSID")]
        CSID = 12,
        [Description("InternalUser")]
        InternalUser = 11,
        // The service layer's (027) notification address, no stored type.
        [Description("OperatorAlerts")]
        OperatorAlerts = 13
    }

}
