namespace FENNOLIN.SL.User.AddressBook
{
    /// <summary>
    /// Kinds of address-book entries (xContactTypeID): 1 a contact, 2 a contact group.
    /// </summary>
    public enum ContactEntityType
    {
        Direct = 1
    }
}
