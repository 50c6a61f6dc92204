namespace FENNOLIN.SL.User.New
{
    /// <summary>
    /// Recipient address types Send sets itself; the numbers are the xAddressTypeID values
    /// (9 is the raw fax type, as in the address-book queries).
    /// </summary>
    public enum RecipientTypes
    {
        RAWFAX = 9
    }

    /// <summary>
    /// Recipient kinds (ContactTypeID) a new message sets itself: an address typed into the
    /// message is 0, the business process's plain address recipient (not an address-book contact or group).
    /// </summary>
    public enum ContactTypes
    {
        Internal = 0
    }

    /// <summary>
    /// What a delegation profile lets the delegate do when sending for the delegator
    /// (xSend): nothing, send on the delegator's behalf, or send as the delegator; numbered in
    /// the order the new-message page lists them.
    /// </summary>
    public enum DelgAllowSend
    {
        None = 0,
        Behalf = 1,
        Using = 2
    }
}
