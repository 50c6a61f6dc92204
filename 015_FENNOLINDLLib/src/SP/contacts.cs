/*
 * Names the stored procedures for contacts, contact groups, group lists, address books, contact
 * addresses and address file-format settings, one static class per procedure. Each class returns
 * the procedure text under SP_Name and one property per parameter. Most parameter names are "@x"
 * followed by the property name without its "p". Several classes spell out the same parameter text
 * separately, such as "@xAddrBookID" or "@xVisibilityID", so editing the string in one class
 * leaves the others unchanged. Most classes end with pResultID. Nothing here is computed; each
 * getter returns a literal.
 */
namespace FENNOLIN.DL.Lib.SP
{
    /// <summary>
    /// Holds the widest parameter list of the contact classes. pNewContactID and pResultID sit
    /// after a blank line, set apart from the fields above them.
    /// </summary>
    public static class SP_fxsp_Contact_cr
    {
        public static string SP_Name { get { return "fxsp_Contact_cr"; } }

        /// <summary>
        /// pUserID, like pIsSelfContact and pSyncObjectID further down, has no counterpart in
        /// SP_fxsp_Contact_upd, so these values can be named only for the create call.
        /// </summary>
        public static string pUserID { get { return "@xUserID"; } }
        public static string pAddrBookID { get { return "@xAddrBookID"; } }
        public static string pIsSelfContact { get { return "@xIsSelfContact"; } }
        public static string pDisplayName { get { return "@xDisplayName"; } }
        public static string pFirstName { get { return "@xFirstName"; } }
        public static string pMiddleName { get { return "@xMiddleName"; } }
        public static string pLastName { get { return "@xLastName"; } }
        public static string pCompName { get { return "@xCompName"; } }
        public static string pIsContactGrpViewOnly { get { return "@xIsContactGrpViewOnly"; } }
        public static string pVisibilityID { get { return "@xVisibilityID"; } }
        public static string pPreferAddressTypeID { get { return "@xPreferAddressTypeID"; } }
        public static string pSyncObjectID { get { return "@xSyncObjectID"; } }
        public static string pIsRRFOn { get { return "@xIsRRFOn"; } }
        public static string pIsRRSOn { get { return "@xIsRRSOn"; } }
        public static string pDesc { get { return "@xDesc"; } }

