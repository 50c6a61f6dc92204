/*
 * Declares read-only queries across configuration areas. These cover black list publications,
 * entries and subscriptions, config values, sync object lookups, email maps and external profiles.
 * They also cover printers, purge profiles, templates, tracking, system and version info, DID
 * pools and fax numbers. Results come either as typed entities and lists or as IEnumerable<object>
 * rows whose shape the implementing class sets.
 */
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Msg;
using System.Collections.Generic;

namespace FENNOLIN.BL.IF.Data {
    public interface ICfgRetrieval {
		IEnumerable<object> GetBLEntryDtByBLPub(long blpID);
		List<BlackListEntry> GetBLEntryListByBLPub(long blpID);
		List<BlackListEntry> GetUserInboundBlackList(long userID);
		BlackListPub GetBLPubByID(long blpID);
		IEnumerable<object> GetBLPubDt();
        /// <summary>
        /// Each publication listing has a twin that takes one filter string, and the Active pair
        /// mirrors the full pair.
        /// </summary>
        IEnumerable<object> GetBLPubDtWithFilter(string filter);
        IEnumerable<object> GetActiveBLPubDt();
        IEnumerable<object> GetActiveBLPubDtWithFilter(string filter);
        List<string> GetDomainListSubsByBLPub(long blpID);
		IEnumerable<object> GetUserDtSubsByBLPub(long domainID, long blpID);
        IEnumerable<object> GetUserDtSubsByBLPubFilter(long domainID, long blpID, string search);
        List<BlackListEntry> GetUserBlackList(long userID);
		/// <summary>
		/// Returns a dictionary with long keys and long values for one domain and one publication.
		/// </summary>
		IDictionary<long, long> GetBlackListSubsByDomain(long domainID, long blpID);
		/// <summary>
		/// Takes lists on both sides, user IDs and publication IDs, and returns a flat list of long
		/// IDs.
		/// </summary>
		List<long> GetBlackListSubIDByUsers(List<long> userList, List<long> blPubID);
		string GetConfigValueByID(long id, string cfgID);
		long GetUserIDBySyncObject(string syncObjectID);
		long GetContactIDBySyncObject(string syncObjectID);
		EmailMap GetEmailMapByID(int emailMapID);
		IEnumerable<object> GetEmailMapDt();
		List<EmailMap> SearchEmailMapList(string extDomain);
		ExtProfile GetExtProfileByID(long domainID);
		List<ExtProfile> GetAutoSyncProfilList(string id);
		Printer GetPrinterByID(int printerID);
		List<Printer> GetPrinterList();
		IEnumerable<object> GetPrinterDt();
		int GetPrinterID(string printerLabel, long domainID);
		PurgeProfile GetPurgeProfileByID(long domainID);
		Template GetTemplateByID(long templateID, bool inclComponent);
		List<Template> GetTemplateListByDomain(long domainID);
		IEnumerable<object> GetTemplateDtByDomain(long domainID);
		List<RawComponent> GetRawComponentList(long templateID, int addrTypeID);
		List<TemplateHTTPHeader> GetTemplateHTTPHeaders(long templateID);
		TrackCfg GetConfigByID(long cfgID);
		List<TrackCfg> GetConfigListByDomain(long domainID);
		IEnumerable<object> GetConfigDtByDomain(long domainID);
		List<TrackRec> GetConfigListByUser(long userID);
		TrackDict GetDictByID(int dictID);
		List<TrackDict> GetDictListByDomain(long domainID);
		IEnumerable<object> GetDictDtByDomain(long domainID);
		List<TrackDictValue> GetDictValueListByDict(int dictID);
		IEnumerable<object> GetDictValueDtByDict(int dictID);
		string GetTrackValue(int dictValueID);
		TrackDictValue GetDictValue(int dictValueID);
		SysSerial GetSystemInfo();
		List<License> GetModuleStatus();
		/// <summary>
		/// Takes a sequence ID and an increment, both int, and returns a long.
		/// </summary>
		long GetSysSeqValue(int seqID, int seqIncValue);
		string GetDbVersion();
		string GetFXCDLVersionInfo();
		string GetFXCDLLibVersionInfo();
		IEnumerable<object> GetDocumentSignature(string folderId);
		string GetMigrationVersion();
		/// <summary>
		/// Both calls take a filter string, and GetFaxNumbersDt is also scoped by domain ID.
		/// </summary>
		IEnumerable<object> GetDIDPoolDt(string filter);
		IEnumerable<object> GetFaxNumbersDt(long domainID, string filter);
	}
}
