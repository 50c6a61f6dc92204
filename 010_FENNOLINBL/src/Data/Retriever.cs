/*
 * Declares three enumerations naming kinds of lookup lists, XML documents and grids. RetrieveTypes
 * and XmlTypes also contain aliases that reuse an earlier member's value, so two names can select
 * the same value.
 */
#region Using Directives
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
#endregion

namespace FENNOLIN.BL.Data
{
    /// <summary>
    /// Members without an explicit value are numbered from 0 in order, so DestinationTypes is 0 and
    /// Countries is 29. Inserting a member before the end shifts every later implicit value, which
    /// matters wherever these values are stored or compared as integers.
    /// </summary>
    public enum RetrieveTypes
    {
        DestinationTypes,
        IBRouteTypes,
        OBRouteTypes,
        RouteServerType,
        Visibility,
        UserRoles,
        UserAddrTypes,
        OBAddrTypes,
        RecvFwdAddrTypes,
        ContactAddrTypes,
        UserAddrBooks,
        IntDomainAddrBooks,
        ContactGroups,
        UserPFolders,
        DocumentTypes,
        DocumentFolders,
        DomainCoverPages,
        UserCoverPages,
        UserServerDocuments,
        NetworkPrinters,
        Priority,
        MsgPriority,
        TrackDictionaries,
        FaxAgents,
        PortGroups,
        Ports,
        UnassignedPorts,
        AssignedPorts,
        UnlicensedPorts,
        Countries,
        TokenGroups,
        TokensByGroupID,
        Templates,
        ExtConnectionTypes,
        SyncIntervals,
        SyncProviderTypes,
        ActionGroups,
        ActionTitles,
        ActionTitlesByGrp,
        LicensedPorts,
        DomainDocFolders,
        // Lists the service layer (027) asks for.
        AddrBook,
        AddrType,
        AddrTypeList,
        AllFolder,
        CodingRegistry,
        ContactPreferAddrType,
        Contact_AddrType,
        Contact_Addrbooks,
        Contact_Visibility,
        ExternalConnType,
        Folder,
        MailMergeFields,
        Materials_Image_Category,
        MyTokenGroup,
        Network_Printers,
        OUTGOING_ADDRESS,
        OUTGOING_ADDRESS_TEXTMSG,
        OrganizationTrackConfiguration,
        PersonalFolderList,
        PrintNetworkList,
        Printer,
        PrinterDefinition1,
        Queue,
        Show,
        TokenList,
        UMessage,
        UMessageRec,
        User,
        UserOther,
        UserVisibility,
        VisibilityList,
        // More of the service layer's lists: new ones, then its names for the lists above.
        AddrListTypes, DatabaseSourceIDUsed, FilterByAddrBook, IBRoute_PartialDestType, LocalAndGlobalAndDomain, Locale_Culture_Language, Locale_Date_Format, Locale_TimeZone, Migrations_Database, NetworkPrinterUnAssignedData, PrinterSettingListByUser, RecipientAddressType, Service_User_Domain, TemplateUserAssigmentEdit,
        /// <summary>
        /// Each alias shares its target's value; for example Country, Data_Source_Country_List and
        /// Data_Source_Company_Country all equal Countries. A switch cannot list an alias and its
        /// target as separate case labels, and ToString on a shared value may return any of its
        /// names. A member appended after PortsByUser without a value would get UnassignedPorts +
        /// 1, which is AssignedPorts.
        /// </summary>
        Country = Countries, Data_Source_Country_List = Countries, Data_Source_Company_Country = Countries, DocumentType = DocumentTypes, FaxAgent = FaxAgents, AgentList = FaxAgents, SyncInterval = SyncIntervals, SyncProvider = SyncProviderTypes, UserCoverPage = UserCoverPages, UserRole = UserRoles, User_Role = UserRoles, RoleDataSources = UserRoles, DomainRoleList = UserRoles, ContactAddressType = ContactAddrTypes, User_Contact_Address_Type = ContactAddrTypes, EntryDictionaries = TrackDictionaries, LicChannelPorts = LicensedPorts, FaxExtLicensed = LicensedPorts, UnlicChannelPorts = UnlicensedPorts, FaxExtUnLicensed = UnlicensedPorts, ChannelGrps = AssignedPorts, ChannelList = UnassignedPorts, ConnectivityType = ExtConnectionTypes, AddressBookList = UserAddrBooks, DomainAddressBookList = IntDomainAddrBooks, Data_Source_Template_List = Templates, SendPriority = MsgPriority, ReportPriNotLocalize = Priority, OutboundRoutePlanID = OBRouteTypes, IBRoute_DestTypeList = DestinationTypes, CoverPageContain = DomainCoverPages, ContactGroupListByAdderssBook = ContactGroups, BasicVisibilities = Visibility, ContactVisibility = Visibility, ContactVisibilityData = Visibility, AddrTypeData = UserAddrTypes, DeliveryAddrTypeData = OBAddrTypes, AddrBookAddrTypeData = ContactAddrTypes, PortByPortGrpIDDT = AssignedPorts, PortsByUser = UnassignedPorts
    }

    /// <summary>
    /// DomainList is 0 and Access is 8. User is an alias of MessageFolders (1), so a member added
    /// after it without a value would equal AddressBook (2).
    /// </summary>
    public enum XmlTypes
    {
        DomainList,
        MessageFolders,
        AddressBook,
        DocumentFolders,
        Message,
        Document,
        Domain,
        Transaction,
        Access,
        // The service layer's name for the user's personal (message) folders.
        User = MessageFolders
    }

    /// <summary>
    /// Plain sequential values from Action at 0 to UserSearchMsgList at 14, with no aliases.
    /// </summary>
    public enum GetGridType
    {
        Action,
        AddrBook,
        AddrBookShared,
        Approval,
        DocList,
        DocSharedList,
        ErrLog,
        MsgContact,
        SearchDomainMsg,
        SearchUserMsg,
        SearchUserProfile,
        UserMsgList,
        MessageHistory,
        Custom_Reply,
        UserSearchMsgList
    }
}