        public static string pNewContactID { get { return "@xNewContactID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Identifies the contact by pContactID rather than the user and address book pair used on
    /// create. pAddrBookID still appears, placed after the descriptive fields beside pResultID.
    /// </summary>
    public static class SP_fxsp_Contact_upd
    {
        public static string SP_Name { get { return "fxsp_Contact_upd"; } }

        public static string pContactID { get { return "@xContactID"; } }

        public static string pDisplayName { get { return "@xDisplayName"; } }
        public static string pFirstName { get { return "@xFirstName"; } }
        public static string pMiddleName { get { return "@xMiddleName"; } }
        public static string pLastName { get { return "@xLastName"; } }
        public static string pCompName { get { return "@xCompName"; } }
        public static string pIsContactGrpViewOnly { get { return "@xIsContactGrpViewOnly"; } }
        public static string pVisibilityID { get { return "@xVisibilityID"; } }
        public static string pPreferAddressTypeID { get { return "@xPreferAddressTypeID"; } }
        public static string pIsRRFOn { get { return "@xIsRRFOn"; } }
        public static string pIsRRSOn { get { return "@xIsRRSOn"; } }
        public static string pDesc { get { return "@xDesc"; } }

        public static string pAddrBookID { get { return "@xAddrBookID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Contact_rmv
    {
        public static string SP_Name { get { return "fxsp_Contact_rmv"; } }

        public static string pContactID { get { return "@xContactID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Contact_Group_cr
    {
        public static string SP_Name { get { return "fxsp_Contact_Group_cr"; } }

        public static string pAddrBookID { get { return "@xAddrBookID"; } }
        public static string pUserID { get { return "@xUserID"; } }
        public static string pContactGrpName { get { return "@xContactGrpName"; } }
        public static string pVisibilityID { get { return "@xVisibilityID"; } }
        public static string pSyncObjectID { get { return "@xSyncObjectID"; } }

        public static string pDesc { get { return "@xDesc"; } }

        public static string pGroupContactID { get { return "@xGroupContactID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Contact_Group_upd
    {
        public static string SP_Name { get { return "fxsp_Contact_Group_upd"; } }

        public static string pGroupContactID { get { return "@xGroupContactID"; } }

        public static string pAddrBookID { get { return "@xAddrBookID"; } }
        public static string pDisplayName { get { return "@xDisplayName"; } }
        public static string pVisibilityID { get { return "@xVisibilityID"; } }
        public static string pDesc { get { return "@xDesc"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Removing a group takes just the group key and the result name.
    /// </summary>
    public static class SP_fxsp_Contact_Group_rmv
    {
        public static string SP_Name { get { return "fxsp_Contact_Group_rmv"; } }

        public static string pGroupContactID { get { return "xGroupContactID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }


    /// <summary>
    /// Links a group, a contact and an address by their three keys. Unlike most classes here it
    /// defines no pResultID, so this call has no result parameter name to bind.
    /// </summary>
    public static class SP_fxsp_Contact_GroupList_cr
    {
        public static string SP_Name { get { return "fxsp_Contact_GroupList_cr"; } }

        public static string pGroupContactID { get { return "@xGroupContactID"; } }
        public static string pContactID { get { return "@xContactID"; } }
        public static string pAddressID { get { return "@xAddressID"; } }
    }

    public static class SP_fxsp_Contact_GroupList_rmv
    {
        public static string SP_Name { get { return "fxsp_Contact_GroupList_rmv"; } }

        public static string pGroupListID { get { return "@xGroupListID"; } }
    }

    /// <summary>
    /// Creates an address book keyed by user. The classes with _Dm_ in their names add domain,
    /// visibility and connection settings that this class lacks.
    /// </summary>
    public static class SP_fxsp_Contact_AddrBook_cr
    {
        public static string SP_Name { get { return "fxsp_Contact_AddrBook_cr"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pAddrBookName { get { return "@xAddrBookName"; } }
        public static string pAddrBookDesc { get { return "@xAddrBookDesc"; } }

        public static string pNewAddrBookID { get { return "@xNewAddrBookID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Keeps pUserID alongside pAddrBookID, so the update names both the book and a user. The
    /// remove class below names only the book.
    /// </summary>
    public static class SP_fxsp_Contact_AddrBook_upd
    {
        public static string SP_Name { get { return "fxsp_Contact_AddrBook_upd"; } }

        public static string pAddrBookID { get { return "@xAddrBookID"; } }
        public static string pUserID { get { return "@xUserID"; } }
        public static string pAddrBookName { get { return "@xAddrBookName"; } }
        public static string pAddrBookDesc { get { return "@xAddrBookDesc"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Contact_AddrBook_rmv
    {
        public static string SP_Name { get { return "fxsp_Contact_AddrBook_rmv"; } }

        public static string pAddrBookID { get { return "@xAddrBookID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Takes pDomainID and pUserID together with pIsAddrBookExt, pAddrBookConnTypeID,
    /// pAddrBookConnStr and pQueryExpr, none of which exist on the plain address book classes.
    /// </summary>
    public static class SP_fxsp_Contact_AddrBook_Dm_cr
    {
        public static string SP_Name { get { return "fxsp_Contact_AddrBook_Dm_cr"; } }

        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pUserID { get { return "@xUserID"; } }
        public static string pAddrBookName { get { return "@xAddrBookName"; } }
        public static string pAddrBookDesc { get { return "@xAddrBookDesc"; } }
        public static string pVisibilityID { get { return "@xVisibilityID"; } }
        public static string pIsAddrBookExt { get { return "@xIsAddrBookExt"; } }
        public static string pAddrBookConnTypeID { get { return "@xAddrBookConnTypeID"; } }
        public static string pAddrBookConnStr { get { return "@xAddrBookConnStr"; } }
        public static string pQueryExpr { get { return "@xQueryExpr"; } }

        public static string pNewAddrBookID { get { return "@xNewAddrBookID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Mirrors SP_fxsp_Contact_AddrBook_Dm_cr, but drops pUserID and pNewAddrBookID and adds
    /// pAddrBookID as the key.
    /// </summary>
    public static class SP_fxsp_Contact_AddrBook_Dm_upd
    {
        public static string SP_Name { get { return "fxsp_Contact_AddrBook_Dm_upd"; } }

        public static string pAddrBookID { get { return "@xAddrBookID"; } }
        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pAddrBookName { get { return "@xAddrBookName"; } }
        public static string pAddrBookDesc { get { return "@xAddrBookDesc"; } }
        public static string pVisibilityID { get { return "@xVisibilityID"; } }
        public static string pIsAddrBookExt { get { return "@xIsAddrBookExt"; } }
        public static string pAddrBookConnTypeID { get { return "@xAddrBookConnTypeID"; } }
        public static string pAddrBookConnStr { get { return "@xAddrBookConnStr"; } }
        public static string pQueryExpr { get { return "@xQueryExpr"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }

    public static class SP_fxsp_Contact_Address_cr
    {
        public static string SP_Name { get { return "fxsp_Contact_Address_cr"; } }

        public static string pContactID { get { return "@xContactID"; } }
        public static string pAddressTypeID { get { return "@xAddressTypeID"; } }
        public static string pIsPrimary { get { return "@xIsPrimary"; } }
        public static string pUseInInboundNotify { get { return "@xUseInInboundNotify"; } }
        public static string pUseInOutboundNotify { get { return "@xUseInOutboundNotify"; } }
        public static string pDisplayAddress { get { return "@xDisplayAddress"; } }
        public static string pCanonicalAddress { get { return "@xCanonicalAddress"; } }
        /// <summary>
        /// Only the create class has this name; SP_fxsp_Contact_Address_upd lists no counterpart.
        /// </summary>
        public static string pIsSync { get { return "@xIsSync"; } }

        public static string pAddressID { get { return "@xAddressID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Carries the same address fields as the create class, minus pContactID and pIsSync, listed in
    /// a different order and keyed by pAddressID.
    /// </summary>
    public static class SP_fxsp_Contact_Address_upd
    {
        public static string SP_Name { get { return "fxsp_Contact_Address_upd"; } }

        public static string pAddressID { get { return "@xAddressID"; } }
        public static string pIsPrimary { get { return "@xIsPrimary"; } }
        public static string pDisplayAddress { get { return "@xDisplayAddress"; } }
        public static string pCanonicalAddress { get { return "@xCanonicalAddress"; } }
        public static string pUseInInboundNotify { get { return "@xUseInInboundNotify"; } }
        public static string pUseInOutboundNotify { get { return "@xUseInOutboundNotify"; } }
        public static string pAddressTypeID { get { return "@xAddressTypeID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Its procedure name ends in _del, where the other removal classes in this file end in _rmv,
    /// so the name has to be copied as written rather than derived from the pattern.
    /// </summary>
    public static class SP_fxsp_Contact_Address_del
    {
        public static string SP_Name { get { return "fxsp_Contact_Address_del"; } }

        public static string pAddressID { get { return "@xAddressID"; } }
        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// The procedure text is all lower case, unlike the class name. pIncludeSubDomain appears here
    /// but not in the per-user class below.
    /// </summary>
    public static class SP_fxsp_Contact_Addresses_Domain_Fileformat_upd
    {
        public static string SP_Name { get { return "fxsp_contact_addresses_domain_fileformat_upd"; } }

        public static string pDomainID { get { return "@xDomainID"; } }
        public static string pValue { get { return "@xValue"; } }
        public static string pIncludeSubDomain { get { return "@xIncludeSubDomain"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }

    /// <summary>
    /// Per-user counterpart of the domain file-format update, taking one value for one user.
    /// </summary>
    public static class SP_fxsp_Contact_Addresses_User_Fileformat_upd
    {
        public static string SP_Name { get { return "fxsp_contact_addresses_user_fileformat_upd"; } }

        public static string pUserID { get { return "@xUserID"; } }
        public static string pValue { get { return "@xValue"; } }

        public static string pResultID { get { return "@xResultID"; } }
    }
}
