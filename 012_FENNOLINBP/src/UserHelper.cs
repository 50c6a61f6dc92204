/*
 * Static helpers that turn a user's stored configuration into working objects for the business
 * layer. The print and fax-delivery builders follow the same path: they read a template ID from
 * user config, load that template's components, find the transaction behind a message or
 * transaction ID, and run each component's text through a DataParser bound to that user and
 * transaction. Other helpers pick the render compression, issue document IDs, resolve a user's
 * document store and culture, and read typed values from a config list. ReadExtSourceData gathers
 * address-book entries from a file or database source, or from an Exchange server through
 * BindECListToDt, into one DataTable with a fixed set of x-prefixed columns.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Globalization;
using System.Collections.Specialized;

using FENNOLIN.BL;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.UT.Enums;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BP.Msg;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Msg;
using FENNOLIN.DL.DC;
using EA = FENNOLIN.EA;
using FENNOLIN;
using FENNOLIN.EA.Exch;
using FENNOLIN.Log;

namespace FENNOLIN.BP
{
   internal static class UserHelper
   {
      public static String resetPwdKey = "<reset-password-key>";

      public static PrintInfo GetPrintInfo(Int64 userID, Int64 id, Boolean isMsg, DbConnectionString connStr)
      {
         // The value is a template ID in text form. Blank or missing config throws here, so a
         // print can never go ahead without a template.
         String templateID = Retrieval.GetConfigValue(userID, "TEMPLATE.PRINT.MSG", connStr);

         /// INTERNAL: Template ID must be configured
         if (String.IsNullOrWhiteSpace(templateID))
            throw new System.Exception(string.Format("Print template is not configured for user [{0}]", userID.ToString()));

         // Components are loaded from the PRINT message group of the template. Each border, banner
         // and location field below is looked up by its UsageRef name. A template that lacks any
         // one of these components makes Find return null, and reading its Data then throws a
         // NullReferenceException.
         List<RawComponent> comptList = Retrieval.GetRawComponentList(Convert.ToInt64(templateID), (Int32)MsgGroup.PRINT, connStr);
         IMsgRetrieval msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);
         // When isMsg is true, id is a message ID and is resolved to the transaction of that
         // message's inbound entry. Otherwise id is already the transaction ID.
         Int64 xsactID = isMsg ? msgRetr.GetXsactIDByMsgAndSeq(id, (int)MsgBoxSeq.INBOUND) : id;
         Transact xsact = msgRetr.GetXsactByID(xsactID);
         // The parser is bound to both the user and the transaction, so placeholders in the
         // component text can be filled from either before the text goes into PrintInfo.
         DataParser parser = new DataParser(Retrieval.GetUserByID(userID, connStr), xsact, false, connStr);
         PrintInfo pInfo = new PrintInfo()
         {
            BorderText1 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText1.ToString())).Data, FormatTextType.Default),
            BorderText2 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText2.ToString())).Data, FormatTextType.Default),
            BorderText3 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText3.ToString())).Data, FormatTextType.Default),
            BorderText4 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText4.ToString())).Data, FormatTextType.Default),
            BannerPage = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBannerPageBody.ToString())).Data, FormatTextType.Default),
            LocationBorder1 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc1.ToString())).Data, FormatTextType.Default),
            LocationBorder2 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc2.ToString())).Data, FormatTextType.Default),
            LocationBorder3 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc3.ToString())).Data, FormatTextType.Default),
            LocationBorder4 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc4.ToString())).Data, FormatTextType.Default)
         };

         return pInfo;
      }

      /// <summary>
      /// Works like GetPrintInfo, but reads the delivery template from the OUTFAX message group and
      /// leaves BannerPage unset.
      /// </summary>
      public static PrintInfo GetDeliveryInfoFax(Int64 userID, Int64 id, Boolean isMsg, DbConnectionString connStr)
      {
         String templateID = Retrieval.GetConfigValue(userID, "TEMPLATE.DELIVERY", connStr);
         // A missing delivery template is not an error here. The caller gets null and must treat
         // it as "no delivery text".
         if (String.IsNullOrWhiteSpace(templateID))
            return null;

         List<RawComponent> comptList = Retrieval.GetRawComponentList(Convert.ToInt64(templateID), (Int32)MsgGroup.OUTFAX, connStr);
         IMsgRetrieval msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);
         Int64 xsactID = isMsg ? msgRetr.GetXsactIDByMsgAndSeq(id, (int)MsgBoxSeq.INBOUND) : id;
         Transact xsact = msgRetr.GetXsactByID(xsactID);
         DataParser parser = new DataParser(Retrieval.GetUserByID(userID, connStr), xsact, false, connStr);
         PrintInfo pInfo = new PrintInfo()
         {
            BorderText1 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText1.ToString())).Data, FormatTextType.Default),
            BorderText2 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText2.ToString())).Data, FormatTextType.Default),
            BorderText3 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText3.ToString())).Data, FormatTextType.Default),
            BorderText4 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText4.ToString())).Data, FormatTextType.Default),
            LocationBorder1 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc1.ToString())).Data, FormatTextType.Default),
            LocationBorder2 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc2.ToString())).Data, FormatTextType.Default),
            LocationBorder3 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc3.ToString())).Data, FormatTextType.Default),
            LocationBorder4 = parser.Parse(comptList.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc4.ToString())).Data, FormatTextType.Default)
         };

         return pInfo;
      }

      /// <summary>
      /// Returns CCITT Group 3 compression by default. It returns Group 4 only when the
      /// RENDER.OUTPUT.FILE.TYPE setting, trimmed and upper-cased, equals "G4", so " g4 " also
      /// selects Group 4.
      /// </summary>
      public static EncoderValue GetRenderOutputType(Int64 userID, DbConnectionString connStr)
      {
         EncoderValue fileType = EncoderValue.CompressionCCITT3;
         if (Retrieval.GetConfigValue(userID, "RENDER.OUTPUT.FILE.TYPE", connStr).Trim().ToUpper().Equals("G4"))
            fileType = EncoderValue.CompressionCCITT4;

         return fileType;
      }

      public static Int64 GetDocumentID(DbConnectionString connStr)
      {
         // Each call takes the next integer value from the system sequence kept for documents, so
         // every call yields a new ID.
         return ProviderBL.CreateCfgRetrProvider(connStr).GetSysSeqValue((int)SysEntityType.DOCUMENT, (int)CounterDisp.INTEGER);
      }

      /// <summary>
      /// Maps the storage type to a user config key. That key's value is the numeric ID of the
      /// document store to load.
      /// </summary>
      public static DocStore GetUserDocStore(Int64 userID, StorageType storageType, DbConnectionString connStr)
      {
         String storageID = String.Empty;
         // A storage type with no case here leaves storageID empty, and the config lookup then
         // runs with an empty key.
         switch (storageType)
         {
            case StorageType.DOCUMENTS:
               storageID = "101.UPLOAD.DOCUMENT";
               break;
            case StorageType.ATTACHMENT:
               storageID = "105.MESSAGE.ATTACHMENT";
               break;
            case StorageType.INBOUND:
               storageID = "103.MESSAGE.INBOUND";
               break;
            case StorageType.OUTBOUND:
               storageID = "102.MESSAGE.OUTBOUND";
               break;
            case StorageType.RENDER_TEMP:
               storageID = "106.RENDER.TEMP.STORAGE";
               break;
            case StorageType.RENDER_XML:
               storageID = "104.RENDER.XML.FILE.STORAGE";
               break;
         }

         // Convert.ToInt32 throws on a value that is not numeric, so each of these keys must hold
         // an integer store ID for the user.
         Int32 docStoreID = Convert.ToInt32(Retrieval.GetConfigValue(userID, storageID, connStr));

         return ProviderBL.CreateDocRetrProvider(connStr).GetDocStoreByID(docStoreID);
      }

      public static CultureInfo GetUserCulture(Int64 userID, DbConnectionString connStr)
      {
         // en-US is the result whenever the user has no general settings or no usable culture
         // name.
         CultureInfo culture = new CultureInfo("en-US");

         List<UserConfig> cfgList = ProviderBL.CreateUsrRetrProvider(connStr).GetGeneralSetting(userID);
         if (cfgList.Count > 0)
         {
            // A missing culture setting leaves its value null, which keeps the default below.
            String cultureID = cfgList.Find(c => c.ConfigID.Equals("CULTURE.LANGUAGE"))?.ConfigValue;
            String timePattern = cfgList.Find(c => c.ConfigID.Equals("CULTURE.TIME.FORMAT"))?.ConfigValue;
            String datePattern = cfgList.Find(c => c.ConfigID.Equals("CULTURE.DATE.FORMAT"))?.ConfigValue;

            if (!String.IsNullOrWhiteSpace(cultureID))
            {
               CultureInfo ci = new CultureInfo(cultureID);
               // The user's culture replaces the default only when its CultureTypes value is not
               // exactly NeutralCultures. An unknown culture name makes the constructor above
               // throw, and that throw happens outside the try block below.
               if (ci.CultureTypes != CultureTypes.NeutralCultures)
                  culture = new CultureInfo(cultureID);
            }

            // This fresh DateTimeFormatInfo starts from invariant formatting. Only its short-date
            // ('d') and long-time ('T') patterns are filled in, from the chosen culture or from
            // the user's own patterns, and then the whole object replaces the culture's
            // DateTimeFormat.
            var formatInfo = new DateTimeFormatInfo();
            try
            {
               var datePatterns = culture.DateTimeFormat.GetAllDateTimePatterns('d');
               var timePatterns = culture.DateTimeFormat.GetAllDateTimePatterns('T');
               // A user pattern replaces the culture's whole list for that format with a single
               // entry. For example, a date setting of "dd.MM.yyyy" becomes the only 'd' pattern.
               if (!String.IsNullOrWhiteSpace(datePattern))
                  datePatterns = new String[] { datePattern };
               if (!String.IsNullOrWhiteSpace(timePattern))
                  timePatterns = new String[] { timePattern };

               formatInfo.SetAllDateTimePatterns(datePatterns, 'd');
               formatInfo.SetAllDateTimePatterns(timePatterns, 'T');

               if (formatInfo != null)
                  culture.DateTimeFormat = formatInfo;
            }
            catch (System.Exception ex)
            {
               // A failure while applying the patterns is logged, not rethrown. The culture is
               // still returned, without the format override.
               LoggerManager.LogError(connStr, ex, ErrorGroup.EXCEPTION, ErrorLevel.ERROR);
            }
         }
         return culture;
      }

      public static String GetUserPassword(Int64 userID, DbConnectionString connStr)
      {
         return ProviderBL.CreateUsrRetrProvider(connStr).GetUserPwd(userID);
      }

      /// <summary>
      /// The stored ConfigID is upper-cased with invariant rules before the compare, so callers
      /// must pass configID in upper case. An ID that is not in the list makes Find return null,
      /// and reading ConfigValue then throws.
      /// </summary>
      public static String LookupUserConfig(List<UserConfig> cfgList, String configID)
      {
         return cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(configID)).ConfigValue;
      }

      public static Boolean LookupUserConfigInBool(List<UserConfig> cfgList, String configID)
      {
         // The value must be integer text. Any nonzero number gives true and "0" gives false,
         // while text such as "true" makes Int32.Parse throw a FormatException.
         return Convert.ToBoolean(Int32.Parse(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(configID)).ConfigValue));
      }

      public static Int64 LookupUserConfigInInt64(List<UserConfig> cfgList, String configID)
      {
         // Uses the same upper-case match as LookupUserConfig. The value must parse as a 64-bit
         // integer.
         return Int64.Parse(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals(configID)).ConfigValue);
      }

      /// <summary>
      /// Fills a table of address entries from the address book's source. With getFaxAddrOnly set,
      /// it keeps only fax-type entries, and a positive addrTypeID keeps only that one address
      /// type. Zero or a negative addrTypeID applies no type filter.
      /// </summary>
      public static DataTable ReadExtSourceData(Int64 userID, AddrBook addrBook, String userName, String filter, Boolean getFaxAddrOnly, Int32 addrTypeID, DbConnectionString connStr)
      {
         DataTable dtAs = new DataTable();

         dtAs.Columns.Add("xDisplayName");
         dtAs.Columns.Add("xFirstName");
         dtAs.Columns.Add("xMiddleName");
         dtAs.Columns.Add("xLastName");
         dtAs.Columns.Add("xCompanyName");
         dtAs.Columns.Add("xAddress");
         dtAs.Columns.Add("xAddressTypeID", Type.GetType("System.Int32"));
         dtAs.Columns.Add("xNotifyAddress");
         dtAs.Columns.Add("xIsRRSOn", Type.GetType("System.Boolean"));
         dtAs.Columns.Add("xIsRRFOn", Type.GetType("System.Boolean"));
         dtAs.Columns.Add("xCanonicalAddress");
         dtAs.Columns.Add("xDisplayAddress");
         dtAs.Columns.Add("xSeq", Type.GetType("System.Int32"));
         // xSeq numbers rows as they are added, starting at 1. Exchange rows rely on this, while
         // file and database rows are renumbered by hand further down.
         dtAs.Columns["xSeq"].AutoIncrement = true;
         dtAs.Columns["xSeq"].AutoIncrementSeed = 1;
         dtAs.Columns["xSeq"].AutoIncrementStep = 1;

         dtAs.Columns["xIsRRSOn"].DefaultValue = false;
         dtAs.Columns["xIsRRFOn"].DefaultValue = false;
         // Rows that are added without an address type take the user's default send type from
         // config.
         dtAs.Columns["xAddressTypeID"].DefaultValue = Retrieval.GetConfigValue(userID, "FAX.SEND.DEFAULT.ADDR.TYPE", connStr);

         // The email attachment format is only used to canonicalize notify addresses in the
         // Exchange branch.
         String emailType = Retrieval.GetConfigValue(userID, "RENDER.EMAIL.ATTACHMENT.FORMAT", connStr);

         switch (addrBook.ConnectionType)
         {
            case (Int32)ExtSourceType.CSV:
            case (Int32)ExtSourceType.MDB:
            {
               NameValueCollection queryString = new NameValueCollection();

               // Placeholders are detected without regard to case, and a placeholder is bound only
               // if the query actually contains it.
               if (addrBook.QueryExpression.ToLowerInvariant().Contains("@username"))
                  queryString.Add("@username", userName);

               if (addrBook.QueryExpression.ToLowerInvariant().Contains("@filter"))
                  queryString.Add("@filter", String.Format("{0}", filter.Replace(";", String.Empty)));

               DataTable novel = new DataTable();
               // CSV sources are read through OleDb and MDB sources through Odbc. Both are given
               // dtAs as the shape to read into.
               if (addrBook.ConnectionType == (Int32)ExtSourceType.CSV)
                  novel = new EA.ES.OleDb(addrBook.ConnectionStringX, addrBook.QueryExpression, queryString).ReadDataSource(dtAs);
               else
                  novel = new EA.ES.Odbc(addrBook.ConnectionStringX, addrBook.QueryExpression, queryString).ReadDataSource(dtAs);

               /// NOTE:    Add any result's columns that do not already exist in dtAs
               foreach (DataColumn dc in novel.Columns)
                  if (!dtAs.Columns.Contains(dc.ColumnName))
                     dtAs.Columns.Add(dc.ColumnName, dc.DataType);

               // From here on dtAs is a copy of the source's result. The loop below reads xAddress
               // and xAddressTypeID by name, so the result must carry those columns.
               dtAs = novel.Copy();

               Int32 xSeq = 1;
               // Rows are collected here and removed after the loop, because removing a row while
               // enumerating Rows would break the enumeration.
               List<DataRow> removalList = new List<DataRow>();

               /// NOTE:    Calculate rows' xDisplayAddress, xCanonicalAddress, xSeq and removal list
               foreach (DataRow dr in dtAs.Rows)
               {
                  /// NOTE:    filter address with 'null'
                  if (String.IsNullOrWhiteSpace(dr["xAddress"].ToString().Trim()))
                  {
                     removalList.Add(dr);
                     continue;
                  }

                  // The fax-only filter compares the trimmed type text with "2" and "9". Any other
                  // type, including an empty one, is dropped.
                  if (getFaxAddrOnly && !dr["xAddressTypeID"].ToString().Trim().Equals("2") && !dr["xAddressTypeID"].ToString().Trim().Equals("9"))
                  {
                     removalList.Add(dr);
                     continue;
                  }

                  if (addrTypeID > 0 && !dr["xAddressTypeID"].ToString().Trim().Equals(addrTypeID.ToString()))
                  {
                     removalList.Add(dr);
                     continue;
                  }

                  #region Validation
                  Boolean isInvalidType = false;
                  AddrParser parser = null;
                  // The type text must be an integer here. An empty or non-numeric type with no
                  // filter in force makes Convert.ToInt32 throw a FormatException.
                  Int32 currentType = Convert.ToInt32(dr["xAddressTypeID"].ToString().Trim());

                  // Each known type gets a parser that validates the address and works out its
                  // display and canonical forms. USER and T38FAX get no parser, and any other type
                  // marks the row for removal.
                  switch (currentType)
                  {
                     case (Int32)AddrType.EMAIL:
                        parser = new EmailParser(dr["xAddress"].ToString().Trim());
                        break;
                     case (Int32)AddrType.FAX:
                        parser = new TelcoParser(dr["xAddress"].ToString().Trim());
                        break;
                     case (Int32)AddrType.LDAP:
                     case (Int32)AddrType.URL:
                        parser = new UrlParser(dr["xAddress"].ToString().Trim());
                        break;
                     case (Int32)AddrType.FILES:
                        parser = new FileParser(dr["xAddress"].ToString().Trim());
                        break;
                     case (Int32)AddrType.USER:
                        break;
                     case (Int32)AddrType.T38FAX:
                        break;
                     default:
                        isInvalidType = true;
                        break;
                  }

                  if (isInvalidType)
                  {
                     removalList.Add(dr);
                     continue;
                  }

                  // parser is null for USER and T38FAX, so those rows take the trimmed raw address
                  // for both display and canonical forms.
                  dr["xDisplayAddress"] = (currentType == (Int32)AddrType.USER || currentType == (Int32)AddrType.T38FAX) ?
                                           dr["xAddress"].ToString().Trim() : parser.DisplayAddr;
                  dr["xCanonicalAddress"] = (currentType == (Int32)AddrType.USER || currentType == (Int32)AddrType.T38FAX) ?
                                             dr["xAddress"].ToString().Trim() : parser.CanonicalAddr;
                  // Only kept rows are numbered. For example, if rows A, B and C are read and B is
                  // removed, A gets 1 and C gets 2.
                  dr["xSeq"] = xSeq;
                  xSeq++;
                  #endregion
               }

               foreach (DataRow dr in removalList){
                  dtAs.Rows.Remove(dr);
               }
               break;
            }

            case (Int32)ExtSourceType.EX03:
            case (Int32)ExtSourceType.EX07:
            case (Int32)ExtSourceType.EX10:
            case (Int32)ExtSourceType.EX13:
            case (Int32)ExtSourceType.O365:
            case (Int32)ExtSourceType.ACS:
            case (Int32)ExtSourceType.OAuth:
               {
                  // The connection string holds the server address, domain, credentials, public
                  // address book name, client ID and tenant ID used below.
                  ExchConnStrParser parser = new ExchConnStrParser(addrBook.ConnectionStringX);
                  List<ExchContact> ecList = new List<ExchContact>();

                  switch (addrBook.ConnectionType)
                  {
                     case (Int32)ExtSourceType.EX03:
                        // Exchange 2003 is searched over a WebDAV connection, with form-based
                        // authentication taken from the connection string.
                        ecList = new EA.Exch._2003.ExchangeSearch(
                            new EA.Exch._2003.WebDAVConnection(parser.ServerAddr, parser.Domain, parser.UserName, parser.Password, parser.FormBasedAuth)).SearchPublicAddrBook(parser.PublicAddrBook);
                        break;
                     case (Int32)ExtSourceType.EX07:
                        ecList = new EA.Exch._2007.Exch2007WS(parser.ServerAddr, parser.Domain, parser.UserName, parser.Password).GetPublicContactList(parser.PublicAddrBook);
                        break;
                     default:
                        // EX10 selects the 2010 protocol and every other type here starts at 2013.
                        // O365, ACS and OAuth are then all switched to the Office 365 variant, so
                        // only EX13 keeps 2013.
                        EA.ExtSource.Exch._2010.ExchVersion exchVersion = addrBook.ConnectionType == (Int32)ExtSourceType.EX10 ?
                                                                         EA.ExtSource.Exch._2010.ExchVersion._2010 :
                                                                         EA.ExtSource.Exch._2010.ExchVersion._2013;
                        if (addrBook.ConnectionType == (Int32)ExtSourceType.O365)
                           exchVersion = EA.ExtSource.Exch._2010.ExchVersion._Office365;
                        else if (addrBook.ConnectionType == (Int32)ExtSourceType.ACS)
                           exchVersion = EA.ExtSource.Exch._2010.ExchVersion._Office365;
                        else if (addrBook.ConnectionType == (Int32)ExtSourceType.OAuth)
                           exchVersion = EA.ExtSource.Exch._2010.ExchVersion._Office365;

                        ecList = new EA.ExtSource.Exch._2010.ExchWS(parser.ServerAddr,
                                                                    parser.Domain,
                                                                    parser.UserName,
                                                                    parser.Password,
                                                                    exchVersion,
                                                                    parser.ClientID,
                                                                    parser.TenantID).GetPublicContactList(parser.PublicAddrBook);
                        break;
                  }
                  // Exchange contacts are appended to dtAs with the schema built above, so its
                  // defaults and xSeq numbering apply to them.
                  dtAs = BindECListToDt(dtAs, ecList, emailType, getFaxAddrOnly, addrTypeID);
                  break;
               }
         }

         return dtAs;
      }


      /// <summary>
      /// Convert ExchContact list to target DataTable
      /// </summary>
      /// <param name="dt">target DataTable</param>
      /// <param name="ecList">ExchContact list</param>
      /// <param name="emailFmt">email format from user setting</param>
      /// <returns>target DataTable with new Row</returns>
      public static DataTable BindECListToDt(DataTable dt, List<ExchContact> ecList, String emailFmt, Boolean getFaxAddrOnly, Int32 addrType)
      {
         // tmpDt refers to the same table as dt, so rows are added to the caller's table as well
         // as returned.
         DataTable tmpDt = dt;

         foreach (ExchContact ec in ecList)
         {
            foreach (ContactAddress ca in ec.AddressList)
            {
               // Unlike the file and database path, the fax-only test here uses the FAX and T38FAX
               // enum values.
               if (getFaxAddrOnly && (ca.AddressTypeID != (int)AddrType.FAX) && (ca.AddressTypeID != (int)AddrType.T38FAX))
                  continue;

               if (addrType > 0 && (addrType != ca.AddressTypeID))
                  continue;

               // One row is written for each address of a contact that passes the filters. For
               // example, a contact with one fax and one email and no filters yields two rows that
               // share the same name fields.
               DataRow dr = tmpDt.NewRow();
               dr["xDisplayName"] = ec.DisplayName;
               dr["xFirstName"] = ec.FirstName;
               dr["xMiddleName"] = ec.MiddleName;
               dr["xLastName"] = ec.LastName;
               dr["xCompanyName"] = ec.CompName;
               dr["xAddress"] = ca.DisplayAddress;
               dr["xCanonicalAddress"] = ca.CanonicalAddress;
               dr["xDisplayAddress"] = ca.DisplayAddress;
               dr["xAddressTypeID"] = ca.AddressTypeID;

               // For a non-email row, the notify address is the first email address of the same
               // contact, canonicalized with the user's email format.
               if (ca.AddressTypeID != (Int32)AddrType.EMAIL)
               {
                  // get email address to be notify address for pro-email purpose
                  String notifyAddress = String.Empty;
                  foreach (ContactAddress emailAddr in ec.AddressList)
                  {
                     if (emailAddr.AddressTypeID == (Int32)AddrType.EMAIL)
                     {
                        notifyAddress = new EmailParser(emailAddr.DisplayAddress, emailFmt).CanonicalAddr;
                        break;
                     }
                  }

                  // only non-email can have pro-email check box default on
                  if (!String.IsNullOrWhiteSpace(notifyAddress))
                  {
                     // When a notify address is found, both receipt flags are turned on. Email
                     // rows, and contacts with no email address, keep the column default of false.
                     dr["xNotifyAddress"] = notifyAddress;
                     dr["xIsRRSOn"] = true;
                     dr["xIsRRFOn"] = true;
                  }
               }
               // Adding the row assigns its xSeq from the column's auto-increment.
               tmpDt.Rows.Add(dr);
            }
         }

         return tmpDt;
      }
   }
}
