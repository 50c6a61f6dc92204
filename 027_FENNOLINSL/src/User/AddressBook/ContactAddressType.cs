namespace FENNOLIN.SL.User.AddressBook
{
    /// <summary>
    /// A contact's address kinds as the address book names them; the numbers are the
    /// xAddressTypeID values (the same as the Sdk and Types address enums: Sms is Mobile,
    /// Voice is Phone, CSIDCallerID is CSID).
    /// </summary>
    public enum ContactAddressType
    {
        Email = 1,
        Fax = 2,
        Http = 3,
        Ftp = 4,
        File = 5,
        Printer = 6,
        Sms = 7,
        RawFax = 9,
        Voice = 10,
        CSIDCallerID = 12
    }
}

namespace FENNOLIN.SL.User.AddressBook
{
    /// <summary>
    /// Kinds of address-book entries (xContactTypeID): 1 a contact, 2 a contact group.
    /// </summary>
    public enum ContactEntityType
    {
        Direct = 1,
        Group = 2
    }
}
